// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and the AddComponentMenu attribute.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

public class Object
{
    [NonSerialized] internal bool destroyed;
    string _name = "";
    public virtual string name { get => _name; set => _name = value; }
    internal static bool Dead(Object o) => (object)o == null || o.destroyed;

    public static bool operator ==(Object a, Object b)
    {
        bool an = Dead(a), bn = Dead(b);
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);
    public override string ToString() => name + " (" + GetType().FullName + ")";
    public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
    public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
    public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
    public static Object FindObjectOfType(Type type) { List<Object> l = Engine.FindAll(type); return l.Count > 0 ? l[0] : null; }
    public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal bool active = true, asset;
    readonly Transform _transform = new Transform();

    public GameObject(string name)
    {
        this.name = name;
        _transform.go = this;
        comps.Add(_transform);
        Engine.objects.Add(this);
    }

    public Transform transform => _transform;
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public bool activeSelf => active;
    internal bool ActiveChain => active && (_transform._parent == null || _transform._parent.go.ActiveChain);
    internal bool IsAsset => asset || (_transform._parent != null && _transform._parent.go.IsAsset);
    public bool activeInHierarchy => !destroyed && ActiveChain && !IsAsset;

    public void SetActive(bool value)
    {
        if (active == value) return;
        bool was = activeInHierarchy;
        active = value;
        if (was && !activeInHierarchy) Engine.Deactivate(this);
        else if (!was && activeInHierarchy) Engine.Activate(this);
    }

    public Component AddComponent(Type componentType)
    {
        Component c = (Component)Activator.CreateInstance(componentType, true);
        c.go = this;
        comps.Add(c);
        if (activeInHierarchy) Engine.Wake(c);
        return c;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component GetComponent(Type type) => comps.Find(c => !c.destroyed && type.IsInstanceOfType(c));
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

    public Component GetComponent(string type) => comps.Find(c =>
    {
        for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return !c.destroyed;
        return false;
    });

    public Component[] GetComponents(Type type) => comps.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
    public T[] GetComponents<T>() => Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);

    public Component GetComponentInChildren(Type type)
    {
        Component[] all = GetComponentsInChildren(type);
        return all.Length > 0 ? all[0] : null;
    }

    public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

    void Collect(Type type, bool includeInactive, List<Component> into)
    {
        if (!includeInactive && !active) return;
        into.AddRange(GetComponents(type));
        foreach (Transform t in _transform.children) t.go.Collect(type, includeInactive, into);
    }

    public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
    {
        List<Component> l = new List<Component>();
        if (includeInactive || ActiveChain) Collect(type, includeInactive, l);
        return l.ToArray();
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
    public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, true, options);
    public Renderer renderer => GetComponent<Renderer>();
    public Collider collider => GetComponent<Collider>();
    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public Camera camera => GetComponent<Camera>();
    public GUIText guiText => GetComponent<GUIText>();
    public AudioSource audio => GetComponent<AudioSource>();
    public ParticleRenderer particleRenderer => GetComponent<ParticleRenderer>();

    public static GameObject Find(string name)
    {
        string[] path = name.Trim('/').Split('/');
        foreach (GameObject go in Engine.objects)
        {
            if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
            Transform t = go.transform;
            int i = path.Length - 2;
            for (; i >= 0 && t._parent != null && t._parent.go.name == path[i]; i--) t = t._parent;
            if (i < 0 && (!name.StartsWith("/") || t._parent == null)) return go;
        }
        return null;
    }
}

public class Component : Object
{
    [NonSerialized] internal GameObject go;
    [NonSerialized] internal bool awoken;
    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go.name; set => go.name = value; }
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(string type) => go.GetComponent(type);
    public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public void SendMessage(string methodName) => go.SendMessage(methodName);
    public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
    public Renderer renderer => go.renderer;
    public Collider collider => go.collider;
    public Rigidbody rigidbody => go.rigidbody;
    public Camera camera => go.camera;
    public GUIText guiText => go.guiText;
    public AudioSource audio => go.audio;
    public ParticleRenderer particleRenderer => go.particleRenderer;
}

