using UnityEngine;

// Plays the menu music: a fade out, then the next clip at full volume. MUTE_MUSIC mutes it.
public class MusicPlayer : MonoBehaviour
{
    public static bool GateFastForwardDisable;
    public static AudioClip NextPlayingMusicClip;

    static MusicPlayer _instance;

    float _fadeSpeed;

    public static MusicPlayer Instance {
        get {
            if (_instance == null)
                _instance = new GameObject("MusicPlayer").AddComponent<MusicPlayer>();
            return _instance;
        }
    }

    void Awake() {
        gameObject.AddComponent<AudioSource>().loop = true;
    }

    public static void QuickFadeOut(float time) {
        // Speed is volume per second: a time of 0.5 gives 2, fading full volume out in half a
        // second.
        Instance._fadeSpeed = 1 / time;
    }

    void Update() {
        audio.mute = StatsManager.Instance.GetStat(StatsManager.STATS_ID.MUTE_MUSIC) == 1;

        if (audio.clip == NextPlayingMusicClip)
            return;

        audio.volume -= Time.deltaTime * _fadeSpeed;
        // If no fade was ever requested the speed is 0, so the clip switches at once.
        if (audio.volume > 0 && audio.isPlaying && _fadeSpeed > 0)
            return;

        audio.clip = NextPlayingMusicClip;
        audio.volume = 1;
        if (audio.clip != null)
            audio.Play();
    }
}
