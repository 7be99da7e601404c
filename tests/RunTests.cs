/*
 * Drives the game scene by text commands and checks the event hub, scoring and its multipliers,
 * ship taps and collisions, the game-over screen and its stats, the follow camera, the feedback
 * queue and the music tracks. Most tests load the game, wait 0.1 s and then send touch, hit and
 * tap commands that stand for triggers, collisions and input. Private fields are read by
 * reflection, and the current internal state comes from InternalStateManager. Stats and
 * InternalState values last across loads, so tests that look at the highscore or at deaths set or
 * read a baseline first.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using Facebook.Unity;
using Stark.Foundation;
using UnityEngine;
using Xunit;

// Jobs 12 to 18: the run and game over in the game scene as the example builds it.
public class RunTests
{
    static GameInternalState State { get { return Object.FindObjectOfType<GameInternalState>(); } }

    static VehicleEntity Ship { get { return Object.FindObjectOfType<VehicleEntity>(); } }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Game.Execute(line, TextWriter.Null);
    }

    /// <summary>
    /// Looks the field up on the owner's runtime type, so a private field declared only on a base
    /// class would not be found.
    /// </summary>
    static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<SpriteText>().Text;
    }

    static float Stat(string name)
    {
        return StatsManager.Instance.GetStat(name).value;
    }

    /// <summary>
    /// True only while a source with that clip and pitch is playing, so it must be checked before
    /// the sound ends; Approximately allows for float pitches such as 1.4.
    /// </summary>
    static bool Played(string clip, float pitch)
    {
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            if (source.clip != null && source.clip.name == clip && Mathf.Approximately(source.pitch, pitch) && source.isPlaying)
                return true;
        return false;
    }

    static string Current()
    {
        return Field<InternalState>(Object.FindObjectOfType<InternalStateManager>(), "_currentState").id;
    }

    [Fact]
    public void Job12_EventHubCallsEachHandlerUntilRemoved()
    {
        Run("load game", "wait 0.1");
        int dashes = 0;
        GameEventManager.DashHandler count = () => dashes++;
        GameEventManager.onDash += count;
        Run("tap left", "tap left");
        GameEventManager.onDash -= count;
        Run("tap right", "tap right");
        // Only the dash made while the handler was attached is counted here, while _totalDashes
        // counts both the left and the right pair.
        Assert.Equal(1, dashes);
        Assert.Equal(2, Field<int>(State, "_totalDashes"));

        // With no handler attached, raising does nothing.
        Run("load menu");
        // Record.Exception gives null when the block throws nothing.
        Assert.Null(Record.Exception(() => {
            GameEventManager.CollectOrb(null); GameEventManager.Bump(null); GameEventManager.Dash();
            GameEventManager.EnterJump(null); GameEventManager.ExitJump(); GameEventManager.DynamicCubeDestroyed();
            GameEventManager.VehicleDestroyed(null, Vector3.zero, Vector3.up, Vector3.zero); GameEventManager.Beat();
        }));
    }

    [Fact]
    public void Job13_EntitiesOwnTriggersScoreByAddScoreAndTheRecordShowsOnce()
    {
        StatsManager.Instance.SetStat("highscore", 0);
        Run("load game", "wait 0.1");
        // A spawned entity keeps the place it is spawned at.
        Transform spawned = HelpfulFunctions.SpawnInstance(GameObject.Find("bumper"), GameObject.Find("orb").transform);
        // The copy takes the orb's position, (3, 0, 30).
        Assert.Equal(new Vector3(3, 0, 30), spawned.position);
        // A trigger between two objects that are not the ship adds no score.
        Engine.Trigger(GameObject.Find("wall"), GameObject.Find("bumper"));
        Assert.Equal(0, Stat("currentScore"));

        // The IsCloseCall multiplier of 2 doubles every score.
        Run("touch orb", "touch bumper", "touch cube", "touch jump", "touch orb");
        // The base scores add up to 48 + 7200 + 200 = 7448, and doubling gives 14896, which also
        // lands in InternalState's "score".
        Assert.Equal(2 * (48 + 7200 + 200), Stat("currentScore"));
        Assert.Equal(14896, InternalState.Get<int>("score"));
        Assert.True(Played("pickup1", 1));
        Assert.True(Played("closeCall1", 1));
        Assert.True(Played("jump2", 1.4f));
        Assert.Null(GameObject.Find("cubeGfx"));

        Run("wait 4.2");
        // After 4.2 s the record label shows the new highscore.
        Assert.Equal("14896", Text(StatsManager.Instance.H_ID));
        Run("touch bumper", "wait 2");
        // One more bump adds 14400, giving 29296, but the record label keeps its first value
        // because it is only shown once.
        Assert.Equal(29296, Stat("currentScore"));
        Assert.Equal("14896", Text(StatsManager.Instance.H_ID));
    }

    [Fact]
    public void ABumpChainMultipliesByHalfItsLengthAndEndsFourSecondsAfterItsBump()
    {
        Run("load game", "wait 0.1", "touch bumper", "touch bumper", "touch bumper", "touch bumper", "touch bumper");
        // Chains 0 to 4 multiply by none, none, 1, 1 and 2, on top of IsCloseCall's 2.
        Assert.Equal(4 * 14400 + 28800, Stat("currentScore"));
        // After 4.1 s the chain has ended, so the next bump starts it again at 1.
        Run("wait 4.1", "touch bumper");
        Assert.Equal(1, Field<int>(State, "_bumpChain"));
    }

    [Fact]
    public void TheTenthOrbInARowMakesAnOrbHoarder()
    {
        Run("load game", "wait 0.1");
        GameObject orb = GameObject.Find("orb");
        // Far along, the no-bump streak that the cube's score sets is above 10; the row starts after it.
        Ship.transform.position = new Vector3(0, 0, 100);
        Run("touch orb", "touch cube");
        for (int i = 0; i < 10; i++) {
            // A collected orb is deactivated, so it is switched back on before each touch.
            orb.SetActive(true); // back from the pool
            Run("touch orb");
        }
        Assert.True(Field<bool>(State, "_hasGottenOrbHorder"));
    }

    [Fact]
    public void Job14_SlowOrSplitTapsDoNotDashAGroundHitAfterAJumpLandsAHeadOnHitDestroys()
    {
        Run("load game", "wait 0.1");
        int lands = 0;
        GameEventManager.JumpExitHandler land = () => lands++;
        GameEventManager.onJumpExit += land;
        // Touching the jump takes the ship off the ground; the next ground hit lands it and raises
        // onJumpExit exactly once.
        Run("hit ground", "touch jump");
        Assert.False(Field<bool>(Ship, "_onGround"));
        Run("hit ground");
        GameEventManager.onJumpExit -= land;
        Assert.Equal(1, lands);
        Assert.True(Field<bool>(Ship, "_onGround"));

        // A quick double tap dashes (job 12); slow taps and a tap on each side do not.
        Run("tap left", "wait 0.5", "tap left", "tap right");
        Assert.Equal(0, Field<int>(State, "_totalDashes"));

        Vector3 normal = Vector3.zero, velocity = Vector3.zero;
        GameEventManager.VehicleDestroyedHandler destroyed = (v, p, n, vel) => { normal = n; velocity = vel; };
        GameEventManager.onVehicleDestroyed += destroyed;
        Run("hit wall");
        GameEventManager.onVehicleDestroyed -= destroyed;
        Assert.True(Ship.isDead);
        // A head-on wall hit reports a normal of (0, 0, -1) and the ship's velocity of (0, 0,
        // 300).
        Assert.Equal(new Vector3(0, 0, -1), normal);
        Assert.Equal(new Vector3(0, 0, 300), velocity);
    }

    [Fact]
    public void Job15_GameOverStoresTheRunCountsTheScoreUpAndItsButtonsWork()
    {
        StatsManager.Instance.SetStat("highscore", 0);
        // timePlayed is taken as a baseline because it adds up across runs.
        float played = Stat("timePlayed");
        Run("load game", "wait 0.1");
        int deaths = InternalState.Get<int>("deaths");
        Run("touch bumper", "touch orb", "wait 3.5", "hit wall");
        GameInternalState state = State;
        // Time stops at once on destruction, and the game-over state follows within 1.3 s.
        Assert.Equal(0, Time.timeScale);
        Run("wait 1.3");
        Assert.Equal("Gameover", Current());
        Assert.Equal(deaths + 1, InternalState.Get<int>("deaths"));
        // 14400 for the bump plus 96 for the orb gives 14496, which is also the highscore, since
        // that was set to 0 first.
        Assert.Equal(14496, Stat("score"));
        Assert.Equal(14496, Stat("highscore"));
        // Only the lowest three digits of the total are compared, since the stat keeps adding up
        // across runs.
        Assert.Equal(1, Stat("orbsCollected") % 1000);
        Assert.True(Stat("timePlayed") - played > 0.4f);
        // speedTotal equals 300 times the number of speed samples in _statSpeedNum.
        Assert.Equal(300 * Field<int>(state, "_statSpeedNum"), Stat("speedTotal"));
        Assert.Contains("achievement_runs", AchievementManager.Instance.unlocked);
        Assert.Equal("14496", Text("label_total_score"));
        Assert.True(GameObject.Find("labelA").activeSelf);

        // A share while the score counts up gives the whole score.
        Run("click SHARE");
        Assert.Equal("Flying Sandbox | I just scored 14496 points in Flying Sandbox! | https://flyingsandbox.example/score?user=guest",
            Assert.Single(FB.Shares));

        // Counts up over 14496 / 1600 = 9.06 s after a 0.1 s delay; the record blinks for 3 s.
        Run("wait 4");
        int counted = int.Parse(Text("label_score"));
        // Partway through the count the label shows a value between 1 and one less than the score.
        Assert.InRange(counted, 1, 14495);
        Assert.Null(GameObject.Find("labelA"));
        Run("wait 5.2");
        // About 9.2 s after counting began, the label has reached the full score.
        Assert.Equal("14496", Text("label_score"));

        Run("click RESTART");
        // RESTART sets the next internal state to "Game" and QUIT sets it to "Menu".
        Assert.Equal("Game", GlobalGameManager.Instance.internalStateAfterTutorial);
        Run("click QUIT");
        Assert.Equal("Menu", GlobalGameManager.Instance.internalStateAfterTutorial);
    }

    [Fact]
    public void GameOverComesOnceAndABelowHighscoreRunShowsNoRecord()
    {
        StatsManager.Instance.SetStat("highscore", 1000000);
        Run("load game", "wait 0.1");
        int deaths = InternalState.Get<int>("deaths");
        Run("touch orb", "wait 4.5");
        // A run below the highscore leaves the record label empty.
        Assert.Equal("", Text(StatsManager.Instance.H_ID));
        Run("hit wall", "hit wall");
        // Two more wall hits and a raised event still give only one death and one game over.
        GameEventManager.VehicleDestroyed(Ship, Vector3.zero, Vector3.up, Vector3.zero);
        Run("wait 1.3");
        Assert.Equal(deaths + 1, InternalState.Get<int>("deaths"));
        Assert.Equal("Gameover", Current());
        Assert.Null(GameObject.Find("labelA"));
        Assert.Null(GameObject.Find("label_record"));
        Assert.Equal(1000000, Stat("highscore"));
    }

    [Fact]
    public void ABadShareSettingIsLogged()
    {
        Run("load game", "wait 0.1", "hit wall", "wait 1.3");
        // The share logo setting is not an address, so no share is made and an error is logged.
        Singleton<UIBase>.Instance.settings["facebook_gameover_share_logo"] = "no address";
        Run("click SHARE");
        Assert.Empty(FB.Shares);
        Assert.Contains(Engine.Logs, line => line.StartsWith("Error: Not possible to share."));
    }

    [Fact]
    public void Job16_CameraFollowsTheShipWithTheAccessibleFovAndShakesOnDestruction()
    {
        Run("load game", "wait 0.1");
        FollowCam2D cam = Object.FindObjectOfType<FollowCam2D>();
        // The camera starts with a field of view of 65.
        Assert.Equal(65, Camera.main.fieldOfView);
        Ship.transform.position = new Vector3(10, 2, 100);
        Run("wait 0.1");
        // After 0.1 s the camera matches the ship's x, sits 2 units behind it (100 to 98) and
        // stays above a height of 5.
        Assert.Equal(10, cam.transform.position.x, 3);
        Assert.Equal(98, cam.transform.position.z, 3);
        Assert.True(cam.transform.position.y > 5);
        Run("hit wall");
        Assert.NotEqual(Vector3.zero, cam.shakeContainer.transform.localPosition);
        cam.SetFov(50);
        Assert.Equal(50, Camera.main.fieldOfView);
    }

    [Fact]
    public void Job17_FeedbacksQueueAndShowOneAfterAnother()
    {
        Run("load game", "wait 0.1", "touch bumper", "touch orb", "touch cube");
        DeliveryFeedback feedback = Object.FindObjectOfType<DeliveryFeedback>();
        // Three events queue up; the first is shown at once, which leaves 2 in the queue.
        Assert.Equal(2, Field<ArrayList>(feedback, "_queue").Count);
        Run("wait 0.85");
        // After 0.85 s one feedback has finished, and the triangles show only the second child's
        // part.
        Assert.Single(Field<ArrayList>(feedback, "_queue"));
        Assert.True(feedback.triangles.gameObject.activeSelf);
        Assert.True(feedback.triangles.GetChild(1).gameObject.activeSelf);
        Assert.False(feedback.triangles.GetChild(2).gameObject.activeSelf);
        Run("wait 1.2");
        Assert.False(feedback.leftLines.gameObject.activeSelf);
        // 1.2 s later every feedback has been shown and the queue is empty.
        Assert.Empty(Field<ArrayList>(feedback, "_queue"));
    }

    [Fact]
    public void Job18_TracksLoadLoopingAndMutedTheSecondPlaysWithAShip()
    {
        FlyingSandboxPersistentDataManager.Instance.Ship = null;
        Run("load game", "wait 0.1");
        foreach (GameInternalState.Music track in State.music)
            Assert.True(track.source.loop && track.source.isPlaying && track.source.volume == 0);

        FlyingSandboxPersistentDataManager.Instance.Ship = new ShipWheel.ShipEntry();
        try
        {
            Run("load game", "wait 0.1");
            Assert.Equal(0, State.music[0].source.volume);
            // With a ship, the second track plays at volume 1 while the first stays silent.
            Assert.Equal(1, State.music[1].source.volume);
        }
        finally
        {
            // Setting Ship back to null lets later loads start without a ship.
            FlyingSandboxPersistentDataManager.Instance.Ship = null;
        }
    }
}
