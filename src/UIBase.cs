using System;
using System.Collections.Generic;
using System.Globalization;
using Stark.Foundation;

/// <summary>
/// The game's UI base: the pause flag and settings read by key from Data/settings.txt.
/// </summary>
public class UIBase
{
    public static UIBase Instance
    {
        get { return Singleton<UIBase>.Instance; }
    }

    public bool _isPaused;

    public readonly Dictionary<string, string> settings = HelpfulFunctions.ReadData("settings.txt");

    public T GetSetting<T>(string key)
    {
        return (T) Convert.ChangeType(settings[key], typeof(T), CultureInfo.InvariantCulture);
    }
}
