// Stand-in for the Unity engine (UnityEngine): built-in components (Camera, colliders, Rigidbody, CharacterController, contacts, renderers, MeshFilter, particles, GUIText, AudioSource, AudioListener).
using System;

namespace UnityEngine;

public class Camera : Behaviour
{
    public float fieldOfView { get; set; } = 60;

    public static Camera main
    {
        get
        {
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy && go.tag == "MainCamera")
                    foreach (Camera c in go.GetComponents<Camera>())
                        if (c.enabled) return c;
            return null;
        }
    }

    Vector2 Half(float depth)
    {
        float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
        return new Vector2(t * Screen.width / Screen.height, t);
    }

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        Vector2 h = Half(l.z);
        return new Vector3((l.x / h.x + 1) * 0.5f * Screen.width, (l.y / h.y + 1) * 0.5f * Screen.height, l.z);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        Vector2 h = Half(position.z);
        return transform.position + transform.rotation * new Vector3((position.x / Screen.width * 2 - 1) * h.x, (position.y / Screen.height * 2 - 1) * h.y, position.z);
    }

    public Ray ScreenPointToRay(Vector3 position)
    {
        Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, 0.3f));
        return new Ray(o, o - transform.position);
    }
}

public class Collider : Component
{
    public bool enabled { get; set; } = true;
    public bool isTrigger { get; set; }
}

public class BoxCollider : Collider
{
    public Vector3 size { get; set; } = Vector3.one;
}
public class SphereCollider : Collider { }
public class CharacterController : Collider { }

public class ControllerColliderHit
{
    public Vector3 point { get; internal set; }
    public Vector3 normal { get; internal set; }
    public Vector3 moveDirection { get; internal set; }
}

public class Collision
{
    internal Collision(GameObject other) { gameObject = other; }
    public GameObject gameObject { get; }
    public Transform transform => gameObject.transform;
}

public class Rigidbody : Component
{
    /// <summary>
    /// Velocity is only stored in this stub: nothing moves the body by it, unlike Unity, whose
    /// physics step moves a Rigidbody by its velocity.
    /// </summary>
    public Vector3 velocity { get; set; }
}

public class Renderer : Component
{
    Material _material;
    [NonSerialized] bool _instanced;
    public bool enabled { get; set; } = true;
    public Material sharedMaterial { get => _material; set { _material = value; _instanced = false; } }

    public Material material
    {
        get
        {
            if (!_instanced) _material = _material != null ? new Material(_material) { name = _material.name + " (Instance)" } : new Material((Shader)null) { name = "Default-Material (Instance)" };
            _instanced = true;
            return _material;
        }
        set { _material = value; _instanced = true; }
    }
}

public class MeshRenderer : Renderer { }
public class SpriteRenderer : Renderer { }
public class ParticleRenderer : Renderer { }

public class MeshFilter : Component
{
    public Mesh sharedMesh { get; set; }
    public Mesh mesh { set => sharedMesh = value; }
}

public class ParticleEmitter : Component
{
    public bool emit { get; set; } = true;
    public float minSize { get; set; } = 0.1f;
    public float maxEnergy { get; set; } = 3;
    public Vector3 localVelocity { get; set; }
    /// <summary>
    /// Simulate has an empty body in this stub, so no particle state changes, unlike Unity's legacy
    /// ParticleEmitter, which advances its particles by the given time.
    /// </summary>
    public void Simulate(float deltaTime) { }
}

public class GUIText : Behaviour
{
    Material _material;
    public string text { get; set; } = "";
    public Material material { get => _material ??= new Material((Shader)null) { name = "Font Material" }; set => _material = value; }
}

public class AudioListener : Behaviour { }

public enum FFTWindow { Hamming }

public class AudioSource : Behaviour
{
    [NonSerialized] bool _playing;
    public AudioClip clip { get; set; }
    public float volume { get; set; } = 1;
    public float pitch { get; set; } = 1;
    public bool loop { get; set; }
    public bool mute { get; set; }
    [field: NonSerialized] public float time { get; set; }
    public bool isPlaying => _playing;

    public void Play()
    {
        _playing = clip != null;
        time = 0;
    }

    public void Stop()
    {
        _playing = false;
        time = 0;
    }

    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
    {
        if (clip == null) return;
        GameObject go = new GameObject("One shot audio");
        go.transform.position = position;
        AudioSource s = go.AddComponent<AudioSource>();
        s.clip = clip;
        s.volume = volume;
        s.Play();
        Object.Destroy(go, clip.length * Math.Max(0.01f, Time.timeScale));
    }

    internal void Advance(float dt)
    {
        if (!_playing) return;
        time += dt * pitch;
        if (time < clip.length) return;
        if (loop && clip.length > 0) time %= clip.length;
        else Stop();
    }

    public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window)
    {
        float[] spectrum = new float[numSamples];
        if (numSamples < 64 || numSamples > 8192 || (numSamples & (numSamples - 1)) != 0)
        {
            Debug.LogError("GetSpectrumData failed: numSamples must be a power of two between 64 and 8192");
            return spectrum;
        }
        if (!_playing || clip.samples == 0) return spectrum;
        int n = numSamples * 2, ch = Math.Min(channel, clip.channels - 1), start = (int)(time * clip.frequency) - n / 2;
        double[] re = new double[n], im = new double[n];
        for (int i = 0; i < n; i++)
        {
            int s = loop ? ((start + i) % clip.samples + clip.samples) % clip.samples : start + i;
            if (s < 0 || s >= clip.samples) continue;
            // Hamming, the one window the game asks for.
            re[i] = clip.data[s * clip.channels + ch] * (0.54 - 0.46 * Math.Cos(2 * Math.PI * i / (n - 1)));
        }
        for (int i = 1, j = 0; i < n; i++)
        {
            int bit = n >> 1;
            for (; (j & bit) != 0; bit >>= 1) j ^= bit;
            j ^= bit;
            if (i < j) (re[i], re[j], im[i], im[j]) = (re[j], re[i], im[j], im[i]);
        }
        for (int len = 2; len <= n; len <<= 1)
            for (int i = 0; i < n; i += len)
                for (int k = 0; k < len / 2; k++)
                {
                    double wr = Math.Cos(-2 * Math.PI * k / len), wi = Math.Sin(-2 * Math.PI * k / len);
                    int p = i + k, q = p + len / 2;
                    double xr = re[q] * wr - im[q] * wi, xi = re[q] * wi + im[q] * wr;
                    re[q] = re[p] - xr; im[q] = im[p] - xi;
                    re[p] += xr; im[p] += xi;
                }
        for (int k = 0; k < numSamples; k++) spectrum[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / numSamples);
        return spectrum;
    }
}
