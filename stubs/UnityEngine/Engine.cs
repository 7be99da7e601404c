// Stand-in for the Unity engine (UnityEngine): the host loop (Engine), lifecycle, coroutines, Invoke, SendMessage, Instantiate, Destroy, Time, Input, Screen, Application, Debug, Physics.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public static class Engine
{
    internal class Pending { public MonoBehaviour owner; public string method; public Object target; public double at; }

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static readonly List<Pending> invokes = new List<Pending>();
    static readonly List<Object> doomed = new List<Object>();
    static readonly List<Pending> timedDestroys = new List<Pending>();
    internal static double time, unscaledTime;
    internal static float deltaTime, unscaledDeltaTime, timeScale = 1;
    internal static int frameCount;
    internal static GameObject under;

    public static event Action Cleared;
    public static event Action Ticks;
    public static List<string> Logs = new List<string>();
    public static List<string> OpenedUrls = new List<string>();

    public static void Reset()
    {
        for (int pass = 0; pass < 4 && objects.Count > 0; pass++)
            foreach (GameObject go in objects.ToArray())
                if (go.transform._parent == null) DestroyNow(go);
        objects.ForEach(go => go.destroyed = true);
        objects.Clear();
        coroutines.Clear();
        invokes.Clear();
        doomed.Clear();
        timedDestroys.Clear();
        time = unscaledTime = deltaTime = unscaledDeltaTime = frameCount = 0;
        timeScale = 1;
        Input.mouse = Input.accel = Vector3.zero;
        Input.down = Input.downEdge = false;
        under = null;
        Logs.Clear();
        OpenedUrls.Clear();
        Cleared?.Invoke();
    }

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Ceiling(seconds * 60 - 1e-4); i > 0; i--) Frame(1 / 60f);
    }

    public static void Frame(float seconds)
    {
        frameCount++;
        unscaledDeltaTime = seconds;
        deltaTime = seconds * timeScale;
        time += deltaTime;
        unscaledTime += seconds;
        Live().ForEach(m => Started(m));
        // FixedUpdate runs exactly once per Frame call whatever the frame length, unlike Unity,
        // which runs it zero or more times per frame at a fixed timestep.
        Live().ForEach(m => { if (Started(m)) Call(m, "FixedUpdate"); });
        Live().ForEach(m => { if (Started(m)) Call(m, "Update"); });
        foreach (Coroutine c in coroutines.ToArray())
            if (!c.done && c.stepped != frameCount && Ready(c)) Step(c);
        coroutines.RemoveAll(c => c.done);
        foreach (Pending p in invokes.ToArray())
        {
            if (p.at > time + 1e-5 || !invokes.Remove(p) || Object.Dead(p.owner)) continue;
            MethodInfo mi = Method(p.owner.GetType(), p.method, false);
            if (mi != null) Invoke(p.owner, mi, null);
            else Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
        }
        foreach (GameObject go in objects.ToArray())
            if (go.activeInHierarchy)
                foreach (AudioSource a in go.GetComponents<AudioSource>()) if (a.enabled) a.Advance(seconds);
        foreach (Action tick in Ticks?.GetInvocationList() ?? new Delegate[0])
            try { tick(); } catch (Exception e) { Debug.LogException(e); }
        Live().ForEach(m => { if (Started(m)) Call(m, "LateUpdate"); });
        foreach (Pending p in timedDestroys.ToArray())
            if (p.at <= time + 1e-5) { timedDestroys.Remove(p); Destroy(p.target, 0); }
        while (doomed.Count > 0)
        {
            Object[] d = doomed.ToArray();
            doomed.Clear();
            Array.ForEach(d, DestroyNow);
        }
        Input.downEdge = false;
    }

    public static GameObject Prefab(GameObject go)
    {
        bool was = go.activeInHierarchy;
        go.asset = true;
        if (was) Deactivate(go);
        return go;
    }

    public static void SetMouse(Vector3 position, bool down, GameObject under = null)
    {
        Input.downEdge |= down && !Input.down;
        Input.down = down;
        Input.mouse = position;
        Engine.under = under;
    }

    public static void SetAcceleration(Vector3 a) { Input.accel = a; }

    static bool Touchable(GameObject go)
    {
        Collider c = go.GetComponent<Collider>();
        return go.activeInHierarchy && (c == null || c.enabled);
    }

    public static void Trigger(GameObject mover, GameObject other)
    {
        if (!Touchable(mover) || !Touchable(other)) return;
        Collider mc = mover.GetComponent<Collider>(), oc = other.GetComponent<Collider>();
        Send(other, "OnTriggerEnter", mc, true, SendMessageOptions.DontRequireReceiver);
        Send(mover, "OnTriggerEnter", oc, true, SendMessageOptions.DontRequireReceiver);
    }

    public static void Collide(GameObject a, GameObject b, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
    {
        if (!Touchable(a) || !Touchable(b)) return;
        Send(a, "OnCollisionEnter", new Collision(b), true, SendMessageOptions.DontRequireReceiver);
        Send(b, "OnCollisionEnter", new Collision(a), true, SendMessageOptions.DontRequireReceiver);
    }

    public static void ControllerHit(GameObject controllerObject, GameObject hitObject, Vector3 point, Vector3 normal, Vector3 moveDirection)
    {
        if (!Touchable(controllerObject) || !Touchable(hitObject)) return;
        Send(controllerObject, "OnControllerColliderHit", new ControllerColliderHit
        {
            point = point, normal = normal, moveDirection = moveDirection
        }, true, SendMessageOptions.DontRequireReceiver);
    }

    // ---- object model ----

    static List<MonoBehaviour> Live()
    {
        List<MonoBehaviour> l = new List<MonoBehaviour>();
        foreach (GameObject go in objects.ToArray())
            foreach (Component c in go.comps)
                if (c is MonoBehaviour m) l.Add(m);
        return l;
    }

    static bool Started(MonoBehaviour m)
    {
        if (m.destroyed || !m.onEnabled) return false;
        if (!m.started)
        {
            m.started = true;
            Call(m, "Start");
        }
        return !m.destroyed && m.onEnabled;
    }

    internal static void Wake(Component c)
    {
        if (c.destroyed || !c.go.activeInHierarchy) return;
        if (!c.awoken)
        {
            c.awoken = true;
            Call(c, "Awake");
        }
        if (c is Behaviour b && b.enabled && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy)
        {
            b.onEnabled = true;
            Call(b, "OnEnable");
        }
    }

    internal static void Activate(GameObject go)
    {
        if (!go.activeInHierarchy) return;
        foreach (Component c in go.comps.ToArray()) Wake(c);
        foreach (Transform t in go.transform.children.ToArray()) Activate(t.go);
    }

    internal static void Deactivate(GameObject go)
    {
        if (go.activeInHierarchy) return;
        foreach (Component c in go.comps.ToArray())
        {
            if (c is Behaviour b && b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
            StopCoroutines(k => k.owner == c);
        }
        foreach (Transform t in go.transform.children.ToArray()) Deactivate(t.go);
    }

    internal static List<Object> FindAll(Type type)
    {
        List<Object> l = new List<Object>();
        foreach (GameObject go in objects)
        {
            if (!go.activeInHierarchy) continue;
            if (type.IsInstanceOfType(go)) l.Add(go);
            l.AddRange(go.GetComponents(type));
        }
        return l;
    }

    internal static void Destroy(Object o, float t)
    {
        if (Object.Dead(o)) return;
        if (t > 0) timedDestroys.Add(new Pending { target = o, at = time + t });
        else if (!doomed.Contains(o)) doomed.Add(o);
    }

    internal static void DestroyNow(Object o)
    {
        if (Object.Dead(o)) return;
        if (o is GameObject go)
        {
            go.active = false;
            Deactivate(go);
            Kill(go);
            go.transform._parent?.children.Remove(go.transform);
        }
        else if (o is Transform)
            Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
        else if (o is Component c)
        {
            if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
            KillComponent(c);
            c.go.comps.Remove(c);
        }
        else o.destroyed = true;
    }

    static void Kill(GameObject go)
    {
        go.destroyed = true;
        foreach (Component c in go.comps.ToArray()) KillComponent(c);
        foreach (Transform t in go.transform.children.ToArray()) Kill(t.go);
        objects.Remove(go);
    }

    static void KillComponent(Component c)
    {
        if (c.awoken) Call(c, "OnDestroy");
        c.destroyed = true;
        StopCoroutines(k => k.owner == c);
        invokes.RemoveAll(i => i.owner == c);
    }

    // ---- reflection: lifecycle calls and messages ----

    static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

    internal static MethodInfo Method(Type type, string name, bool withArg)
    {
        string key = type.AssemblyQualifiedName + ":" + name + ":" + withArg;
        if (methods.TryGetValue(key, out MethodInfo found)) return found;
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name || m.IsGenericMethodDefinition) continue;
                int n = m.GetParameters().Length;
                if (n == 0) none = m;
                else if (n == 1 && withArg) found = m;
            }
            found ??= none;
        }
        return methods[key] = found;
    }

    internal static object Invoke(MonoBehaviour m, MethodInfo mi, object arg)
    {
        ParameterInfo[] ps = mi.GetParameters();
        Type pt = ps.Length == 1 ? ps[0].ParameterType : null;
        try { return mi.Invoke(m, pt == null ? null : new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) }); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        catch (ArgumentException e) { Debug.LogError(e.Message); }
        return null;
    }

    internal static void Call(Component c, string name)
    {
        if (c is not MonoBehaviour m) return;
        MethodInfo mi = Method(m.GetType(), name, false);
        if (mi != null && Invoke(m, mi, null) is IEnumerator e) StartCoroutine(m, e);
    }

    internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
    {
        bool found = false;
        if (go.activeInHierarchy)
            foreach (Component c in go.comps.ToArray())
            {
                MethodInfo mi = c is MonoBehaviour m && !m.destroyed ? Method(m.GetType(), name, hasArg) : null;
                if (mi == null) continue;
                found = true;
                Invoke((MonoBehaviour)c, mi, arg);
            }
        if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
    }

    // ---- coroutines ----

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine == null) return null;
        if (!owner.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            return null;
        }
        Coroutine c = new Coroutine { owner = owner };
        c.stack.Push(routine);
        coroutines.Add(c);
        Step(c);
        return c;
    }

    internal static void StopCoroutines(Predicate<Coroutine> which) => coroutines.ForEach(c => c.done |= which(c));

    static bool Ready(Coroutine c) => c.wait is WaitForSeconds ? time >= c.until - 1e-5 : c.wait is not Coroutine w || w.done;

    static void Step(Coroutine c)
    {
        c.stepped = frameCount;
        while (!c.done)
        {
            if (c.stack.Count == 0 || Object.Dead(c.owner))
            {
                c.done = true;
                foreach (Coroutine w in coroutines.ToArray())
                    if (w.wait == c && !w.done) Step(w);
                return;
            }
            IEnumerator top = c.stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); c.done = true; return; }
            if (c.done) return;
            if (!more) { c.stack.Pop(); continue; }
            if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
            c.wait = top.Current;
            if (c.wait is WaitForSeconds s) c.until = time + s.seconds;
            return;
        }
    }

    // ---- Instantiate ----

    internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
    {
        if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject g = original as GameObject ?? (original as Component)?.go;
        if (g == null)
        {
            Object copy = original is Material mat ? new Material(mat) : original is Mesh mesh ? mesh.Copy(mesh.name)
                : (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject root = CopyTree(g, null, map);
        foreach (KeyValuePair<Object, Object> kv in map)
        {
            if (kv.Key is not Component || kv.Key is Transform) continue;
            bool script = kv.Key is MonoBehaviour;
            CopyFields(kv.Key, kv.Value, script ? typeof(MonoBehaviour) : typeof(Component), script, map, 0);
            if (kv.Key is Behaviour b) ((Behaviour)kv.Value)._enabled = b._enabled;
        }
        root.name = g.name + "(Clone)";
        root.transform.localPosition = position ?? g.transform.position;
        root.transform.localRotation = rotation ?? g.transform.rotation;
        Activate(root);
        return map[original];
    }

    static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
    {
        GameObject go = new GameObject(src.name) { active = false, tag = src.tag, layer = src.layer };
        Transform t = go.transform;
        map[src] = go;
        map[src.transform] = t;
        t.localPosition = src.transform.localPosition;
        t.localRotation = src.transform.localRotation;
        t.localScale = src.transform.localScale;
        if (parent != null) { t._parent = parent; parent.children.Add(t); }
        foreach (Component c in src.comps)
        {
            if (c is Transform || c.destroyed) continue;
            Component n = (Component)Activator.CreateInstance(c.GetType(), true);
            n.go = go;
            go.comps.Add(n);
            map[c] = n;
        }
        foreach (Transform child in src.transform.children) CopyTree(child.go, t, map);
        go.active = src.active;
        return go;
    }

    static void CopyFields(object src, object dst, Type stopAt, bool script, Dictionary<Object, Object> map, int depth)
    {
        // For a script only public fields of serializable types are copied, so a private field
        // marked SerializeField keeps its default value in the clone, unlike Unity's Instantiate,
        // which copies such fields too.
        for (Type t = src.GetType(); t != null && t != stopAt; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly
                    && (!script || f.IsPublic && Serializable(f.FieldType)))
                    f.SetValue(dst, Remap(f.GetValue(src), map, depth));
    }

    static bool Serializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
        return t.IsValueType ? t.Namespace == "UnityEngine" || (t.Attributes & TypeAttributes.Serializable) != 0 : SerializableClass(t);
    }

    static bool SerializableClass(Type t) => t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsGenericType
        && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));

    static object Remap(object v, Dictionary<Object, Object> map, int depth)
    {
        if (v is Object uo) return map.TryGetValue(uo, out Object r) ? r : uo;
        if (v is Array a)
        {
            Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map, depth), i);
            return b;
        }
        Type t = v?.GetType();
        if (t != null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList l = (IList)Activator.CreateInstance(t);
            foreach (object x in (IList)v) l.Add(Remap(x, map, depth));
            return l;
        }
        if (t == null || depth >= 7 || !SerializableClass(t)) return v;
        object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        CopyFields(v, o, typeof(object), true, map, depth + 1);
        return o;
    }
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal object wait;
    internal double until;
    internal int stepped;
    internal bool done;
}

