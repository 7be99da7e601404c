// Stand-in for the iTween tweening plug-in: MoveTo/MoveBy/RotateTo/ScaleTo/ValueTo tweens that advance with Time.deltaTime on Engine.Ticks and call onupdate/oncomplete by name on the tween's GameObject, plus ScaleUpdate/ColorUpdate and Stop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
    class Tween
    {
        public GameObject target;
        public string type, ease, onComplete;
        public float time, delay;
        public double elapsed;
        public bool started, stopped;
        public Action begin;
        public Action<float> step;
    }

    static readonly List<Tween> tweens = new List<Tween>();

    static iTween()
    {
        Engine.Ticks += Tick;
        Engine.Cleared += tweens.Clear;
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    // iTween warms an object up here to avoid a first-tween hitch; the stand-in has nothing to warm up.
    public static void Init(GameObject target)
    {
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Transform t = target.transform;
        Vector3 from = Vector3.zero;
        Launch(target, "move", Hash("time", time), () => from = t.position, e => t.position = from + (position - from) * e);
    }

    // Moves by the amount in the object's own space ("x", "y", "z").
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        Vector3 amount = new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0));
        Vector3 from = Vector3.zero, by = Vector3.zero;
        Launch(target, "move", args, () => { from = t.position; by = t.rotation * amount; }, e => t.position = from + by * e);
    }

    // Turns the world rotation to the Euler angles, each axis the short way round.
    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Transform t = target.transform;
        Vector3 from = Vector3.zero, by = Vector3.zero;
        Launch(target, "rotate", Hash("time", time), () => {
            from = t.eulerAngles;
            by = new Vector3(Turn(rotation.x - from.x), Turn(rotation.y - from.y), Turn(rotation.z - from.z));
        }, e => t.eulerAngles = from + by * e);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        Vector3 to = (Vector3)args["scale"], from = Vector3.zero;
        Launch(target, "scale", args, () => from = t.localScale, e => t.localScale = from + (to - from) * e);
    }

    // Stops every tween on the object, where it stands.
    public static void Stop(GameObject target)
    {
        foreach (Tween t in tweens)
            if (t.target == target)
                t.stopped = true;
        tweens.RemoveAll(t => t.stopped);
    }

    // Sends the eased value to the "onupdate" method by name each frame.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        float from = Get(args, "from", 0), to = Get(args, "to", 0);
        string onUpdate = args["onupdate"] as string;
        Launch(target, "value", args, null, e => {
            if (onUpdate != null)
                target.SendMessage(onUpdate, from + (to - from) * e, SendMessageOptions.DontRequireReceiver);
        });
    }

    // Called every frame: each call moves a frame's share of the way toward the target.
    public static void ScaleUpdate(GameObject target, Vector3 scale, float time)
    {
        Transform t = target.transform;
        t.localScale = Vector3.Lerp(t.localScale, scale, Share(time));
    }

    public static void ColorUpdate(GameObject target, Color color, float time)
    {
        Renderer r = target.GetComponent<Renderer>();
        if (r != null)
            r.material.color = Color.Lerp(r.material.color, color, Share(time));
    }

    static float Share(float time)
    {
        return time <= 0 ? 1 : Mathf.Clamp01(Time.deltaTime / time);
    }

    static float Turn(float degrees)
    {
        return ((degrees % 360) + 540) % 360 - 180;
    }

    static float Get(Hashtable args, string key, float fallback)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    static void Launch(GameObject target, string type, Hashtable args, Action begin, Action<float> step)
    {
        tweens.Add(new Tween {
            target = target, type = type, time = Get(args, "time", 1), delay = Get(args, "delay", 0),
            ease = args.Contains("easetype") ? args["easetype"].ToString() : "easeOutExpo",
            onComplete = args["oncomplete"] as string, begin = begin, step = step
        });
    }

    static void Tick()
    {
        foreach (Tween t in tweens.ToArray()) {
            if (t.stopped)
                continue;
            if (t.target == null) {
                t.stopped = true;
                tweens.Remove(t);
                continue;
            }
            t.elapsed += Time.deltaTime;
            double run = t.elapsed - t.delay;
            if (run < 0)
                continue;
            if (!t.started) {
                t.started = true;
                // As iTween does, a move, rotate or scale tween that starts stops the running one of its kind
                // on the same object; value tweens never conflict.
                if (t.type != "value")
                    foreach (Tween o in tweens)
                        if (o != t && o.started && o.target == t.target && o.type == t.type)
                            o.stopped = true;
                tweens.RemoveAll(o => o.stopped);
                if (t.begin != null) t.begin();
            }
            bool done = run >= t.time - Easing.Epsilon;
            t.step(Easing.Apply(t.ease, done ? 1 : (float)(run / t.time)));
            if (done) {
                t.stopped = true;
                tweens.Remove(t);
                if (t.onComplete != null)
                    t.target.SendMessage(t.onComplete, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
