// Stand-in for the game's UI framework (namespace UI): SoundManager plays clips on AudioSources, UIManager records what it is asked, UITween runs element tween sequences, TweenOptions configures them.
using System;
using System.Collections.Generic;
using Stark.Audio;
using Stark.Foundation;
using UnityEngine;

namespace UI
{
    public class Sound
    {
        public AudioSource audio;
    }

    public static class SoundManager
    {
        // Loads the clip on an AudioSource of its own and starts it; the caller sets looping and volume.
        public static Sound Load(AudioClip clip)
        {
            AudioSource source = NewSource(clip);
            source.Play();
            return new Sound { audio = source };
        }

        public static AudioSource Play(AudioClip clip, string channel, float delay, SoundProperties properties = null)
        {
            AudioSource source = NewSource(clip);
            if (properties != null) {
                source.pitch = properties.pitch;
                source.volume = properties.volume;
            }
            if (delay > 0)
                LeanTween.delayedCall(source.gameObject, delay, source.Play);
            else
                source.Play();
            // A played sound is not looping: its object goes once the clip has ended.
            if (clip != null)
                UnityEngine.Object.Destroy(source.gameObject, delay + clip.length / Mathf.Abs(source.pitch));
            return source;
        }

        static AudioSource NewSource(AudioClip clip)
        {
            AudioSource source = new GameObject("Sound").AddComponent<AudioSource>();
            source.clip = clip;
            return source;
        }
    }

    public class UIStyle
    {
        public float top, left;
    }

    public class UIEntry
    {
        public UIStyle style = new UIStyle();
    }

    public class UIElement
    {
        public UIEntry uiEntry = new UIEntry();
    }

    public class UIManager
    {
        public static UIManager Instance {
            get { return Singleton<UIManager>.Instance; }
        }

        // Every request as one line, e.g. "Push medal_dialog First Record".
        public readonly List<string> Requests = new List<string>();
        public readonly List<UIElement> Elements = new List<UIElement>();

        public void Push(string id, params object[] args)
        {
            Requests.Add(("Push " + id + " " + string.Join(" ", args)).Trim());
        }

        public void Pop(string id, params object[] args)
        {
            Requests.Add(("Pop " + id + " " + string.Join(" ", args)).Trim());
        }

        public void SetPause(bool pause)
        {
            Requests.Add("SetPause " + pause);
        }

        public UIElement NewElement(string template)
        {
            UIElement element = new UIElement();
            Elements.Add(element);
            Requests.Add("NewElement " + template);
            return element;
        }

        public void Replace(UIElement entry, string template, string text, float top, float left, object relative)
        {
            entry.uiEntry.style.top = top;
            entry.uiEntry.style.left = left;
            Requests.Add("Replace " + template + " " + text + " " + top + " " + left + " " + relative);
        }
    }

    public class TweenOptions
    {
        public float delay, lifetime;
        public bool easeInOut;
        public Action onComplete;

        public static TweenOptions Get()
        {
            return new TweenOptions();
        }

        public TweenOptions EaseInOut()
        {
            easeInOut = true;
            return this;
        }

        public TweenOptions SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public TweenOptions OnComplete(Action onComplete)
        {
            this.onComplete = onComplete;
            return this;
        }

        // No click reaches a UI element in this stand-in, so the lifetime alone ends the sequence.
        public TweenOptions WaitForClick()
        {
            return this;
        }

        public TweenOptions ForLifetime(float lifetime)
        {
            this.lifetime = lifetime;
            return this;
        }
    }

    public class UITween
    {
        public static UITween Instance {
            get { return Singleton<UITween>.Instance; }
        }

        public readonly List<UIElement> ActiveTweens = new List<UIElement>();

        // The element stays active through the delay and lifetime, then onComplete runs.
        public void StartTweenSequence(UIElement entry, TweenOptions options)
        {
            ActiveTweens.Add(entry);
            LeanTween.delayedCall(options.delay + options.lifetime, () => {
                if (options.onComplete != null) options.onComplete();
            });
        }

        // Ends the element's sequence: it leaves the screen.
        public void EndTweenSequence(UIElement entry)
        {
            ActiveTweens.Remove(entry);
            UIManager.Instance.Elements.Remove(entry);
        }

        public void RemoveActiveTween(UIElement entry)
        {
            ActiveTweens.Remove(entry);
        }
    }
}
