// Stand-in for the LeanTween tweening plug-in: value, scale, moveLocal and delayed-call tweens that advance with Time.deltaTime on Engine.Ticks, ease, and cancel per GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInCubic, easeOutCubic, easeOutBack, easeInCirc, easeOutElastic }

// Ease curves by name, shared by the LeanTween, iTween and DOTween stand-ins.
static class Easing
{
    // Frame times summed in floating point may fall a hair short of a duration.
    public const double Epsilon = 1e-6;

    public static float Apply(string ease, float t)
    {
        switch (ease) {
            case "linear": return t;
            case "easeInCubic": return t * t * t;
            case "easeOutCubic": return 1 - (1 - t) * (1 - t) * (1 - t);
            case "easeOutBack": { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
            case "easeInCirc": return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
            case "easeOutCirc": return (float)Math.Sqrt(Math.Max(0, 1 - (t - 1) * (t - 1)));
            case "easeOutExpo": return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
            case "easeOutElastic":
                if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
            case "easeOutQuad": return 1 - (1 - t) * (1 - t);
        }
        throw new ArgumentException("Unknown ease " + ease);
    }
}

/// <summary>
/// Only these three setters here; LeanTween's LTDescr also has setOnComplete and many more.
/// </summary>
public class LTDescr
{
    internal GameObject gameObject;
    internal float time, delay;
    internal double elapsed;
    internal bool started, cancelled;
    internal LeanTweenType ease;
    internal Action begin;
    internal Action<float> step;
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.Ticks += Tick;
        Engine.Cleared += tweens.Clear;
    }

    static LTDescr Add(GameObject go, float time)
    {
        LTDescr d = new LTDescr { gameObject = go, time = time };
        tweens.Add(d);
        return d;
    }

    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        LTDescr d = Add(go, time);
        d.step = e => { if (d.onUpdate != null) d.onUpdate(from + (to - from) * e); };
        return d;
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Vector(go, to, time, () => t.localScale, v => t.localScale = v);
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Vector(go, to, time, () => t.localPosition, v => t.localPosition = v);
    }

    // A vector tween from the value it has when its delay ends.
    static LTDescr Vector(GameObject go, Vector3 to, float time, Func<Vector3> get, Action<Vector3> set)
    {
        LTDescr d = Add(go, time);
        Vector3 from = Vector3.zero;
        d.begin = () => from = get();
        d.step = e => set(from + (to - from) * e);
        return d;
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return delayedCall(null, delayTime, callback);
    }

    public static LTDescr delayedCall(GameObject go, float delayTime, Action callback)
    {
        LTDescr d = Add(go, delayTime);
        d.onComplete = callback;
        return d;
    }

    public static void cancel(GameObject go)
    {
        foreach (LTDescr d in tweens.FindAll(x => ReferenceEquals(x.gameObject, go))) {
            d.cancelled = true;
            tweens.Remove(d);
        }
    }

    static void Tick()
    {
        foreach (LTDescr d in tweens.ToArray()) {
            if (d.cancelled)
                continue;
            // A tween of a destroyed object is dropped (Unity's == on a destroyed object).
            if (!ReferenceEquals(d.gameObject, null) && d.gameObject == null) {
                tweens.Remove(d);
                continue;
            }
            d.elapsed += Time.deltaTime;
            double run = d.elapsed - d.delay;
            if (run < 0)
                continue;
            if (!d.started) {
                d.started = true;
                if (d.begin != null) d.begin();
            }
            bool done = run >= d.time - Easing.Epsilon;
            if (d.step != null)
                d.step(Easing.Apply(d.ease.ToString(), done ? 1 : (float)(run / d.time)));
            if (done && tweens.Remove(d) && d.onComplete != null)
                d.onComplete();
        }
    }
}
