using UnityEngine;
using System.Linq;
using ShipEntry = ShipWheel.ShipEntry;

public class MainMenu3D : Menu3DState {
    public AudioClip menuMusic;

    protected override void Init() {
        MusicPlayer.GateFastForwardDisable = true;
    }

    void Update() {
        Globals.LeaderboardsFix = false;
    }

    public override void Disabled() {
    }

    public override void Enabled() {
        MusicPlayer.GateFastForwardDisable = true;
		if (Application.platform != RuntimePlatform.WebGLPlayer) {
			MusicPlayer.QuickFadeOut(0.25f);
		}
        MusicPlayer.NextPlayingMusicClip = menuMusic;

        PersistentDataManager.Instance.Game = new GamePersistentData(PersistentDataManager.Instance.Game);
    }

    void OnPlay() {
        ((FlyingSandboxPersistentDataManager)PersistentDataManager.Instance).Inflated = false;
#if UNITY_ANDROID
        ShopManager.DoInit();
#endif
        if (StatsManager.Instance.GetUnlocked(ShipEntry.list.Last()))
			_manager.GotoState("a", false);
		else
			_manager.GotoState("a", false);
    }

    void OnOptions() {
        _manager.GotoState("c", false);
    }

    void OnExtras() {
        _manager.GotoState("7", false);
    }

    void OnFacebook() {
    }

    void OnTwitter() {
    }

    void OnFAAD() {
        string url = "http://www.amazon.com/gp/mas/dl/android?p=com.example.flyingsandbox";

        Application.OpenURL(url);
    }
}