public static class Time
{
    public static float time => (float)Engine.time;
    public static float unscaledTime => (float)Engine.unscaledTime;
    public static float deltaTime => Engine.deltaTime;
    public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
    public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
    public static int frameCount => Engine.frameCount;
}

public static class Input
{
    internal static Vector3 mouse, accel;
    internal static bool down, downEdge;
    public static Vector3 mousePosition => mouse;
    public static Vector3 acceleration => accel;
    /// <summary>
    /// Only button 0 can ever read as held or pressed in this stub, unlike Unity, which also
    /// reports the right and middle buttons as 1 and 2.
    /// </summary>
    public static bool GetMouseButton(int button) => button == 0 && down;
    public static bool GetMouseButtonDown(int button) => button == 0 && downEdge;
}

public static class Screen
{
    /// <summary>
    /// The screen size is fixed at 960 by 640 in this stub, unlike Unity, which reports the real
    /// size of the game's window or display.
    /// </summary>
    public static int width => 960;
    public static int height => 640;
}

public enum RuntimePlatform { OSXWebPlayer = 3, WindowsWebPlayer = 5, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

public static class Application
{
    static string _data;
    /// <summary>
    /// The platform is fixed in this stub whatever the machine is, unlike Unity, which reports the
    /// platform the player actually runs on.
    /// </summary>
    public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    /// <summary>
    /// The folder is a new temporary one for each process, so nothing written there carries over to
    /// the next run, unlike Unity, whose persistent data path stays the same between runs of the
    /// game.
    /// </summary>
    public static string persistentDataPath => _data ??= Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId)).FullName;

    public static void OpenURL(string url)
    {
        // No browser is opened in this stub: the URL is only recorded and printed, unlike Unity,
        // which opens it in the system's browser.
        Engine.OpenedUrls.Add(url);
        Console.Out.WriteLine("open URL " + url);
    }
}

public static class Debug
{
    static void Write(string kind, object message)
    {
        Engine.Logs.Add(kind + ": " + message);
        Console.Error.WriteLine(kind + ": " + message);
    }

    public static void Log(object message) => Write("Log", message);
    public static void LogWarning(object message) => Write("Warning", message);
    public static void LogError(object message) => Write("Error", message);

    public static void LogException(Exception exception)
    {
        Write("Error", exception.GetType().Name + ": " + exception.Message);
        Console.Error.WriteLine(exception.StackTrace);
    }
}

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
    {
        hitInfo = new RaycastHit();
        GameObject u = Engine.under;
        // The ray and the distance are ignored in this stub: only the object set as under the
        // mouse can be hit, and the hit gives just its collider, unlike Unity, which casts the ray
        // against the colliders in the scene and fills in the hit point, normal and distance.
        Collider c = Object.Dead(u) || !u.activeInHierarchy || (layerMask & (1 << u.layer)) == 0 ? null : u.GetComponent<Collider>();
        if (c == null || !c.enabled) return false;
        hitInfo.collider = c;
        return true;
    }
}
