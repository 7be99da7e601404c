using System;
using System.Collections.Generic;

/// <summary>
/// Achievements, kept in memory for the whole process like saved data.
/// </summary>
public class AchievementManager
{
    public static readonly AchievementManager Instance = new AchievementManager();

    public readonly List<string> unlocked = new List<string>();

    public void Unlock(string id)
    {
        Unlock(id, null);
    }

    // onUnlocked runs on every report, as a service answers each one.
    public void Unlock(string id, Action onUnlocked)
    {
        if (!unlocked.Contains(id)) unlocked.Add(id);
        if (onUnlocked != null) onUnlocked();
    }

    // format turns the stat behind the achievement into the amount a service shows; nothing shows it here.
    public void Unlock(string id, Func<float, float> format, Action onUnlocked)
    {
        Unlock(id, onUnlocked);
    }
}
