// Stand-in for the DOTween tweening engine (DG.Tweening): float tweens and sequences of tweens, intervals and callbacks that advance on Engine.Ticks with Time.deltaTime, or Time.unscaledDeltaTime after SetUpdate(true).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            Engine.Ticks += Tick;
            Engine.Cleared += active.Clear;
        }

        // Eases out (DOTween's default OutQuad) from the getter's value when the tween starts.
        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            Tween t = new Tween { duration = duration };
            t.begin = () => from = getter();
            t.apply = e => setter(from + (endValue - from) * Easing.Apply("easeOutQuad", e));
            active.Add(t);
            return t;
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            active.Add(s);
            return s;
        }

        static void Tick()
        {
            foreach (Tween t in active.ToArray())
                if (t.Advance(t.independent ? Time.unscaledDeltaTime : Time.deltaTime))
                    active.Remove(t);
        }
    }

    /// <summary>
    /// No delay, loops, Pause or Kill here, unlike DOTween's Tween.
    /// </summary>
    public class Tween
    {
        internal float duration;
        internal bool independent;
        internal Action begin;
        internal Action<float> apply;
        double _elapsed;
        bool _started;

        internal bool Advance(double seconds)
        {
            _elapsed += seconds;
            return Goto(_elapsed);
        }

        // Moves to `time` seconds from the start; true once complete.
        internal virtual bool Goto(double time)
        {
            if (!_started) {
                _started = true;
                if (begin != null) begin();
            }
            bool done = time >= duration - Easing.Epsilon;
            apply(done ? 1 : (float)(time / duration));
            return done;
        }

        internal virtual void Rewind()
        {
            _elapsed = 0;
            _started = false;
        }

        public void Restart()
        {
            Rewind();
            if (!DOTween.active.Contains(this))
                DOTween.active.Add(this);
        }
    }

    public class Sequence : Tween
    {
        class Step
        {
            public double at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        readonly List<Step> _steps = new List<Step>();

        // The appended tween no longer runs by itself: the sequence drives it.
        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            _steps.Add(new Step { at = duration, tween = t });
            duration += t.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _steps.Add(new Step { at = duration, callback = callback });
            return this;
        }

        internal override bool Goto(double time)
        {
            foreach (Step s in _steps) {
                if (s.done || time < s.at - Easing.Epsilon)
                    continue;
                if (s.callback != null) {
                    s.done = true;
                    s.callback();
                }
                else
                    s.done = s.tween.Goto(time - s.at);
            }
            return time >= duration - Easing.Epsilon;
        }

        internal override void Rewind()
        {
            base.Rewind();
            foreach (Step s in _steps) {
                s.done = false;
                if (s.tween != null) s.tween.Rewind();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.independent = isIndependentUpdate;
            return t;
        }
    }
}
