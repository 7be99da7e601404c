/*
 * Drives the menu scene by text commands and checks moves between Menu3D states, main menu music
 * and data renewal, the options toggles and reset, the extras screens, stats and about scrolling,
 * wallpapers, and button layout. Run gathers the output of every command in a StringWriter, so
 * tests can check printed messages as well as scene objects. Load resets persistent data and
 * reloads the menu. Most tests start with it and then wait past the menu's first entry, which
 * takes about a second, before clicking. State ids are read from Menu3D's private _currentState by
 * reflection.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 1 to 9: the menu scene as the example builds it, driven by its commands.
public class MenuTests
{
    static StatsManager Stats { get { return StatsManager.Instance; } }

    static Menu3D Menu { get { return Object.FindObjectOfType<Menu3D>(); } }

    /// <summary>
    /// Returns the output of all the lines, in order, as one string for Contains checks.
    /// </summary>
    static string Run(params string[] lines)
    {
        StringWriter w = new StringWriter();
        foreach (string line in lines)
            Game.Execute(line, w);
        return w.ToString();
    }

    static string Id()
    {
        FieldInfo current = typeof(Menu3D).GetField("_currentState", BindingFlags.Instance | BindingFlags.NonPublic);
        Menu3D.State state = (Menu3D.State)current.GetValue(Menu);
        // Null until the menu has entered its first state, which Job1 checks just after the load.
        return state == null ? null : state.id;
    }

    static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    static bool Enabled(string path)
    {
        // A button's collider being off is how it ignores taps while the menu moves, as Job9
        // shows.
        return Find(path).collider.enabled;
    }

    static string Text(string path)
    {
        return Find(path).GetComponent<SpriteText>().Text;
    }

    static void Load()
    {
        FlyingSandboxPersistentDataManager.Instance.Reset();
        Run("load menu");
    }

    [Fact]
    public void Job1_NavigationEntersZeroAfterASecondAndDropsCallsWhileTweening()
    {
        Load();
        // At 0.9 s no state is entered yet; by 1.1 s the menu can take the options click.
        Run("wait 0.9");
        Assert.Null(Id());
        Run("wait 0.2", "click btnOptions", "wait 0.1");
        Assert.Equal("c", Id());
        Assert.False(Enabled("options/btnSound"));
        // Both requests come while the options tween is running, so both are dropped and the state
        // is still "c" 0.3 s later.
        Menu.GotoState("7", false);
        Menu.GotoExternalState("5");
        Run("wait 0.3");
        Assert.Equal("c", Id());
        // About 0.6 s after the click the move has ended and the options buttons take taps again.
        Run("wait 0.2");
        Assert.True(Enabled("options/btnSound"));

        // Leaving options goes back to "3", and from there an external move to "7" is accepted.
        Menu.LeaveState(false);
        Run("wait 1");
        Assert.Equal("3", Id());
        Menu.GotoExternalState("7");
        Run("wait 1");
        Assert.Equal("7", Id());
        Assert.True(Enabled("extras/btnStats"));

        // A move begun just after an arrival is not cut short by the last move's delayed tween.
        Run("click btnOptions", "wait 0.55", "click options/btnReturn", "wait 0.2", "click btnOptions", "wait 1");
        Assert.True(Enabled("options/btnSound"));
    }

    [Fact]
    public void Job2_MainMenuFadesMusicRenewsDataAndItsButtonsReachTheirScreens()
    {
        Load();
        GamePersistentData data = PersistentDataManager.Instance.Game;
        Run("wait 1.1");
        // After 1.1 s the main menu has queued its music and replaced the game data object with a
        // new one.
        Assert.Same(Object.FindObjectOfType<MainMenu3D>().menuMusic, MusicPlayer.NextPlayingMusicClip);
        Assert.NotSame(data, PersistentDataManager.Instance.Game);
        Run("wait 0.5");
        // After a further 0.5 s the music player has faded over to the queued clip.
        Assert.Same(MusicPlayer.NextPlayingMusicClip, MusicPlayer.Instance.audio.clip);

        Run("click btnOptions", "wait 1");
        Assert.Equal("c", Id());
        Run("click options/btnReturn", "wait 1", "click btnExtras", "wait 1");
        Assert.Equal("7", Id());
        Run("click extras/btnReturn", "wait 1", "click btnPlay", "wait 1");
        Assert.Equal("a", Id());
    }

    [Fact]
    public void Job3_SoundAndMusicFlipTheirStatAndIconAndKeepItOnReload()
    {
        Load();
        Run("wait 1.1", "click btnOptions", "wait 1", "click btnSound");
        // Each click flips the stat between 1 and 0 and sets the icon to match: 1 shows OFF and 0
        // shows ON.
        Assert.Equal(1, Stats.GetStat(StatsManager.STATS_ID.MUTE_SOUND));
        Assert.Equal("OFF", Find("btnSound").GetComponent<WindowButton>().icon.Text);
        Run("click btnSound", "click btnMusic");
        Assert.Equal(0, Stats.GetStat(StatsManager.STATS_ID.MUTE_SOUND));
        Assert.Equal("ON", Find("btnSound").GetComponent<WindowButton>().icon.Text);
        Assert.Equal(1, Stats.GetStat(StatsManager.STATS_ID.MUTE_MUSIC));

        // Load is not called here, so stats are not reset; the muted music survives the reload in
        // the stat, the icon and the player.
        Run("load menu", "wait 1.1");
        Assert.Equal(1, Stats.GetStat(StatsManager.STATS_ID.MUTE_MUSIC));
        Assert.Equal("OFF", Find("btnMusic").GetComponent<WindowButton>().icon.Text);
        Assert.True(MusicPlayer.Instance.audio.mute);
    }

    [Fact]
    public void Job4_ResetAsksNoChangesNothingYesResetsAndGoesToZero()
    {
        Load();
        // Sets values in advance so the test can see whether NO keeps them and YES clears them.
        PersistentDataManager.Instance.Game.CurrencyCount = 50;
        Stats.StatIs(StatsManager.STATS_ID.TOTAL_FLIGHTS, 7);
        Run("wait 1.1", "click btnOptions", "wait 1");
        string shown = Run("click btnReset", "show");
        // The show command lists the popup's title, text and buttons; removing "\r" lets the match
        // work with either line ending.
        Assert.Contains("popup \"RESET GAME\": \"Do you wish to reset your game data?\"\n  button YES\n  button NO", shown.Replace("\r", ""));

        Run("click NO", "wait 1");
        Assert.Equal("c", Id());
        Assert.Equal(50, PersistentDataManager.Instance.Game.CurrencyCount);
        Assert.Equal(7, Stats.GetStat(StatsManager.STATS_ID.TOTAL_FLIGHTS));
        Assert.False(Object.FindObjectOfType<Popup>().IsActive);

        Run("click btnReset", "click YES", "wait 1");
        // YES moves to "0", leaves options unhidden without the "not ready" warning, clears
        // currency and flights, and sets volumes to 4 and vibration to 0.
        Assert.Equal("0", Id());
        Assert.False((bool)typeof(Menu3DState).GetField("_hidden", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find("options").GetComponent<Options3D>()));
        Assert.DoesNotContain("Warning: menu3d not ready", Engine.Logs);
        Assert.Equal(0, PersistentDataManager.Instance.Game.CurrencyCount);
        Assert.Equal(0, Stats.GetStat(StatsManager.STATS_ID.TOTAL_FLIGHTS));
        Assert.Equal(4, Stats.GetStat(StatsManager.STATS_ID.SFX_VOLUME));
        Assert.Equal(4, Stats.GetStat(StatsManager.STATS_ID.MUSIC_VOLUME));
        Assert.Equal(0, Stats.GetStat(StatsManager.STATS_ID.VIBRATION));
    }

    [Fact]
    public void Job5_ExtrasStacksSevenButtonsEachReachingItsScreen()
    {
        Load();
        Run("wait 1.1", "click btnExtras", "wait 1");
        string[] buttons = { "btnHowToPlay", "btnStats", "btnLeaderboards", "btnAchievements", "btnWallpapers", "btnAbout", "btnReturn" };
        string[] ids = { "9", "4", "1", "2", "8", "5", "3" };
        for (int i = 0; i < buttons.Length; ++i) {
            // Buttons stack one unit apart going down from y = -11: btnHowToPlay sits at -11 and
            // btnReturn, the seventh, at -17.
            Assert.Equal(-11 - i, Find("extras/" + buttons[i]).transform.localPosition.y);
            Run("click extras/" + buttons[i], "wait 1");
            Assert.Equal(ids[i], Id());
            // Goes straight back to extras so that the next button can be clicked.
            Menu.GotoState("7", true);
        }
    }

    [Fact]
    public void Job6_StatsRowsAreCurrentOnEveryVisitAndScrollWithinBounds()
    {
        Load();
        Stats.StatIs(StatsManager.STATS_ID.TOTAL_FLIGHTS, 3);
        Stats.StatIs(StatsManager.STATS_ID.TOTAL_TIMER, 75);
        Run("wait 1.1", "click btnExtras", "wait 1", "click btnStats", "wait 1");
        SpriteText[] rows = Find("stats/container").GetComponentsInChildren<SpriteText>();
        Assert.Equal("Total flights\t3", rows[0].Text);
        // Each row is name, tab, value; a TOTAL_TIMER of 75 s is shown as minutes and seconds,
        // 1:15.
        Assert.Equal("Total timer\t1:15", rows[3].Text);
        Assert.Equal("", rows[26].Text); // TOXIC_WASTE_DIST: not a stat of this game

        Transform list = Find("stats/container").transform;
        // The list starts at 7.9; a 32-pixel drag moves it one unit to 8.9, a 640-pixel drag stops
        // at 10.6, and dragging back stops at 7.9.
        Assert.Equal(7.9f, list.localPosition.y, 3);
        Run("drag statsDragger 0 32");
        Assert.Equal(8.9f, list.localPosition.y, 3);
        Run("drag statsDragger 0 640");
        Assert.Equal(10.6f, list.localPosition.y, 3);
        Run("drag statsDragger 0 -640");
        Assert.Equal(7.9f, list.localPosition.y, 3);

        Run("click stats/btnReturn", "wait 1");
        Assert.Equal("7", Id());
        Stats.StatIs(StatsManager.STATS_ID.TOTAL_FLIGHTS, 4);
        Run("click btnStats", "wait 1");
        // The row objects fetched on the first visit now show the new value, and the screen still
        // holds one button, so a revisit refreshes rows without adding any.
        Assert.Equal("Total flights\t4", rows[0].Text);
        Assert.Single(Find("stats").GetComponentsInChildren<WindowButton>());
    }

    [Fact]
    public void Job7_AboutShowsCreditsOpensLinksAndScrollsToTheWindowHeight()
    {
        Load();
        Run("wait 1.1", "click btnExtras", "wait 1", "click btnAbout", "wait 1");
        Assert.Equal("FLYING SANDBOX", Text("about/credit1"));
        Assert.Equal("Thanks for playing!", Text("about/credit5"));
        Run("click btnFacebook", "click btnTwitter");
        // Engine.OpenedUrls records opened links in order, one for each button.
        Assert.Equal(new[] { "https://facebook.com/ExampleStudio", "https://twitter.com/ExampleStudio" }, Engine.OpenedUrls.ToArray());

        Transform about = Find("about").transform;
        Run("drag aboutDragger 0 64");
        // A 64-pixel drag moves the page two units, at 32 pixels to a unit.
        Assert.Equal(2f, about.localPosition.y, 3);
        Run("drag aboutDragger 0 3200");
        Assert.Equal(15.7f, about.localPosition.y, 3); // 5 lines, two lines of 0.6 and the links' row
        Run("click about/btnReturn", "wait 1");
        Assert.Equal("3", Id());
    }

    [Fact]
    public void Job8_WallpapersShowOneSaveOnYesAndShowTheSavedOneOnNo()
    {
        Load();
        Run("wait 1.1", "click btnExtras", "wait 1", "click btnWallpapers", "wait 1");
        Assert.Equal("ORBIT", Text("wallpaper3"));
        Run("click wallpaper3");
        for (int i = 1; i <= 4; ++i)
            Assert.Equal(i == 3, Find("wallpapers").transform.FindChild("WallpaperFlat" + i).gameObject.activeSelf);
        Assert.Equal("Orbit", Find("WallpaperFlat3").renderer.material.GetTexture("_MainTex").name);

        string file = Path.Combine(Application.persistentDataPath, "Orbit.png");
        // Deleting the file first means that Exists can only pass if YES wrote it.
        File.Delete(file);
        Assert.Equal("SAVE", Text("wallpaperPopup/window/title"));
        Assert.NotNull(Find("wallpaperPopup/window/NO"));
        Run("click YES", "wait 0.1");
        Assert.True(File.Exists(file));

        Run("click wallpaper2");
        Assert.NotNull(Find("WallpaperFlat2"));
        // NO after previewing wallpaper2 goes back to the saved wallpaper3 and removes the
        // WallpaperFlat2 preview.
        Run("click NO");
        Assert.NotNull(Find("WallpaperFlat3"));
        Assert.Null(Find("WallpaperFlat2"));

        Run("click wallpapers/btnReturn", "wait 1");
        Assert.Equal("7", Id());
    }

    [Fact]
    public void Job9_ButtonsIgnoreTapsWhileDisabledAndLayOutInPixels()
    {
        Load();
        Run("wait 1.1");
        UIDunderButton play = Find("btnPlay").GetComponent<UIDunderButton>();
        Assert.Equal(480, play.px); // local (0, 2) at 32 px a unit on 960x640
        // 384 is half of 640 plus 2 units × 32 px; likewise px 480 is half of 960 plus 0.
        Assert.Equal(384, play.py);

        Run("click btnOptions", "wait 0.1");
        // Only 0.1 s after the options click the move is still running, so the tap is refused with
        // a message and the stat stays 0.
        Assert.Contains("options/btnSound does not respond to a tap", Run("click options/btnSound"));
        Assert.Equal(0, Stats.GetStat(StatsManager.STATS_ID.MUTE_SOUND));

        Run("wait 1");
        Window3D window = Find("options/window").GetComponent<Window3D>();
        Assert.Equal(16.25f, window.middle.localScale.z, 3); // six rows of 1 from 10, plus 0.25
        // The bottom line sits at minus twice the middle's scale: -2 × 16.25 = -32.5.
        Assert.Equal(-32.5f, window.bottomLine.localPosition.z, 3);
        window.SetSize(window.transform.localScale.x);
        // After SetSize(s) the bottom line is at -2 × s, the same rule checked directly.
        Assert.Equal(-2 * window.transform.localScale.x, window.bottomLine.localPosition.z, 3);
    }

    [Fact]
    public void PurchaseNoCancelsThroughThePopup()
    {
        Load();
        Run("wait 1.1", "click btnPlay", "wait 1", "click btnPlayShip");
        Popup popup = Object.FindObjectOfType<Popup>();
        Assert.Equal("Purchase", popup.title.Text);
        Assert.Equal("phantom", PersistentDataManager.Instance.Game.DesiredShip);
        // No closes the popup, clears its CancelDelegate and clears the desired ship.
        Run("click No");
        Assert.False(popup.IsActive);
        Assert.Null(popup.CancelDelegate);
        Assert.Null(PersistentDataManager.Instance.Game.DesiredShip);
    }
}
