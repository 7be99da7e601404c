// Stand-in for the Unity engine (UnityEngine): assets (Mesh, Material, Shader, Texture, Texture2D, TextAsset, AudioClip).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine;

public class Mesh : Object
{
    Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
    Vector2[] _uv = new Vector2[0];
    List<int[]> _sub = new List<int[]> { new int[0] };

    static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

    internal Mesh Copy(string newName)
    {
        Mesh m = (Mesh)MemberwiseClone();
        m._sub = _sub.ConvertAll(Copy);
        m.name = newName;
        return m;
    }

    public Vector3[] vertices { get => Copy(_vertices); set => _vertices = Copy(value); }
    public Vector3[] normals { get => Copy(_normals); set => _normals = Copy(value); }
    public Vector2[] uv { get => Copy(_uv); set => _uv = Copy(value); }
    public int vertexCount => _vertices.Length;
    public int[] GetTriangles(int submesh) => Copy(_sub[submesh]);

    public int[] triangles
    {
        get { List<int> all = new List<int>(); _sub.ForEach(all.AddRange); return all.ToArray(); }
        set => _sub = new List<int[]> { Copy(value) };
    }
}

public class Shader : Object
{
    static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

    /// <summary>
    /// Any name gives a shader in this stub, created on first request and reused after that, unlike
    /// Unity, where Shader.Find returns null for a shader it cannot find.
    /// </summary>
    public static Shader Find(string name)
    {
        if (!known.TryGetValue(name, out Shader s)) known[name] = s = new Shader { name = name };
        return s;
    }
}

public class Material : Object
{
    readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
    readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
    readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
    readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
    int _renderQueue = -1;

    public Material(Shader shader) { this.shader = shader; }

    public Material(Material source)
    {
        name = source.name;
        shader = source.shader;
        _renderQueue = source._renderQueue;
        _floats = new Dictionary<string, float>(source._floats);
        _vectors = new Dictionary<string, Vector4>(source._vectors);
        _textures = new Dictionary<string, Texture>(source._textures);
        _offsets = new Dictionary<string, Vector2>(source._offsets);
    }

    static T Get<T>(Dictionary<string, T> d, string key) { d.TryGetValue(key, out T v); return v; }

    public Shader shader { get; set; }
    /// <summary>
    /// An unset queue reads as a fixed 2000 in this stub, whatever the shader is, unlike Unity,
    /// where a material with no queue of its own uses its shader's render queue.
    /// </summary>
    public int renderQueue { get => _renderQueue >= 0 ? _renderQueue : 2000; set => _renderQueue = value; }
    public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
    public Texture mainTexture { set => SetTexture("_MainTex", value); }
    public void SetFloat(string propertyName, float value) => _floats[propertyName] = value;
    public float GetFloat(string propertyName) => Get(_floats, propertyName);
    public void SetColor(string propertyName, Color value) => _vectors[propertyName] = value;
    public Color GetColor(string propertyName) => Get(_vectors, propertyName);
    public void SetVector(string propertyName, Vector4 value) => _vectors[propertyName] = value;
    public Vector4 GetVector(string propertyName) => Get(_vectors, propertyName);
    public void SetTexture(string propertyName, Texture value) => _textures[propertyName] = value;
    public Texture GetTexture(string propertyName) => Get(_textures, propertyName);
    public void SetTextureOffset(string propertyName, Vector2 offset) => _offsets[propertyName] = offset;
    public Vector2 GetTextureOffset(string propertyName) => Get(_offsets, propertyName);
}

public class Texture : Object
{
    public int width { get; protected set; }
    public int height { get; protected set; }
}

public class Texture2D : Texture
{
    readonly Color[] _pixels;

    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
        _pixels = new Color[width * height];
    }

    public byte[] EncodeToPNG()
    {
        MemoryStream raw = new MemoryStream(), z = new MemoryStream(), png = new MemoryStream();
        for (int y = height - 1; y >= 0; y--)
        {
            raw.WriteByte(0);
            for (int x = 0; x < width; x++)
            {
                Color c = _pixels[y * width + x];
                foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Mathf.Clamp01(f) * 255));
            }
        }
        using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", Big((uint)width, (uint)height, 0x08060000, 0));
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static byte[] Big(params uint[] v)
    {
        byte[] b = new byte[v.Length == 4 ? 13 : v.Length * 4];
        for (int i = 0; i < b.Length; i++) b[i] = (byte)(v[i / 4] >> (24 - i % 4 * 8));
        return b;
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        byte[] body = new byte[4 + data.Length];
        Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
        data.CopyTo(body, 4);
        uint crc = 0xFFFFFFFF;
        foreach (byte b in body)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        s.Write(Big((uint)data.Length));
        s.Write(body);
        s.Write(Big(~crc));
    }
}

public class TextAsset : Object
{
    public TextAsset(string text) { this.text = text; }
    public string text { get; }
}

public class AudioClip : Object
{
    internal float[] data = new float[0];
    internal int channels = 1, frequency = 44100;
    public int samples { get; private set; }
    public float length => (float)samples / frequency;

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
}
