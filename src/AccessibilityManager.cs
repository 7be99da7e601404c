using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The player's accessibility choices, read by key from Data/accessibility.txt.
/// </summary>
public class AccessibilityManager
{
    private readonly Dictionary<string, string> _values = HelpfulFunctions.ReadData("accessibility.txt");

    public T GetValue<T>(string key)
    {
        return (T) Convert.ChangeType(_values[key], typeof(T), CultureInfo.InvariantCulture);
    }
}
