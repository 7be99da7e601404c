// The game scene: the objects and field values the scene file would hold, and what a player sees of it.
using System.IO;
using System.Reflection;
using UnityEngine;
using static Game;

/// <summary>
/// Builds the game scene as a tree of GameObjects under one root, wires the components' public
/// fields, and then serves the commands that act on the scene and report on it. Build fills the
/// static fields that Touch, Hit and Show read, so it must run before any of them, and each later
/// Build replaces them with the new scene's objects. Touch and Hit pass the ship's contact with a
/// named object to Engine as a trigger, a controller hit or a collision, taking their directions
/// from Motion. Show reads public fields, and reads private ones by reflection, to print a single
/// report.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Set by Build and read by Show, which takes the active state from this manager's private
    /// _currentState.
    /// </summary>
    static InternalStateManager _manager;
    static GameInternalState _game;
    /// <summary>
    /// The player's ship. Motion, Touch, Hit and Show all read its velocity, transform, isDead or
    /// effect text.
    /// </summary>
    static VehicleEntity _ship;
    static FollowCam2D _cam;
    static DeliveryFeedback _feedback;

    public static void Build()
    {
        // The root stays inactive while components are added, so their Awake and OnEnable are held
        // back until SetActive(true) at the end of Build, when every field below has been set.
        GameObject root = new GameObject("Game");
        root.SetActive(false);

        // The camera chain is rig, then shake, then Main Camera. FollowCam2D sits on the rig, and
        // shake serves as both camContainer and shakeContainer; Show prints shake's local
        // position.
        GameObject rig = Child(root, "cameraRig", new Vector3(0, 5, -10));
        GameObject shake = Child(rig, "shake", Vector3.zero);
        GameObject cam = Child(shake, "Main Camera", Vector3.zero);
        // The MainCamera tag lets Camera.main find this camera, and Program's Drag uses
        // Camera.main to turn an object's position into a screen point.
        cam.tag = "MainCamera";
        _cam = rig.AddComponent<FollowCam2D>();
        _cam.cameras = new[] { cam.AddComponent<Camera>() };
        _cam.camContainer = shake;
        _cam.shakeContainer = shake;

        GameObject ship = Child(root, "ship", Vector3.zero);
        ship.tag = "Player";
        ship.AddComponent<CharacterController>();
        ship.AddComponent<Rigidbody>();
        _ship = ship.AddComponent<VehicleEntity>();
        _ship.model = Child(ship, "model", Vector3.zero).transform;
        // The ship starts already flying at velocity (0, 0, 300) along +z. Every obstacle below is
        // placed ahead of it on that axis, at z 20, 30, 40, 50 and 60.
        _ship.startSpeed = 300;
        _ship.maxSpeed = 600;
        _ship.crashAngle = 50;
        _ship.velocity = new Vector3(0, 0, _ship.startSpeed);
        // Clips(name, n) returns clips named name1 to nameN, so this gives smallCrash1 and
        // smallCrash2.
        _ship.smallCrashSounds = Clips("smallCrash", 2);

        _feedback = Child(root, "deliveryFeedback", Vector3.zero).AddComponent<DeliveryFeedback>();
        _feedback.leftLines = Child(_feedback.gameObject, "leftLines", Vector3.zero).transform;
        _feedback.rightLines = Child(_feedback.gameObject, "rightLines", Vector3.zero).transform;
        _feedback.triangles = Child(_feedback.gameObject, "triangles", Vector3.zero).transform;
        // The five triangles sit at x = i - 2, which gives -2, -1, 0, 1 and 2. Show counts how
        // many of them are active.
        for (int i = 0; i < 5; i++)
            Child(_feedback.triangles.gameObject, "triangle" + i, new Vector3(i - 2, 0, 0));
        _feedback.message = Child(_feedback.gameObject, "message", Vector3.zero).transform;
        _feedback.message.gameObject.AddComponent<SpriteText>().Text = "NEW RECORD";
        _feedback.highscoreSounds = Clips("highscore", 1);

        GameObject states = Child(root, "states", Vector3.zero);
        // This state owns the run counters that Show reads by reflection, such as _statGameTime,
        // _totalJumps and _bumpChain.
        _game = Child(states, "Game", Vector3.zero).AddComponent<GameInternalState>();
        _game.id = "Game";
        _game.followCam = _cam;
        _game.deliveryFeedback = _feedback;
        // The interface camera is the same Camera component that followCam holds as its only
        // camera.
        _game.interfaceCamera = cam.GetComponent<Camera>();
        // There are two tracks, with ids music_menu and music_game. Show lists a track only once
        // its source has been set.
        _game.music = new[] { Music("music_menu"), Music("music_game") };
        _game.pickupSounds = Clips("pickup", 3);
        _game.closeCallSounds = Clips("closeCall", 3);
        _game.dashSounds = Clips("dash", 2);
        _game.bumpSounds = Clips("bump", 2);
        _game.jumpSounds = Clips("jump", 2);
        _game.landSounds = Clips("land", 2);
        _game.largeCrashSounds = Clips("largeCrash", 2);
        _game.countdownSignal = Clip("countdownSignal");
        _game.startSignal = Clip("startSignal");
        _game.lightOn = Clip("lightOn");
        // The label is named by the stat id that Show prints as the highscore, and it starts out
        // empty.
        Label(_game.gameObject, StatsManager.Instance.H_ID, new Vector3(0, 9, 0), "");

        // When Gameover is the current state, Show lists its labels and buttons.
        GameoverInternalState gameover = Child(states, "Gameover", Vector3.zero).AddComponent<GameoverInternalState>();
        gameover.id = "Gameover";
        gameover.highscoreSounds = Clips("highscoreCount", 1);
        gameover.blackFade = Child(gameover.gameObject, "blackFade", Vector3.zero);
        gameover.window = Child(gameover.gameObject, "window", Vector3.zero).transform;
        GameObject recordLabel = Child(gameover.gameObject, "record_label", new Vector3(0, 6, 0));
        Label(recordLabel, "labelA", Vector3.zero, "NEW");
        Label(recordLabel, "labelB", new Vector3(3, 0, 0), "RECORD");
        Label(gameover.gameObject, "label_record", new Vector3(0, 5, 0), "RECORD SCORE");
        Label(gameover.gameObject, "label_score", new Vector3(0, 3, 0), "0");
        Label(gameover.gameObject, "label_score2", new Vector3(0, 2, 0), "");
        Label(gameover.gameObject, "label_total_score", new Vector3(0, 1, 0), "");
        // Button captions and handler names pair up by index, for example RESTART with OnRestart,
        // so both arrays must keep the same length and order. Button i sits at y = -2 - 2i, which
        // gives -2, -4 and -6.
        string[] buttons = { "RESTART", "QUIT", "SHARE" };
        string[] handlers = { "OnRestart", "OnQuit", "OnFacebookShare" };
        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = Label(gameover.gameObject, buttons[i], new Vector3(0, -2 - i * 2, 0), buttons[i]).gameObject;
            // Each button is a Label that also gets a BoxCollider and a UIButton. SetupButton then
            // receives the handler by name.
            button.AddComponent<BoxCollider>();
            gameover.SetupButton(button.AddComponent<UIButton>(), handlers[i]);
        }

        // The manager goes on the states object once both states exist, and the array lists _game
        // first and gameover second.
        _manager = states.AddComponent<InternalStateManager>();
        _manager.states = new InternalState[] { _game, gameover };

        ChunkWorldSpawner world = Child(root, "world", Vector3.zero).AddComponent<ChunkWorldSpawner>();
        // GameCore is given the same ship, Game state and spawner that the static fields hold, so
        // Show reports on the objects the core drives.
        GameCore core = Child(root, "gameCore", Vector3.zero).AddComponent<GameCore>();
        core.player = _ship;
        core.game = _game;
        core.worldSpawner = world;

        // Pooled entities sit at their spot's origin.
        GameObject orb = Child(Child(root, "orbSpot", new Vector3(0, 0, 20)), "orb", Vector3.zero);
        // The collider is a trigger. Touch accepts only objects whose collider isTrigger, while
        // Hit rejects them.
        orb.AddComponent<SphereCollider>().isTrigger = true;
        orb.AddComponent<OrbEntity>().gfx = Child(orb, "gfx", Vector3.zero).transform;

        // Unlike the orb and the jump, the bumper hangs directly under root at (3, 0, 30), with no
        // spot object above it.
        GameObject bumper = Child(root, "bumper", new Vector3(3, 0, 30));
        bumper.AddComponent<BoxCollider>().isTrigger = true;
        bumper.AddComponent<BumperEntity>();

        GameObject jumpObject = Child(Child(root, "jumpSpot", new Vector3(0, 0, 40)), "jump", Vector3.zero);
        jumpObject.AddComponent<BoxCollider>().isTrigger = true;
        JumpEntity jump = jumpObject.AddComponent<JumpEntity>();
        jump.holo = Child(jumpObject, "holo", Vector3.zero);
        jump.destruction = Prefab("jumpDestruction");
        jump.crashSounds = Clips("jumpCrash", 2);

        // The hierarchy is dynamicCube, then rotatePoint, then cubeBody. Under cubeBody sit the
        // trigger child named cube, which carries the destroyer, and its sibling cubeGfx.
        GameObject cubeObject = Child(root, "dynamicCube", new Vector3(-3, 0, 50));
        DynamicCubeEntity cube = cubeObject.AddComponent<DynamicCubeEntity>();
        cube.rotatePoint = Child(cubeObject, "rotatePoint", Vector3.zero).transform;
        cube.cube = Child(cube.rotatePoint.gameObject, "cubeBody", Vector3.zero).transform;
        cube.move = Clip("cubeMove");
        cube.place = Clip("cubePlace");
        GameObject destroyerObject = Child(cube.cube.gameObject, "cube", Vector3.zero);
        destroyerObject.AddComponent<BoxCollider>().isTrigger = true;
        cube.destroyer = destroyerObject.AddComponent<DynamicCubeDestroyer>();
        // The graphics sit beside the destroyer's object rather than under it, so the destroyer
        // reaches them only through this gfx field.
        cube.destroyer.gfx = Child(cube.cube.gameObject, "cubeGfx", Vector3.zero);
        cube.destroyer.destruction = Prefab("cubeDestruction");
        cube.destroyer.crashSounds = Clips("cubeCrash", 2);

        // The ground and the wall get solid, non-trigger colliders. This makes them valid targets
        // for Hit, which treats these two names specially.
        Child(root, "ground", new Vector3(0, -1, 0)).AddComponent<BoxCollider>();
        // The wall's face looks back along -z, at the oncoming ship.
        Child(root, "wall", new Vector3(0, 0, 60)).AddComponent<BoxCollider>();

        root.SetActive(true);
    }

    /// <summary>
    /// Adds a named child carrying a SpriteText that shows the given text. It is used for plain
    /// labels and also as the base of the gameover buttons.
    /// </summary>
    static SpriteText Label(GameObject parent, string name, Vector3 localPosition, string text)
    {
        SpriteText label = Child(parent, name, localPosition).AddComponent<SpriteText>();
        label.Text = text;
        return label;
    }

    static Transform Prefab(string name)
    {
        // Wraps a new GameObject with the given name through Engine.Prefab and returns the
        // result's transform.
        return Engine.Prefab(new GameObject(name)).transform;
    }

    static AudioClip Clip(string name)
    {
        // Creates a one-second mono clip: 44100 samples at 44100 Hz on one channel, with streaming
        // off.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    /// <summary>
    /// Names count from 1, so Clips("pickup", 3) gives pickup1, pickup2 and pickup3. A count of 0
    /// gives an empty array.
    /// </summary>
    static AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
            clips[i] = Clip(name + (i + 1));
        return clips;
    }

    static GameInternalState.Music Music(string id)
    {
        // The music entry's clip carries the same name as its id.
        GameInternalState.Music music = new GameInternalState.Music();
        music.id = id;
        music.clip = Clip(id);
        return music;
    }

    // The ship's heading: where it flies, or where it faces when it stands.
    static Vector3 Motion()
    {
        // The zero check avoids normalizing a zero vector. For example, a velocity of (0, 0, 300)
        // gives a heading of (0, 0, 1).
        return _ship.velocity != Vector3.zero ? _ship.velocity.normalized : _ship.transform.forward;
    }

    public static void Touch(string name, TextWriter o)
    {
        GameObject target = GameObject.Find(name);
        // The dead check comes first, so a destroyed ship reports that even when the name is
        // unknown. Only an object with a trigger collider can be touched, and Engine.Trigger then
        // sends the ship into it.
        if (_ship.isDead)
            o.WriteLine("the ship is destroyed");
        else if (target == null || target.collider == null || !target.collider.isTrigger)
            o.WriteLine("nothing to touch named " + name);
        else
            Engine.Trigger(_ship.gameObject, target);
    }

    // The ground is met coming down, a wall on its face; anything else head-on.
    public static void Hit(string name, TextWriter o)
    {
        GameObject target = GameObject.Find(name);
        Vector3 point = _ship.transform.position;
        // This is the reverse of Touch: a missing object, an object with no collider, or an object
        // with a trigger collider all print the same message.
        if (target == null || target.collider == null || target.collider.isTrigger)
            o.WriteLine("nothing to hit named " + name);
        else if (name == "ground")
            Engine.ControllerHit(_ship.gameObject, target, point, Vector3.up, (Motion() - Vector3.up * 0.3f).normalized);
        else if (name == "wall")
            Engine.ControllerHit(_ship.gameObject, target, point, -target.transform.forward, Motion());
        else
            Engine.Collide(_ship.gameObject, target, point, -Motion(), _ship.velocity);
    }

    static object Field(object owner, string name)
    {
        // Looks up a private instance field by its exact name on the owner's runtime type. Value
        // types come back boxed, which is why Show casts float and bool before using them.
        return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    public static void Show(TextWriter o)
    {
        // The value stays null until the manager has entered a state, and it is printed as none
        // yet.
        InternalState state = (InternalState)Field(_manager, "_currentState");
        o.WriteLine("state: " + (state != null ? state.id : "none yet"));
        StatsManager stats = StatsManager.Instance;
        o.WriteLine("score " + stats.GetStat("currentScore").value + ", highscore " + stats.GetStat(stats.H_ID).value);
        o.WriteLine("run: " + ((float)Field(_game, "_statGameTime")).ToString("0.00") + " s, orbs " + Field(_game, "_statsOrbsCollected")
            + ", jumps " + Field(_game, "_totalJumps") + ", dashes " + Field(_game, "_totalDashes") + ", bump chain " + Field(_game, "_bumpChain")
            + ", top speed " + Field(_game, "_statSpeedMax") + ", deaths " + InternalState.Get<int>("deaths"));
        o.WriteLine("stored: timePlayed " + stats.GetStat("timePlayed").value.ToString("0.00") + ", speedMax " + stats.GetStat("speedMax").value
            + ", orbsCollected " + stats.GetStat("orbsCollected").value + ", speedTotal " + stats.GetStat("speedTotal").value
            + ", speedNum " + stats.GetStat("speedNum").value + ", score " + stats.GetStat("score").value);
        // A destroyed ship wins over the ground test. The effect text appears only while fxTime is
        // positive, with its line breaks turned into spaces.
        o.WriteLine("ship: " + (_ship.isDead ? "destroyed" : (bool)Field(_ship, "_onGround") ? "on the ground" : "in the air")
            + (_ship.fxTime > 0 ? ", text \"" + _ship.fxText.Replace("\n", " ") + "\"" : ""));
        o.WriteLine("camera at " + _cam.transform.position + ", fov " + _cam.cameras[0].fieldOfView + ", shake " + _cam.shakeContainer.transform.localPosition);
        string music = "";
        // Tracks whose source is still null are skipped, and the trailing comma is trimmed. With
        // no sources at all, the line reads just music:.
        foreach (GameInternalState.Music track in _game.music)
            if (track.source != null)
                music += " " + track.id + (track.source.isPlaying ? " playing" : " stopped") + " at volume " + track.source.volume + ",";
        o.WriteLine("music:" + music.TrimEnd(','));
        string feedback = "";
        // Looping over a Transform visits only its direct children, so this collects the names of
        // the active ones among leftLines, rightLines, triangles and message.
        foreach (Transform part in _feedback.transform)
            if (part.gameObject.activeSelf)
                feedback += " " + part.name;
        int triangles = 0;
        foreach (Transform triangle in _feedback.triangles)
            if (triangle.gameObject.activeSelf) triangles++;
        // For each request that starts with Push or Pop, the text after the first space is printed
        // as a dialog line.
        foreach (string request in UI.UIManager.Instance.Requests)
            if (request.StartsWith("Push ") || request.StartsWith("Pop "))
                o.WriteLine("dialog: " + request.Substring(request.IndexOf(' ') + 1));
        // The triangle count is appended only when the triangles group itself is active. The queue
        // size comes from the feedback's private _queue ArrayList.
        o.WriteLine("feedback:" + (feedback == "" ? " none" : feedback + (_feedback.triangles.gameObject.activeSelf ? " (" + triangles + ")" : ""))
            + ", " + ((System.Collections.ArrayList)Field(_feedback, "_queue")).Count + " queued");
        if (state == null)
            return;
        // The next state comes from GlobalGameManager and is printed only on Gameover, and only
        // when it is set.
        if (state.id == "Gameover" && GlobalGameManager.Instance.internalStateAfterTutorial != null)
            o.WriteLine("next state: " + GlobalGameManager.Instance.internalStateAfterTutorial);
        // Each SpriteText under the current state is printed as a button when its object carries a
        // UIButton, and as text otherwise.
        foreach (SpriteText text in state.GetComponentsInChildren<SpriteText>())
            o.WriteLine("  " + (text.GetComponent<UIButton>() != null ? "button " : "text ") + text.name + " \"" + text.Text + "\"");
    }
}
