using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Stark.Audio;
using UI;
using UnityEngine;

/// <summary>
/// Shared helpers of the game: spawning, sounds, strings read by key and number counters.
/// </summary>
public static class HelpfulFunctions
{
    public enum RELATIVE
    {
        PERCENTAGE
    }

    /// <summary>
    /// A value of the run's store that adds like a float.
    /// </summary>
    public struct DATA
    {
        public float value;

        public static implicit operator DATA(float value)
        {
            return new DATA { value = value };
        }

        public static DATA operator +(DATA data, float add)
        {
            return data.value + add;
        }
    }

    /// <summary>
    /// A number counted from one value to another over time onto its label.
    /// </summary>
    public class Counter
    {
        public float from, to, value, delay, time = 1;
        public bool easeInOut;
        public Func<float, string> format = v => ((int) v).ToString();
        public Action onComplete;
        public SpriteText label;

        public Counter SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        // Counts in unscaled time, so it runs while the game is stopped; show gets every value.
        public IEnumerator ToCoroutine(Action<float> show = null)
        {
            for (float t = -delay; ; t += Time.unscaledDeltaTime)
            {
                float k = Mathf.Clamp01(t / time);
                if (t >= 0)
                {
                    value = from + (to - from) * (easeInOut ? k * k * (3 - 2 * k) : k);
                    if (label != null) label.Text = format(value);
                    if (show != null) show(value);
                }
                if (k >= 1) break;
                yield return null;
            }
            if (onComplete != null) onComplete();
        }
    }

    // Entities further than 1000 from this height are switched off.
    public const float BACKGROUND_X = 0;

    // The camera turns towards the ship only while the gap is under this many degrees.
    public const float MAX_DEGREES = 60;

#if UNITY_IPHONE || UNITY_ANDROID
    public const bool IsMobilePlatform = true;
#else
    public const bool IsMobilePlatform = false;
#endif

    public static readonly System.Random Rnd = new System.Random();

    // Takes the ship's velocity each frame for the speed effects.
    public static readonly Material VELOCITY_MATERIAL = new Material(Shader.Find("Velocity"));

    public class Localization
    {
        public readonly Dictionary<string, string> fields = ReadData("strings.txt");
    }

    private static Localization _localization;

    public static Localization LOCALIZATION
    {
        get { return _localization ?? (_localization = new Localization()); }
    }

    // The chosen ship, null until one is played from the hangar.
    public static ShipWheel.ShipEntry SHIP
    {
        get { return FlyingSandboxPersistentDataManager.Instance.Ship; }
    }

    // Reads key=value lines of a file in Data beside the game; \n in a value is a line break.
    public static Dictionary<string, string> ReadData(string file)
    {
        var data = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", file)))
        {
            int at = line.IndexOf('=');
            if (at > 0) data[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim().Replace("\\n", "\n");
        }
        return data;
    }

    public static string GetString(string key)
    {
        return LOCALIZATION.fields[key];
    }

    // The phrases of a text split at '|', and the seconds each shows: one, and a twentieth a letter.
    public static string[] AllFullWord(string text, out float[] times)
    {
        string[] phrases = text.Split('|');
        times = new float[phrases.Length];
        for (int i = 0; i < phrases.Length; i++)
            times[i] = 1 + phrases[i].Length * 0.05f;
        return phrases;
    }

    // Rounds to the given number of decimals.
    public static float FormatToNumber_Jalrinia(float value, int decimals)
    {
        return (float) Math.Round(value, decimals);
    }

    public static void COLOR_OUTPUT(string text, Color color)
    {
        Debug.Log(string.Format("<color=#{0:x2}{1:x2}{2:x2}>{3}</color>", (int) (color.r * 255), (int) (color.g * 255), (int) (color.b * 255), text));
    }

    // A counter standing at value, shown through format.
    public static Counter COUNTER_TO_NUMBER_EFFECTER(float value, Func<float, string> format)
    {
        return new Counter { from = value, to = value, value = value, format = format };
    }

    // Counts on from counter's value to `to` onto the label named label, found once here.
    public static Counter COUNTER_TO_NUMBER_EFFECTER(Counter counter, string to, string label)
    {
        return new Counter { from = counter.value, to = float.Parse(to), format = counter.format, label = GameObject.Find(label).GetComponent<SpriteText>() };
    }

    // Counts from `from` to `to` (a number or its text) as the options give: delay, lifetime and ease.
    public static Counter COUNTER_TO_NUMBER_EFFECTER(float from, object to, TweenOptions options)
    {
        return new Counter
        {
            from = from, to = Convert.ToSingle(to), delay = options.delay, time = options.lifetime > 0 ? options.lifetime : 1,
            easeInOut = options.easeInOut, onComplete = options.onComplete
        };
    }

    public static void COUNTER_TO_NUMBER_START(Counter counter)
    {
        Stark.Foundation.StarkCoroutine.Init(counter.ToCoroutine());
    }

    public static Transform SpawnInstance(GameObject at, Transform prefab)
    {
        return (Transform) UnityEngine.Object.Instantiate(prefab, at.transform.position, at.transform.rotation);
    }

    public static AudioSource PLAY_SOUND(AudioClip clip, float volume, float pitch)
    {
        return SoundManager.Play(clip, "sfx", 0, new SoundProperties { volume = volume, pitch = pitch });
    }
}
