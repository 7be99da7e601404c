/*
 * Shows the end-of-run screen. Init reads the run's score from the store and marks a record when
 * it reaches the highscore stat. It then starts the highscore sound and counts label_score up from
 * 0, stopping the sound when the count ends. Update blinks the record labels in unscaled time
 * while a record is shown, and hides them otherwise. The restart and quit handlers only set which
 * internal state follows, and the share handler posts a link built from settings.
 */
using System;
using Facebook.Unity;
using Stark.Foundation;
using UI;
using UnityEngine;

public class GameoverInternalState : InternalState
{
    public Transform dragTarget;

    //GameObjects
    public GameObject blackFade;

    public Transform statsContainer;

    public Transform statsPostPrefab;

    public Transform score;
    public AudioClip[] highscoreSounds;
    private float _recordBlinkTimer;
    private bool _isScoreRecord;

    public Transform window;
    private bool _blink;
    private IOSDragger _dragger;

    void Update()
    {
        var recordLabel = GUI.Find("record_label").FindChild("labelA");
        var recordLabel2 = GUI.Find("record_label").FindChild("labelB");
        var recordLabelText = GUI.Find("label_record");
	    if (PlatformUtils.IsTTY()) return;
        if (_isScoreRecord)
        {
            // showRecord holds until the 3 seconds set by Init run out. labelA follows it
            // directly, and labelB is set from the callback passed to BoolToggle with a 0.4
            // period.
            bool showRecord = _recordBlinkTimer >= 0;

            if (showRecord)
                _recordBlinkTimer -= Time.unscaledDeltaTime;

            // Real time: the game time stands still after game over.
            _blink = StarkUtils.BoolToggle(true, _blink, 0.4f, () => {recordLabel2.SetActive(showRecord); });
            recordLabel.SetActive(showRecord);
        }
        else
        {
            recordLabel.Hide();
            recordLabel2.Hide();
            recordLabelText.Hide();
        }
    }

    public override void Init()
    {
        //Display the score
	    int runScore = Get<int>("score");
        float currentScore = runScore;
        // A score of 8000 counts up over 5 seconds; any score of 1600 or less takes 1 second.
        float time = Mathf.Max(1, currentScore/1600f);
		Debug.Log("score "+currentScore+" "+time);
        
        if (currentScore >= StatsManager.Instance.GetStat("highscore").value)
        {
            _isScoreRecord = true;
            _recordBlinkTimer = 3;
        }


        // The highscore sound plays while the score counts up onto label_score.
        Set("highscoreSound", HelpfulFunctions.PLAY_SOUND(highscoreSounds[0], 1, 1));
        StarkCoroutine.Init(HelpfulFunctions.COUNTER_TO_NUMBER_EFFECTER(0, (int)currentScore, TweenOptions.Get()
            .EaseInOut().SetDelay(0.1f).ForLifetime(time).OnComplete(() => { Get<AudioSource>("highscoreSound").Stop(); }))
            .ToCoroutine(value => GUI.Find("label_score").SetText((int) value)));

        // _lastValue holds the score from the previous Init (0 on the first), so the total adds
        // the last run to this one.
        GUI.Find("label_total_score").SetText((int) _lastValue+runScore);
        _lastValue = currentScore;


        GUI.Find("label_score2").SetActive(false);
    }

    private float _lastValue;
    private void OnRestart()
    {
        GlobalGameManager.Instance.internalStateAfterTutorial = "Game";
    }

    private void OnQuit()
    {
        GlobalGameManager.Instance.internalStateAfterTutorial = "Menu";
    }

    private void OnFacebookShare()
    {
        try
        {
            // The settings are format strings: the user ID fills the URL's placeholder and the
            // last score fills the description's. Any error, such as a malformed URI, is only
            // logged.
            FB.ShareLink(new Uri(string.Format(Singleton<UIBase>.Instance.GetSetting<string>("facebook_gameover_share_url"), Singleton<FacebookManager>.Instance.UserID)),
                Singleton<UIBase>.Instance.GetSetting<string>("facebook_gameover_share_title"),
                string.Format(Singleton<UIBase>.Instance.GetSetting<string>("facebook_gameover_share_description"), _lastValue),
                new Uri(Singleton<UIBase>.Instance.GetSetting<string>("facebook_gameover_share_logo")));
        }
        catch (Exception e)
        {
            Debug.LogError("Not possible to share. "+e.Message);
        }
    }

    private void OnRemoveAds()
    {
    }
}
