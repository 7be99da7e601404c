// Stand-in for the Stark shared framework (Stark.Foundation, Stark.Foundation.MVC, Stark.Audio): singletons, unlocks, small utilities, a coroutine runner, a topic bus and sound properties.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Stark.Foundation
{
    // A Component type is found in the scene or else created on a new GameObject; other types are created once.
    // The cache is dropped when its object is destroyed and on Engine.Cleared.
    public class Singleton<T> where T : class
    {
        static T _instance;

        static Singleton()
        {
            Engine.Cleared += () => _instance = null;
        }

        public static T Instance {
            get {
                Object cached = _instance as Object;
                if (!ReferenceEquals(cached, null) && cached == null)
                    _instance = null;
                if (_instance == null) {
                    if (typeof(Component).IsAssignableFrom(typeof(T))) {
                        _instance = Object.FindObjectOfType(typeof(T)) as T;
                        if (_instance == null)
                            _instance = new GameObject(typeof(T).Name).AddComponent(typeof(T)) as T;
                    }
                    else
                        _instance = (T)Activator.CreateInstance(typeof(T), true);
                }
                return _instance;
            }
        }
    }

    // Unlock keys enabled so far, kept for the whole process like saved data.
    public static class Unlocker
    {
        static readonly Dictionary<string, int> _unlocks = new Dictionary<string, int>();

        public static string GetLockKeyName(int id)
        {
            return "lock_" + id;
        }

        public static bool CanUnlock(int id)
        {
            return _unlocks.ContainsKey(GetLockKeyName(id));
        }

        public static void EnableUnlock(int id, int value)
        {
            _unlocks[GetLockKeyName(id)] = value;
        }

        public static void EnableUnlock(string key)
        {
            _unlocks[key] = 0;
        }
    }

    public static class StarkUtils
    {
        // No localization tables here, so a key reads as itself.
        public static string KeyLocalizer(string key)
        {
            return key;
        }

        // A flag that flips every `interval` seconds (game time, or unscaled time): returns its value now and calls
        // onToggle when that differs from `current`.
        public static bool BoolToggle(bool unscaledTime, bool current, float interval, Action onToggle)
        {
            float clock = unscaledTime ? Time.unscaledTime : Time.time;
            bool now = (int)(clock / interval) % 2 == 1;
            if (now != current && onToggle != null)
                onToggle();
            return now;
        }
    }

    // Runs enumerators as coroutines on a runner GameObject made when needed.
    public static class StarkCoroutine
    {
        class Runner : MonoBehaviour
        {
        }

        static Runner _runner;

        public static Coroutine Init(IEnumerator routine)
        {
            if (_runner == null)
                _runner = new GameObject("StarkCoroutine").AddComponent<Runner>();
            return _runner.StartCoroutine(routine);
        }
    }

    public static class PlatformUtils
    {
        // The game never runs on a TTY-only console platform here.
        public static bool IsTTY()
        {
            return false;
        }
    }
}

namespace Stark.Foundation.MVC
{
    public static class StarkBus
    {
        static readonly Dictionary<string, Action> _topics = new Dictionary<string, Action>();

        static StarkBus()
        {
            Engine.Cleared += _topics.Clear;
        }

        public static void Subscribe(string topic, Action handler)
        {
            Action handlers;
            _topics.TryGetValue(topic, out handlers);
            _topics[topic] = handlers + handler;
        }

        public static void Unsubscribe(string topic, Action handler)
        {
            Action handlers;
            if (_topics.TryGetValue(topic, out handlers))
                _topics[topic] = handlers - handler;
        }

        public static void Publish(string topic)
        {
            Action handlers;
            if (_topics.TryGetValue(topic, out handlers) && handlers != null)
                handlers();
        }
    }
}

namespace Stark.Audio
{
    public class SoundProperties
    {
        public float pitch = 1, volume = 1;
    }
}
