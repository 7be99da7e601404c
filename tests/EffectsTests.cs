// Jobs 19-25: components and effects on objects set up as a scene would, run by the engine stand-in.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Face = CubeWorldSpawner.Face;
using Tile = CubeWorldSpawner.Tile;
using LineTile = CubeWorldSpawner.LineTile;
using Object = UnityEngine.Object;

/// <summary>
/// Each test builds its objects under an inactive root from Root, then activates them so every
/// Awake sees the fields already set, and drives time with Engine.Frame or Engine.Run before
/// asserting on transforms, materials and sounds.
/// </summary>
public class EffectsTests
{
    /// <summary>
    /// Reads a non-public instance field by name through reflection; a wrong name makes GetField
    /// return null, so the test fails with an exception rather than an assertion message.
    /// </summary>
    static object Field(object owner, string name) => owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // A scene root built inactive after a reset; activating it runs every Awake with the fields set.
    static GameObject Root(string name)
    {
        // The reset comes first so that FindObjectOfType and Sound see only this test's objects.
        Engine.Reset();
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Finds the source by clip identity, so every clip a test looks up must be its own object;
    /// First throws when no source plays that clip.
    /// </summary>
    static AudioSource Sound(AudioClip clip) => Object.FindObjectsOfType<AudioSource>().First(s => s.clip == clip);

    /// <summary>
    /// One second of mono sound at 44100 Hz, with no sample data written.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    /// <summary>
    /// Compares with the == of Vector3, not Equals, and prints both vectors on failure; tests pack
    /// unrelated scalars into one vector to check several values in one call.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, expected + " != " + actual);

    /// <summary>
    /// Frame numbers are absolute since the last reset; if Time.frameCount is already at or past
    /// the target, no frame runs.
    /// </summary>
    static void FramesTo(int frame)
    {
        while (Time.frameCount < frame)
            Engine.Frame(1 / 60f);
    }

    [Fact]
    public void Afterburners_TurnOnOffAndBoostTogether()
    {
        GameObject prefab = Root("Afterburner");
        Afterburner burner = prefab.AddComponent<Afterburner>();
        Material material = burner.material = new Material((Shader)null);
        burner.startEmitter = Child("Start", prefab).AddComponent<ParticleEmitter>();
        burner.endEmitter = Child("End", prefab).AddComponent<ParticleEmitter>();
        burner.startEmitter.minSize = 0.2f;
        Engine.Prefab(prefab).SetActive(true);
        Transform[] containers = { Child("Left", new GameObject("Ship")).transform, Child("Right", new GameObject("Ship")).transform };
        AfterburnerController controller = new AfterburnerController();
        controller.Build(prefab.transform, containers);
        ParticleEmitter[] starts = containers.Select(c => c.GetComponentInChildren<Afterburner>().startEmitter).ToArray();
        // Build has changed the scale of the ship holding the container, checked to four decimal
        // places.
        Assert.Equal(5.747f, containers[1].parent.localScale.x, 4);

        controller.AddToQueue(AfterburnerController.TYPE.ON, 0);
        Engine.Run(2);
        // After two seconds on, each start emitter has energy 16, forward velocity 7.62 and
        // minimum size 0.06, from the 0.2 set above.
        Assert.All(starts, e => Near(new Vector3(16, 7.62f, 0.06f), new Vector3(e.maxEnergy, e.localVelocity.z, e.minSize)));
        Assert.Equal(1, material.GetFloat("_Alpha"), 4);

        controller.AddToQueue(AfterburnerController.TYPE.OFF, 0);
        Engine.Run(2);
        // Off: energy 0, velocity 2.02, and the shared material's alpha back to 0.
        Near(new Vector3(0, 2.02f, 0), new Vector3(starts[1].maxEnergy, starts[1].localVelocity.z, material.GetFloat("_Alpha")));

        controller.AddToQueue(AfterburnerController.TYPE.BOOST, 0);
        Engine.Run(1.2f);
        // Boost after 1.2 s: energy 12, velocity 6.22, size 0.1, with alpha 1 and speed fade 0.
        Near(new Vector3(12, 6.22f, 0.1f), new Vector3(starts[0].maxEnergy, starts[0].localVelocity.z, starts[0].minSize));
        Near(new Vector3(1, 0), new Vector2(material.GetFloat("_Alpha"), material.GetFloat("_SpeedFadeValue")));
    }

    [Fact]
    public void DynamicCube_PulsesMovesLandsAndBreaks()
    {
        // The command's output is discarded; only the scene it loads is used.
        Game.Execute("load game", System.IO.TextWriter.Null);
        DynamicCubeEntity cube = Object.FindObjectOfType<DynamicCubeEntity>();
        GameEventManager.Beat();
        Engine.Frame(1 / 60f);
        // One frame after the beat the cube's depth is 1.14; within 0.2 s it is back to 1.
        Assert.Equal(1.14f, cube.cube.localScale.z, 4);
        Engine.Run(0.2f);
        Assert.Equal(1, cube.cube.localScale.z, 4);

        // The destroyer is switched off first so the test can see the move switch it back on.
        cube.destroyer.gameObject.SetActive(false);
        cube.Move(DynamicCubeEntity.DIRECTION.LEFT, 0);
        Assert.Equal(3.84f, Sound(cube.move).pitch);
        Assert.Equal(0.875f, cube.cube.localPosition.y, 4);
        Engine.Run(0.38f);
        // Still off at 0.38 s, on by 0.48 s, when the cube has landed and the place sound has
        // played.
        Assert.False(cube.destroyer.gameObject.activeSelf);
        Engine.Run(0.1f);
        Assert.True(cube.destroyer.gameObject.activeSelf);
        Assert.InRange(Sound(cube.place).pitch, 0.9f, 1);
        Near(new Vector3(-0.4375f, 1.75f, -0.13f), cube.cube.localPosition);
        // Tilt -4 to 5, then 15 and three frames of 8 degrees of roll to the left.
        Assert.InRange(cube.cube.localEulerAngles.z, 317, 326);

        Game.Execute("touch cube", System.IO.TextWriter.Null);
        Assert.False(cube.destroyer.gfx.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("cubeDestruction"));
    }

    [Fact]
    public void ExplodeAndDestroy_GrowsThenExplodesAndGoes()
    {
        GameObject mine = Root("Mine");
        AudioClip boom = Clip("boom");
        ExplodeAndDestroy fx = mine.AddComponent<ExplodeAndDestroy>();
        fx.explosionPrefab = Engine.Prefab(new GameObject("Explosion")).AddComponent<Explosion>().transform;
        fx.SetSounds(new[] { boom });
        mine.SetActive(true);
        Engine.Run(0.15f);
        // 0.15 s after activation the mine has grown to a scale of 8.
        Assert.Equal(8, mine.transform.localScale.x, 4);

        // A collision with the ground spawns the explosion and plays the boom at volume 0.9 and a
        // pitch from 3 to 4.
        Engine.Collide(mine, new GameObject("Ground"), Vector3.zero, Vector3.up, Vector3.down);
        Assert.Equal(0.06f, Object.FindObjectOfType<Explosion>().speed);
        AudioSource sound = Sound(boom);
        Assert.True(sound.isPlaying && sound.volume == 0.9f && sound.pitch >= 3 && sound.pitch <= 4);
        Engine.Run(1.6f);
        // The mine still exists after 1.6 s and is gone 0.05 s later, which fixes its lifetime
        // within that window.
        Assert.True(mine != null);
        Engine.Run(0.05f);
        Assert.True(mine == null);
    }

    /// <summary>
    /// Counts InternalUpdate calls so the test can tell whether the pause and distance checks let
    /// an update through.
    /// </summary>
    class Probe : Entity
    {
        public int updates;
        public override void InternalUpdate() => updates++;
    }

    [Fact]
    public void Effects_DoWhatTheirCommentsGive()
    {
        GameObject root = Root("Effects");
        GameObject puff = Child("Puff", root), smoke = Child("Smoke", puff), meter = Child("Fps", root), spinner = Child("Spinner", root);
        ParticleRenderer smokeRenderer = smoke.AddComponent<ParticleRenderer>();
        smoke.AddComponent<AmbientSmoke>();
        meter.AddComponent<GUIText>();
        meter.AddComponent<FpsMeter>();
        Material hologram = Child("Hologram", root).AddComponent<HologramEffect>().material = new Material((Shader)null);
        spinner.AddComponent<RotatorScript>();
        Material shared = new Material((Shader)null);
        MeshRenderer queued = Child("Queued", root).AddComponent<MeshRenderer>();
        queued.sharedMaterial = shared;
        queued.gameObject.AddComponent<SetMaterialRenderQueue>().queue = 3100;
        PlaySound speaker = Child("Speaker", root).AddComponent<PlaySound>();
        speaker.sounds = new[] { Clip("a"), Clip("b") };
        speaker.transform.position = new Vector3(7, 0, 0);
        DashMeter dash = Child("Dash", root).AddComponent<DashMeter>();
        dash.material = new Material((Shader)null);
        Probe near = Child("Near", root).AddComponent<Probe>(), far = Child("Far", root).AddComponent<Probe>();
        CrashSpeed crash = Child("Crash", root).AddComponent<CrashSpeed>();
        crash.emitter = crash.gameObject.AddComponent<ParticleEmitter>();
        MaterialChanger changer = Child("Changer", root).AddComponent<MaterialChanger>();
        MeshRenderer changed = changer.gameObject.AddComponent<MeshRenderer>();
        Material look = changer.material = new Material((Shader)null);
        Texture skin = changer.texture = new Texture();
        Shadow shadow = Child("Shadow", root).AddComponent<Shadow>();
        shadow.target = spinner.transform;
        spinner.transform.position = new Vector3(1, 2, 3);
        root.SetActive(true);

        // The renderer reports queue 3100 while the material first assigned keeps 2000, so the
        // component has given the renderer a material other than the shared one.
        Assert.Equal(new[] { 3100, 2000 }, new[] { queued.sharedMaterial.renderQueue, shared.renderQueue });
        // The texture is set both on the given material and on the renderer's material.
        Assert.True(look.GetTexture("_MainTex") == skin && changed.material.GetTexture("_MainTex") == skin);
        crash.SetSpeed(1);
        // Crash speed 1 gives the emitter a forward velocity of 6.2.
        Assert.Equal(6.2f, crash.emitter.localVelocity.z, 4);
        Engine.SetAcceleration(new Vector3(1, 0, 0));
        AccelerationHelper.OnUpdate();
        Engine.SetAcceleration(new Vector3(2, 0, 0));
        AccelerationHelper.OnUpdate();
        Func<string, object> acc = name => typeof(AccelerationHelper).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        // After readings of 1 then 2 on x, the helper holds 2 and 1 as its two x values; the
        // expected values must be boxed floats, since a boxed int never equals a boxed float.
        Assert.Equal(new object[] { 2f, 1f }, new[] { acc("accToleranceXAxis01"), acc("accToleranceXAxis02") });
        AudioSource played = Object.FindObjectOfType<AudioSource>();
        // PlaySound has played one of its own clips, at its own x of 7.
        Assert.True(speaker.sounds.Contains(played.clip) && played.transform.position.x == 7);

        dash.Tween(1, 0.5f);
        Engine.Run(0.5f);
        // Half a second brings the scale to 1; one frame of a one-second tween to 0 leaves it
        // between 0.9 and 0.99.
        Assert.Equal(1, dash.material.GetFloat("_Scale"), 4);
        dash.Tween(0, 1);
        Engine.Frame(1 / 60f);
        Assert.InRange(dash.material.GetFloat("_Scale"), 0.9f, 0.99f);
        dash.Tween(0.5f, 0.1f); // replaces the running tween
        // By frame 95 the short tween has settled the scale at 0.5.
        FramesTo(95);
        Assert.Equal(0.5f, dash.material.GetFloat("_Scale"), 4);
        Assert.True(puff.activeSelf);
        Engine.Frame(1 / 60f);
        // The puff is still active at frame 95 and is switched off one frame later, with the smoke
        // renderer disabled and the puff's depth at 2.
        Assert.False(puff.activeSelf || smokeRenderer.enabled);
        Assert.Equal(2, puff.transform.localScale.z, 4);
        Assert.Equal(1, smokeRenderer.material.GetColor("_TintColor").a);
        // By frame 96 the spinner has turned to 112 degrees about z.
        Assert.Equal(112, spinner.transform.localEulerAngles.z, 1);
        // The shadow has taken the spinner's position.
        Near(new Vector3(1, 2, 3), shadow.transform.position);

        // The meter's text is parsed from index 5 with the invariant culture, so the decimal point
        // does not depend on the machine's locale.
        FramesTo(121);
        // .NET prints this float as 59.999996 where Unity's Mono printed 60.
        Assert.Equal(60, float.Parse(meter.guiText.text.Substring(5), System.Globalization.CultureInfo.InvariantCulture), 4);
        // Frame 151: base light 2 and the triangle wave at its peak 0.4 give 0.4 + 0.81.
        FramesTo(151);
        Assert.Equal(1.21f, hologram.GetColor("_Color").a, 2);

        // The far probe sits at the background x and 2500 deep; reporting both probes lets the
        // test show that only the near one keeps updating.
        UIBase.Instance._isPaused = true;
        far.transform.position = new Vector3(0, HelpfulFunctions.BACKGROUND_X, 2500);
        far.ReportEntity(null);
        near.ReportEntity(null);
        int updates = near.updates;
        Engine.Run(0.5f);
        // While paused, half a second adds no updates.
        Assert.Equal(updates, near.updates);
        UIBase.Instance._isPaused = false;
        Engine.Run(0.5f);
        // Unpaused, half a second adds 30 updates, one per 1/60 s frame.
        Assert.Equal(updates + 30, near.updates);
        Assert.True(near.enabled && !far.enabled);
    }

    [Fact]
    public void TimedNoise_ShowsThenSwitchesOff()
    {
        GameObject root = Root("Noise");
        FullScreenNoise noise = root.AddComponent<FullScreenNoise>();
        noise.material = new Material((Shader)null);
        noise.sound = AudioClip.Create("static", 3 * 44100, 1, 44100, false);
        root.SetActive(true);
        // The three-second clip starts 0.7 s in.
        noise.Activate(1, 2, 0.5f);
        Assert.Equal(0.7f, Sound(noise.sound).time);
        Engine.Run(0.2f);
        // 0.2 s in, the noise alpha is 0.375 and the offset y is 0.5.
        Assert.Equal(0.375f, noise.material.GetFloat("_Alpha"), 4);
        Assert.Equal(0.5f, noise.material.GetVector("_Offset").y);
        Engine.Run(1.5f);
        // By 1.7 s the sound has faded to silence, and by 2.1 s the offset is back to 0.
        Assert.Equal(0, Sound(noise.sound).volume, 4);
        Engine.Run(0.4f);
        Assert.Equal(0, noise.material.GetVector("_Offset").y);
    }

    [Fact]
    public void SpectrumBars_RightBarsKeepDepth()
    {
        GameObject root = Root("Equalizer");
        GameObject bar = Engine.Prefab(new GameObject("Bar"));
        bar.AddComponent<MeshRenderer>();
        GameObject listener = Child("Listener", root);
        AudioSource source = listener.AddComponent<AudioSource>();
        source.clip = AudioClip.Create("music", 44100, 2, 44100, false);
        source.loop = true;
        BarsSpectrumData bars = Child("Bars", root).AddComponent<BarsSpectrumData>();
        bars.abar = bar;
        bars.Audio = listener.AddComponent<AudioListener>();
        bars.numSamples = 64;
        root.SetActive(true);
        // The clip holds no samples, so the spectrum is silent throughout.
        source.Play();
        Engine.Run(0.5f);

        // A silent clip: every bar sinks, the right ones keeping their depth as the left ones do.
        Transform[] right = root.transform.Cast<Transform>().Where(t => t.localPosition.x > 0.1f).ToArray();
        Assert.Equal(64, right.Length);
        Assert.All(right, t => Assert.True(t.localScale.y < 0.5f && t.localScale.z == 1));
    }

    [Fact]
    public void CombineChildren_MergesOneMeshPerMaterial()
    {
        GameObject root = Root("Level");
        new GameObject("GameReferences").AddComponent<GameReferences4>();
        Material stone = new Material((Shader)null), glass = new Material((Shader)null) { name = "Glass" };
        Mesh quad = new Mesh();
        quad.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
        // Two triangles over four vertices; parts stack at y 0, 2 and 4, the first two stone and
        // the last glass.
        quad.triangles = new[] { 0, 2, 1, 2, 3, 1 };
        root.AddComponent<MeshRenderer>().sharedMaterial = stone;
        root.AddComponent<CombineChildren>();
        Material[] materials = { stone, stone, glass };
        for (int i = 0; i < 3; i++) {
            GameObject part = Child("Part", root);
            part.transform.localPosition = new Vector3(0, 2 * i, 0);
            part.AddComponent<MeshFilter>().sharedMesh = quad;
            part.AddComponent<MeshRenderer>().sharedMaterial = materials[i];
        }
        root.SetActive(true);
        Engine.Frame(1 / 60f);

        Mesh stones = root.GetComponent<MeshFilter>().sharedMesh;
        // The root's own stone material takes the two stone quads: vertex 7 is the second quad's
        // corner (1, 1, 0) moved up by 2, and its triangles repeat the first quad's shifted by 4
        // vertices.
        Assert.Equal(new Vector3(1, 3, 0), stones.vertices[7]);
        Assert.Equal(new[] { 0, 2, 1, 2, 3, 1, 4, 6, 5, 6, 7, 5 }, stones.triangles);
        // Glass, which the root has no renderer for, gets the only child, named after the root and
        // the material.
        Transform glassChild = root.transform.Cast<Transform>().Single();
        Assert.Equal("Combined Level mesh child (Glass)", glassChild.name);
        // Vertex 0 of the glass mesh is at (0, 4, 0), so each part's position is baked into the
        // combined vertices.
        Assert.Equal(new Vector3(0, 4, 0), glassChild.GetComponent<MeshFilter>().sharedMesh.vertices[0]);
        Assert.True(Object.FindObjectOfType<GameReferences4>().CombineChildren);

        // With no renderer of its own, every material gets a child.
        root = Root("Bare");
        root.AddComponent<CombineChildren>();
        foreach (Material material in new[] { stone, glass }) {
            GameObject part = Child("Part", root);
            part.AddComponent<MeshFilter>().sharedMesh = quad;
            part.AddComponent<MeshRenderer>().sharedMaterial = material;
        }
        root.SetActive(true);
        Engine.Frame(1 / 60f);
        // Names are sorted before comparing, so the order in which children are made does not
        // matter.
        Assert.Equal(new[] { "Combined Bare mesh child ()", "Combined Bare mesh child (Glass)" },
            root.transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
    }

    [Fact]
    public void RandFuncs_ShuffleIsFisherYatesAndAliasTableForSeventyThirty()
    {
        // Each order of three comes up about equally often; a j drawn from the whole array would give 888 or 1111.
        UnityEngine.Random.InitState(24);
        var orders = Enumerable.Range(0, 6000).Select(n => { int[] three = { 0, 1, 2 }; RandFuncs.Shuffle(three); return string.Join("", three); })
            .GroupBy(o => o).ToDictionary(o => o.Key, o => o.Count());
        Assert.Equal(new[] { "012", "021", "102", "120", "201", "210" }, orders.Keys.OrderBy(o => o));
        Assert.All(orders.Values, count => Assert.InRange(count, 900, 1100));

        FastSample sample = new FastSample(0.7f, 0.3f);
        // Table values are rounded to five places so float error does not fail the comparison.
        Assert.Equal(new[] { 0.5f, 0.3f }, ((float[])Field(sample, "distro")).Select(f => (float)Math.Round(f, 5)));
        Assert.Equal(new[] { -1, 0 }, (int[])Field(sample, "aliases"));
    }

    /// <summary>
    /// Only the height of a neighbour line is set; the rest keeps its defaults.
    /// </summary>
    static LineTile Line(float height) => new LineTile { height = height };

    [Fact]
    public void Tile_BuildsFacesByNeighbourAndCornerRules()
    {
        // Room for one cube tile's faces: the face lambda reads six indices per face type from
        // index 36.
        var data = new CubeWorldSpawner.MeshData { triangles = new int[72], uvs = new Vector2[48] };
        var tile = new Tile { halfsize = 0.5f };
        // From the asserted indices, each face takes four vertices and six indices at its type
        // times 4 and 6 past the tile's offsets: up starts at vertex 24, forward at 28, left at
        // 36, floor at 44.
        tile.Setup(1, Tile.TYPE.CUBE, 24, 36);
        // Sides: forward 0.55 and left 0.45 are within 0.1 of the half size, so built; backward 1.0 not.
        // Corners: front 0.2 and 1.0, back 0.55 and 1.0; 0.2 < 0.55 flips the top diagonal.
        var n = new CubeWorldSpawner.Neighbours {
            forward = Line(0.55f), backward = Line(1), left = Line(0.45f), right = Line(0),
            forwardLeft = Line(0.6f), forwardRight = Line(0.775f), backwardLeft = Line(0.7f), backwardRight = Line(1)
        };
        tile.MoveTo(data, Vector3.zero, 1, Line(3), n, null);
        Func<Face.TYPE, int[]> face = t => data.triangles.Skip(36 + (int)t * 6).Take(6).ToArray();
        Assert.Equal(new[] { 24, 26, 27, 24, 27, 25 }, face(Face.TYPE.UP));
        Assert.Equal(new[] { 28, 30, 29, 30, 31, 29 }, face(Face.TYPE.FORWARD));
        // The backward face is not built, so its six indices stay zero.
        Assert.Equal(new int[6], face(Face.TYPE.BACKWARD));
        Assert.Equal(new[] { 36, 38, 37, 38, 39, 37 }, face(Face.TYPE.LEFT));
        Assert.Equal(new[] { 44, 46, 45, 46, 47, 45 }, face(Face.TYPE.FLOOR));
        // UVs by height: the top at 3, a side from 0 up to 3, the floor at 0.
        Assert.Equal(new[] { new Vector2(1, 3), new Vector2(0, 0), new Vector2(1, 3), new Vector2(1, 0) }, new[] { data.uvs[27], data.uvs[28], data.uvs[31], data.uvs[47] });

        // Front corners 2.0 and 1.0 against back 0.55: unflipped.
        n.forwardLeft.height = 1.5f;
        // Moving the same tile again rewrites its faces in place; only the up face's diagonal
        // changes.
        tile.MoveTo(data, Vector3.zero, 1, Line(3), n, null);
        Assert.Equal(new[] { 24, 26, 25, 26, 27, 25 }, face(Face.TYPE.UP));
        var floor = new Tile();
        floor.Setup(0, Tile.TYPE.FLOOR, 0, 0);
        floor.MoveTo(data, Vector3.zero, 1, Line(0), n, null);
        // With both offsets 0 the floor face lands at vertex 20 and index 30, and the 30 indices
        // before it stay untouched.
        Assert.Equal(new[] { 20, 22, 21, 22, 23, 21 }, data.triangles.Skip(30).Take(6));
        Assert.Equal(new int[30], data.triangles.Take(30));
    }
}