public class Behaviour : Component
{
    internal bool _enabled = true;
    [NonSerialized] internal bool onEnabled;

    public bool enabled
    {
        get => _enabled;
        set
        {
            if (_enabled == value) return;
            _enabled = value;
            if (!awoken || destroyed || !go.activeInHierarchy || onEnabled == value) return;
            onEnabled = value;
            Engine.Call(this, value ? "OnEnable" : "OnDisable");
        }
    }
}

public class MonoBehaviour : Behaviour
{
    [NonSerialized] internal bool started;
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

    public Coroutine StartCoroutine(string methodName, object value)
    {
        var m = Engine.Method(GetType(), methodName, value != null);
        if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Invoke(this, m, value));
        Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
        return null;
    }

    public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);
    public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Engine.time + time });
}

public class Transform : Component, IEnumerable
{
    [NonSerialized] internal Transform _parent;
    [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
    Vector3 _lp, _ls = Vector3.one;
    Quaternion _lr = Quaternion.identity;

    internal Transform() { }

    public Vector3 localPosition { get => _lp; set => _lp = value; }
    public Quaternion localRotation { get => _lr; set => _lr = value.Normalized(); }
    public Vector3 localScale { get => _ls; set => _ls = value; }
    public Vector3 localEulerAngles { get => _lr.eulerAngles; set => _lr = Quaternion.Euler(value); }

    public Vector3 position
    {
        get => _parent == null ? _lp : _parent.localToWorldMatrix.MultiplyPoint3x4(_lp);
        set => _lp = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value);
    }

    public Quaternion rotation
    {
        get => _parent == null ? _lr : (_parent.rotation * _lr).Normalized();
        set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

    /// <summary>
    /// This multiplies local scales axis by axis and ignores every rotation in the chain. Unity
    /// derives lossy scale from the world matrix, so under a rotated parent with non-uniform scale
    /// the two disagree. SetParent inherits this difference when it rebuilds the local scale.
    /// </summary>
    public Vector3 lossyScale
    {
        get
        {
            if (_parent == null) return _ls;
            Vector3 p = _parent.lossyScale;
            return new Vector3(p.x * _ls.x, p.y * _ls.y, p.z * _ls.z);
        }
    }

    public Matrix4x4 localToWorldMatrix => _parent == null ? Matrix4x4.TRS(_lp, _lr, _ls) : _parent.localToWorldMatrix * Matrix4x4.TRS(_lp, _lr, _ls);
    public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
    public Vector3 forward => rotation * Vector3.forward;
    public Transform root => _parent == null ? this : _parent.root;
    public bool IsChildOf(Transform parent) { for (Transform t = this; t != null; t = t.parent) if (t == parent) return true; return false; }
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    public Transform parent { get => _parent; set => SetParent(value, true); }

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        if ((object)p == _parent) return;
        for (Transform t = p; t != null; t = t._parent)
            if (t == this) { Debug.LogError("Cannot parent a transform under itself"); return; }
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        bool was = go.activeInHierarchy;
        if (_parent != null) _parent.children.Remove(this);
        _parent = p;
        if (p != null) p.children.Add(this);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            _ls = new Vector3(ps.x != 0 ? ws.x / ps.x : _ls.x, ps.y != 0 ? ws.y / ps.y : _ls.y, ps.z != 0 ? ws.z / ps.z : _ls.z);
        }
        bool now = go.activeInHierarchy;
        if (was && !now) Engine.Deactivate(go);
        else if (!was && now) Engine.Activate(go);
    }

    public Transform Find(string name)
    {
        Transform t = this;
        foreach (string part in name.Split('/'))
            if ((t = t.children.Find(c => c.go.name == part)) == null) return null;
        return t;
    }

    public Transform FindChild(string name) => Find(name);
    public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    public void Rotate(Vector3 eulerAngles) => localRotation = _lr * Quaternion.Euler(eulerAngles);
    public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
}
