/*
 * Runs the scoring and bookkeeping of a game run as an internal state with a keyed value store
 * (Get, Set, Inc, SetZero). Init loads each music clip as its own silent looping source. SetPlayer
 * and SetWorldSpawner hand over the vehicle and the world, and Update stays idle until the spawner
 * is set. StartRun clears the store except deaths, reads the record and turns scoring on. Handlers
 * attached in OnEnable react to orbs, bumps, dashes, jumps, cube destructions and the crash, and
 * the scoring ones go through AddScore, which applies bonus stages and multipliers before adding
 * to the score. A crash freezes time, writes the run's stats and publishes game over.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Stark.Audio;
using Stark.Foundation;
using Stark.Foundation.MVC;
using UI;
using UnityEngine;

public class GameInternalState : InternalState
{
    /// <summary>
    /// One track as set up in the inspector. Init fills source at runtime, and [NonSerialized]
    /// keeps that field out of serialization.
    /// </summary>
    [Serializable]
    public class Music
    {
        public string id;
        public AudioClip clip;
	    [NonSerialized] public AudioSource source;
    }

    private float _scoreMultiplier;
    private float _diffSizeTimer;
    private float _diffDensityTimer;
    private float _diffEasy;
    private float _fearOfHeightsTime;
    private float _countDownTimer;

    private float _countDownStartDelay;
    private float _countDownDelay;
    private int _countDownNum;
    private bool _hasLightBeenTurnedOn;
    private VehicleEntity _vehicle;
    private float _speed;
    private bool _isInJump;
	
    private float _jumpAirTime;
    // One score: the store's, shown as the "currentScore" stat.
    private float _score { get { return _gameInternal.score; } set { _gameInternal.score = value; StatsManager.Instance.SetStat("currentScore", value, false); } }
    private int _orbs;
    private float _jumpExtraSpeed;
    private int _totalJumps;

    /// <summary>
    /// Holds a base score per entity type. AddScore reads each key's "&lt;key&gt;Multi" value from
    /// the store and multiplies the StageOrb entry itself. The dictionary is static, so those
    /// multiplications carry over between calls, runs and instances.
    /// </summary>
    private static Dictionary<string, int> scoreAdds = new Dictionary<string, int>
    {
        // Entities
        {"StageOrb", 31}
    };

    /// <summary>
    /// AddScore overwrites BumpChain and JumpAir on each call. Every entry above 0 multiplies the
    /// gain. The dictionary is static like scoreAdds.
    /// </summary>
    private static Dictionary<string, int> scoreMultipliers = new Dictionary<string, int>
    {
        //Misc
        {"IsCloseCall", 2},
        {"JumpAir", 31},
        {"BumpChain", 4}
    };

    private float _bumpTimer;
    private float _gameTimer;
    private int _totalBumps;
    private int _totalDashes;
    private int _bumpChain;
    private bool _hasGottenBullet;
    private bool _hasGottenWarp;
    private bool _hasGottenTransWarp;
    private bool _hasGottenFearOfHeights;
    private bool _hasGottenOrbHorder;
    private bool _canGetScore;

    private bool _isGameOver;

    public FollowCam2D followCam;

    private float _statGameTime;
    private int _statSpeedTotal;
    private int _statSpeedNum;
    private int _statSpeedMax;
    private int _statsOrbsCollected;
    private float _orgTimeScale;
    private bool _isStartup;
    private bool _hasShownRecord;
    private float _record;

    // Ray to be used for MouseDown-detection
    public Ray ray;

	
	//GameObjects
	public DeliveryFeedback deliveryFeedback;
	public UnityEngine.Camera interfaceCamera;
	public LayerMask interfaceMask;
    public PackedSprite triangle;
	
    public Transform explosionInstance;
    public Transform triangleDropInstance;

    public ChunkWorldSpawner _worldSpawner;

    public Transform startTrianglesContainer;
    public Transform[] startTriangles;

    private int _triangleHideNum;
    public Material musicMaterial;
    private float _musicBPM;
    private AudioSource _musicSource;
    private bool _init = false;
	
	public Music[] music;
	
	public AudioClip[] pickupSounds;
	
	public AudioClip[] closeCallSounds;
	
	public AudioClip[] dashSounds;
	
	public AudioClip[] bumpSounds;
	
	public AudioClip[] jumpSounds;
	
	public AudioClip[] landSounds;
	
	public AudioClip[] largeCrashSounds;
	
	public AudioClip countdownSignal;
	
	public AudioClip startSignal;

	
	public AudioClip lightOn;


	string _currentMusic;
    string _oldMusic;

    public override void Init()
    {
		for(int i=0;i<music.Length;i++)
		{

			// Each clip gets its own looping source that starts at volume 0.
			var audio = SoundManager.Load(music[i].clip);
			audio.audio.loop = true;
			audio.audio.volume = 0;

			music[i].source = audio.audio;
		}
		// With a ship chosen, the second track becomes current and audible, so music needs at
		// least two entries.
		if(HelpfulFunctions.SHIP != null)
		{
			_currentMusic = _oldMusic = music[1].id;
			music[1].source.volume = 1;
		}
    }


    /// <summary>
    /// Shrinks one start triangle to nothing in 0.1 seconds and counts the hide. Once the count
    /// reaches the number of triangles, the whole container shrinks and rises 30 units after a
    /// 1.3-second delay. Hiding the same index twice counts twice.
    /// </summary>
    private void HideStartTriangle(int index)
    {
        _triangleHideNum++;
        iTween.Init(startTriangles[index].gameObject);
        iTween.ScaleTo(startTriangles[index].gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.1f,
            "easetype", "linear"));
        if (_triangleHideNum >= startTriangles.Length)
        {
            iTween.ScaleTo(startTrianglesContainer.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.3f,
                "delay", 1.3f));
            iTween.MoveBy(startTrianglesContainer.gameObject, iTween.Hash("y", 30, "time", 0.3f,
                "delay", 1.3f));
        }
    }


    public void SetPlayer(Transform player)
    {
        // Errors from reading the component or setting the core's player are only logged, and
        // startup is flagged either way.
        try
        {
            _vehicle = player.GetComponent<VehicleEntity>();
            Singleton<GameCore>.Instance.player = _vehicle;
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to set player="+e.Message);
        }

	    _isStartup = true;
    }

    public void SetWorldSpawner(ChunkWorldSpawner ws)
    {
        _worldSpawner = ws;
        // Update stays idle until this sets _init.
        _init = true;
    }

    // A run starts with an empty store (deaths kept) and no score, and scores from then on.
    public void StartRun()
    {
        // deaths is read before the clear and written back, so it keeps counting across runs while
        // the other stored values restart.
        int deaths = Get<int>("deaths");
        _values.Clear();
        Set("deaths", deaths);
        _score = 0;
        _record = StatsManager.Instance.GetStat(StatsManager.Instance.H_ID).value;
        _canGetScore = true;
    }

    void OnEnable()
    {
        // Handlers are attached while the state is enabled and detached in OnDisable, so a
        // disabled state receives no game events.
        GameEventManager.onOrbCollected += OnOrbCollected;
        GameEventManager.onBump += OnBump;
        GameEventManager.onDash += OnDash;
        GameEventManager.onJumpEntered += OnJumpEntered;
        GameEventManager.onJumpExit += OnJumpExit;
        GameEventManager.onVehicleDestroyed += OnVehicleDestroyed;
	    GameEventManager.onDynamicCubeDestroyed += OnDynamicCubeDestroyed;
    }

    void OnDisable()
    {
        GameEventManager.onOrbCollected -= OnOrbCollected;
        GameEventManager.onBump -= OnBump;
        GameEventManager.onDash -= OnDash;
        GameEventManager.onJumpEntered -= OnJumpEntered;
        GameEventManager.onJumpExit -= OnJumpExit;
        GameEventManager.onVehicleDestroyed -= OnVehicleDestroyed;
        GameEventManager.onDynamicCubeDestroyed -= OnDynamicCubeDestroyed;
    }

    void Update()
    {
        if (!_init) return;

	    // The fear-of-heights timer counts down while the vehicle is below y = -5 and resets to
	    // 120 when it is above. It sits before the scoring gate, so it also runs when scoring is
	    // off.
	    if (!_hasGottenFearOfHeights && _vehicle != null)
	    {
		    if (_vehicle.transform.position.y < -5)
		    {
			    _fearOfHeightsTime -= Time.deltaTime;
		    }
		    else
		    {
			    _fearOfHeightsTime = 120;
		    }
			
        }


    // The code past this point runs only during a scoring run, between StartRun and the game-over
    // callback.
    if (!_canGetScore) return;


    //Vehicle specific stats
    _gameTimer += Time.deltaTime;
    _diffSizeTimer -= Time.deltaTime;

    // The chain ends when the timer that a bump set runs out.
    if (_bumpTimer > 0)
    {
        _bumpTimer -= Time.deltaTime;
        if (_bumpTimer <= 0) _bumpChain = 0;
    }

    // A frame with the Easy flag set adds that frame's time to _diffEasy and clears the flag, so
    // the flag must be set again each frame to keep counting.
    if (Get<bool>("Easy"))
    {
        _diffEasy += Time.deltaTime;

        SetZero("Easy");
    }

    // Speed stats start 3 seconds into a run (5 on mobile) and stop at game over.
    if (_gameTimer<3 || _isGameOver || (_gameTimer <= 5 && HelpfulFunctions.IsMobilePlatform)) return;

    // _speed is the forward velocity divided by 60, and spd multiplies it back and truncates: a
    // velocity of 125.7 gives an spd of 125.
    _speed = _vehicle.velocity.z / 60;
    int spd = (int) (_speed * 60);

    // The store's speed sum and sample count feed AddScore, which divides the count by the sum.
    Set("speedTotal", Get<int>("speedTotal") + spd);
    Set("speedNum", Get<int>("speedNum") + 1);

    if (spd > StatsManager.Instance.GetStat("speedMax").value)
    {
        StatsManager.Instance.SetStat("speedMax", spd, false);
    }

    // One sample per frame.
    _statSpeedTotal += spd;
    _statSpeedNum += 1;

    if (spd > _statSpeedMax)
    {
        _statSpeedMax = spd;
    }

    _statGameTime += Time.deltaTime;
    // The orb count for the end-of-run stats is copied from the store on each scoring frame.
    _statsOrbsCollected = Get<int>("orbCollected");
    SetZero("Bullet", "Warp", "WarpTrans");

	// Each scoring frame, the current score stat is passed through the number helper with 2 and
	// written back as an int.
	var currentScoreMid = float.Parse(StatsManager.Instance.GetStat("currentScore").value.ToString());
	currentScoreMid = HelpfulFunctions.FormatToNumber_Jalrinia(currentScoreMid,2);
	StatsManager.Instance.SetStat("currentScore", (int) (currentScoreMid), false);

	
		// The outer if has no braces, so it covers the whole inner if. The counter tweens start
		// the first time the score passes the record read in StartRun, and _hasShownRecord keeps
		// that to once per instance.
		if(!_hasShownRecord)
	if(currentScoreMid>_record)
	{
		
		_hasShownRecord = true;
			var mainScore = HelpfulFunctions.COUNTER_TO_NUMBER_EFFECTER(_gameInternal.score,(val)=>{
				// The value is split at '.' and the pieces are joined again, which removes the
				// decimal point: 1234.5 becomes "12345".
				var scoreStr = (""+val).Split('.');
				var resp = "";
				for (int i = 0; i < scoreStr.Length; i++)
				{
					resp += scoreStr[i];
				}
				return resp;
			});
			var tween = HelpfulFunctions.COUNTER_TO_NUMBER_EFFECTER(mainScore, StatsManager.Instance.GetStat("currentScore").value.ToString(), StatsManager.Instance.H_ID);
        	tween.SetDelay(1);
			HelpfulFunctions.COUNTER_TO_NUMBER_START(tween);
			
		}
	
    _scoreMultiplier = 0;


    }

    void OnOrbCollected(OrbEntity orb)
    {
	    // The clip is picked by chain length modulo the array size, so an empty array throws.
	    // Pitch rises 0.4 per chained bump, up to 0.8: a chain of 1 gives 1.4, and 2 or more gives
	    // 1.8. Volume varies by ±0.04 around 0.95. The same scheme is used for the dash, jump and
	    // land sounds.
	    SoundManager.Play(pickupSounds[_bumpChain%pickupSounds.Length], "sfx", 0, new SoundProperties() { pitch = 1+Mathf.Min(0.8f, _bumpChain*0.4f),volume = 0.95f+(UnityEngine.Random.value-0.5f)*0.08f});
       _orbs += 1;
       Inc("orbCollected");
       // Reset deactivates the orb, so it cannot trigger again while inactive.
       orb.Reset();
       AddScore(48, false);
		deliveryFeedback.Start((orb.transform.position-Camera.main.transform.position)*-1,_bumpChain+1);
    }
    void OnBump(BumperEntity bump)
    {
	    // A bump restarts the 4-second chain window that Update counts down. The chain is raised
	    // after scoring, so this bump scores with the chain from before it.
	    _bumpTimer = 4;

       // The bullet stage starts on a bump faster than 550 along Z, whenever that stage is not
       // already running.
       if (_vehicle.velocity.z > 550 && !_hasGottenBullet)
       {
           _hasGottenBullet = true;
           _vehicle.TextFX("STARK_TEXT\n" + HelpfulFunctions.GetString("game_bullet"));
       }


	    SoundManager.Play(closeCallSounds[_bumpChain%closeCallSounds.Length], "sfx", 0, new SoundProperties() { pitch = 1+Mathf.Min(0.8f, _bumpChain*0.4f),volume = 0.95f+(UnityEngine.Random.value-0.5f)*0.08f});
        AddScore(7200,false);
		deliveryFeedback.Start((bump.transform.position-Camera.main.transform.position)*-1);
	    _bumpChain++;
    }

    void OnDash()
    {
	    SoundManager.Play(dashSounds[_bumpChain%dashSounds.Length], "sfx", 0, new SoundProperties() { pitch = 1+Mathf.Min(0.8f, _bumpChain*0.4f),volume = 0.95f+(UnityEngine.Random.value-0.5f)*0.08f});
        _totalDashes += 1;
    }

    void OnJumpEntered(JumpEntity jump)
    {	
	    SoundManager.Play(jumpSounds[_bumpChain%jumpSounds.Length], "sfx", 0, new SoundProperties() { pitch = 1+Mathf.Min(0.8f, _bumpChain*0.4f),volume = 0.95f+(UnityEngine.Random.value-0.5f)*0.08f});
        _isInJump = true;
        // Air time restarts with each jump; AddScore adds frame time to it only while _isInJump is
        // set.
        _jumpAirTime = 0;
	    Debug.Log("XA");
	    TimedGoal[11].isActive = true;
    }

    void OnJumpExit()
    {
        _isInJump = false;
        _totalJumps += 1;
	    SoundManager.Play(landSounds[_bumpChain%landSounds.Length], "sfx", 0, new SoundProperties() { pitch = 1+Mathf.Min(0.8f, _bumpChain*0.4f),volume = 0.95f+(UnityEngine.Random.value-0.5f)*0.08f});
    }


    void OnVehicleDestroyed(VehicleEntity vehicle, Vector3 point, Vector3 normal, Vector3 velocity)
    {
        // Only the first crash of a scoring run counts; later crashes, and crashes outside a run,
        // are ignored.
        if (_canGetScore && !_isGameOver)
        {
            _isGameOver = true;
	        // deaths survives StartRun's clear, so it counts every crash.
	        Set("deaths",Get<int>("deaths")+1);
			Time.timeScale = 0;

	        StatsManager.STATS_ID[] ids = StatsManager.Instance.GetStats();

	        for (int i = 0; i < ids.Length;i++)
	        {
		        Debug.Log(ids[i].ToString());
	        }

	        // The per-run figures go to the stats manager, and the final score stat is taken from
	        // the current score at this moment.
	        StatsManager.Instance.ProcessStat("timePlayed", _statGameTime);
	        StatsManager.Instance.SetStat("speedTotal", _statSpeedTotal);
	        StatsManager.Instance.SetStat("speedNum", _statSpeedNum);
	        StatsManager.Instance.ProcessStat("speedMax", _statSpeedMax);
            StatsManager.Instance.ProcessStat("orbsCollected", _statsOrbsCollected);
						StatsManager.Instance.SetStat("score", (int) StatsManager.Instance.GetStat("currentScore").value);

            _orgTimeScale = Time.timeScale;
            // Tweens timeScale down, waits one second, then unlocks achievements and publishes
            // game over; in unscaled time, as the game time stands still.
            DOTween.Sequence().SetUpdate(true).Append(DOTween.To(()=>Time.timeScale, (x)=>Time.timeScale = x, 0, 0.2f)).AppendInterval(1f).AppendCallback(()=>{           
            // Scoring stops in the sequence's callback, after the 0.2-second tween and the
            // 1-second wait.
            _canGetScore = false;

            AchievementManager.Instance.Unlock("achievement_runs",
                () => { Debug.Log("Unlocked runs: " + StatsManager.Instance.GetStat("deaths").value); });
            // The distance achievement gets a converter that divides the stat by 1000.
            AchievementManager.Instance.Unlock("achievement_distance", number => number/1000f, () =>
            {
                Debug.Log("Unlocked distance: " + StatsManager.Instance.GetStat("distanceTraveled").value);
            });
            AchievementManager.Instance.Unlock("achievement_score", () =>
            {
                Debug.Log("Unlocked score: " + StatsManager.Instance.GetStat("currentScore").value);
            });


          // Game over is published last, after the achievement unlocks are requested.
          StarkBus.Publish("gameCore:gameover");
			
        	}).Restart();
        }
    }

	void OnDynamicCubeDestroyed()
	{
		// A destroyed cube adds 200 through AddScore and shows feedback 30 units above.
		AddScore(200, false);
		 deliveryFeedback.Start(Vector3.up*30,1);

	}

    private bool isCrazyCarDone;
    private bool isLevel15;

    void OnSpeedButton()
    {
        // Checks once per instance whether 15 or more ships are unlocked.
        if (!isLevel15)
        {
            Debug.Log("check incr");
            int val = Singleton<ShipWheel>.Instance.GetTotalShipsUnlocked();
            if (val >= 15)
            {
                Debug.Log("incr 15");
                isLevel15 = true;
            }
        }

        var speed = Singleton<ShipWheel>.Instance.GetSelectedShip().speed;
        // A per-speed counter goes up on each press. From the third press for one speed, while
        // unlock 11 cannot yet be unlocked, the code unlocks the achievement and entry 11, shows
        // the medal and rechecks the ships, once per instance.
        int v = StatsManager.Instance.IncrStatValue("find_car_speed_better" + speed);
        if (!isCrazyCarDone)
            if (v >= 3 && !Stark.Foundation.Unlocker.CanUnlock(11))
            {
                AchievementManager.Instance.Unlock(StarkUtils.KeyLocalizer("achievement_find_crazy"));
                Stark.Foundation.Unlocker.EnableUnlock(11, 0);
                isCrazyCarDone = true;
                UIManager.Instance.Pop("medal_dialog", Stark.Foundation.Unlocker.GetLockKeyName(11));
                Singleton<ShipWheel>.Instance.CheckShips();
            }
    }

    void ShowScoreAdd (float score)
    {
		
        // Builds a counter tween for the gain and runs it as a coroutine. It then replaces the
        // entry with LargeScoreLabel1, 2 or 3, since the int Range excludes 4, showing "+score" 60
        // to the left.
        var entry = Singleton<UIManager>.Instance.NewElement("LabelElement");
        
        var tween = HelpfulFunctions.COUNTER_TO_NUMBER_EFFECTER((int)score, StatsManager.Instance.GetStat("currentScore").value.ToString(),
               TweenOptions.Get().EaseInOut().SetDelay(0.1f).OnComplete(() => { UITween.Instance.RemoveActiveTween(entry); }));
           var mainScore = HelpfulFunctions.COUNTER_TO_NUMBER_EFFECTER(_gameInternal.score,(val)=>{
				var scoreStr = (""+val).Split('.');
				var resp = "";
				for (int i = 0; i < scoreStr.Length; i++)
				{
					resp += scoreStr[i];
				}
				return resp;
			});
        
        StarkCoroutine.Init(tween.ToCoroutine());
        UIManager.Instance.Replace(entry, "LargeScoreLabel" + UnityEngine.Random.Range(1, 4),
            "+" + (int) score, entry.uiEntry.style.top, entry.uiEntry.style.left - 60, HelpfulFunctions.RELATIVE.PERCENTAGE);

        UITween.Instance.StartTweenSequence(entry, TweenOptions.Get().EaseInOut().WaitForClick().ForLifetime(0.7f)
            .OnComplete(() => { UITween.Instance.EndTweenSequence(entry); }));
    }
    private void OnApplicationPause(bool pause)
    {
        // Pausing the application pauses the UI, and resuming unpauses it.
        UIManager.Instance.SetPause(pause);
    }
    void OnPause()
    {
        // The pause dialog opens only during a scoring run.
        if (_canGetScore)
        {
            UIManager.Instance.Push("pause_dialog");
        }
    }

    private void AddScore(float score, bool showScoreAdd)
    {
        // The popup appears before any checks, so a zero or negative gain is still shown; only
        // positive gains go further.
        if (showScoreAdd)
        {
            ShowScoreAdd(score);
        }
        if (score <= 0) return;
        // The medal fires while the current score is less than ClosestPowerOfTwo(record) above the
        // record and the score plus a fifth of this gain passes the record. With a record of 1000
        // (power 1024), a current score of 950 and a gain of 300: 950 - 1000 < 1024 and 950 + 60 >
        // 1000, so the medal shows.
        if (StatsManager.Instance.GetStat("currentScore").value - _record < Mathf.ClosestPowerOfTwo((int) _record) &&
            (int)(_score + _scoreMultiplier) + (int) (score * 0.2f) > _record)
        {
            UIManager.Instance.Push("medal_dialog", "First Record");
            AchievementManager.Instance.Unlock("achievement_record_it");
            Unlocker.EnableUnlock("firstRecord");
        }
        // _diffSizeTimer counts down in Update. The first gain after it runs out is cut by the
        // share of Easy time up to 15 seconds, then the timer restarts at 10. Six seconds of Easy
        // time cut the gain by 6/15 = 40%, and 15 or more cut it to zero.
        if (_diffSizeTimer <= 0)
        {
            HelpfulFunctions.COLOR_OUTPUT("Difficulty Reductor Active", Color.green);
            score *= 1.0f - Mathf.Clamp(_diffEasy/15, 0, 1);

            _diffSizeTimer = 10;
        }
	    
	    // Scores for bumpsChain
		if(_bumpChain>0)
		{
			// Two chained bumps add one to the multiplier: a chain of 5 gives (int)2.5 = 2, and a
			// chain of 1 gives 0, which the final loop skips.
			scoreMultipliers["BumpChain"] = (int) (_bumpChain/2f);
		} else scoreMultipliers["BumpChain"] = 0;
	    
        //Catch the Bullet
        if (_hasGottenBullet)
        {
            // Bullet, warp and trans-warp run in sequence. Each adds a fifth of the gain to the
            // stored scoreBonus until it reaches 9, 16 or 25, then hands over to the next stage
            // and shows its text. A stage that ends here lets the next one add to the bonus in the
            // same call.
            if (GetVal<float>("scoreBonus") < 9)
            {
                HelpfulFunctions.DATA scoreBonus = GetVal<float>("scoreBonus");
                scoreBonus += score * 0.2f;
                Set("scoreBonus", scoreBonus);
            }
            else
            {
                _hasGottenBullet = false;
                _hasGottenWarp = true;
                _vehicle.TextFX("STARK_TEXT\n"+HelpfulFunctions.GetString("game_warp1"));
            }
        }

        if (_hasGottenWarp)
        {
            if (GetVal<float>("scoreBonus") < 16)
            {
                HelpfulFunctions.DATA scoreBonus = Get<float>("scoreBonus");
                scoreBonus += score * 0.2f;
                Set("scoreBonus", scoreBonus);
            }
            else
            {
                _hasGottenWarp = false;
                _hasGottenTransWarp = true;
                _vehicle.TextFX("STARK_TEXT\n"+HelpfulFunctions.GetString("game_warp2"));
            }
        }

        if (_hasGottenTransWarp)
        {
            if (GetVal<float>("scoreBonus") < 25)
            {
                HelpfulFunctions.DATA scoreBonus = Get<float>("scoreBonus");
                scoreBonus += score * 0.2f;
                Set("scoreBonus", scoreBonus);
            }
            else
            {
                _hasGottenTransWarp = false;
                _vehicle.TextFX("STARK_TEXT\n"+HelpfulFunctions.GetString("game_warp3"));
            }
        }

        // If the vehicle is dead while a stage is still running, each running stage shows its
        // failure text and all three stages are cleared.
        if ((_hasGottenBullet || _hasGottenWarp || _hasGottenTransWarp) && _vehicle.isDead)
        {
            if (_hasGottenBullet)
            {
                _vehicle.TextFX("STARK_TEXT\n"+HelpfulFunctions.GetString("game_warp1_failed"));
            }

            if (_hasGottenWarp)
            {
                _vehicle.TextFX("STARK_TEXT\n" + HelpfulFunctions.GetString("game_warp2_failed"));
            }

            if (_hasGottenTransWarp)
            {
                _vehicle.TextFX("STARK_TEXT\n" + HelpfulFunctions.GetString("game_warp3_failed"));
            }

            _hasGottenBullet = false;
            _hasGottenWarp = false;
            _hasGottenTransWarp = false;
        }

        // Scores for jumpAir

        if (_isInJump)
            _jumpAirTime += Time.deltaTime;
        // Air time grows by one frame's time per AddScore call during a jump, and the multiplier
        // is 60 per second of it: 0.05 s gives 3. After landing, the multiplier keeps its last
        // value until the next jump resets the time.
        scoreMultipliers["JumpAir"] = (int) (_jumpAirTime*60);

        // Score for OrbsInRow
        if (GetVal<int>("WithoutBumpsTotalMax") <= _totalBumps)
        {
            if (GetVal<int>("BumpDecreaseAmount") < _totalBumps)
            {
                var bumpDif = _totalBumps - Get<int>("BumpDecreaseAmount");
                _orbs += bumpDif;
                SetZero("WithoutBumpsTotalCurrent");
                float[] times;
                var allTexts = HelpfulFunctions.AllFullWord(_localization.fields["game_bumps_close"], out times);

                if (GetVal<float>("BumpDecreaseOrbsChance") >= HelpfulFunctions.Rnd.NextDouble() && allTexts.Length > 0)
                {
                    _vehicle.TextFX("STARK_TEXT\n"+allTexts[HelpfulFunctions.Rnd.Next(0, allTexts.Length)], times[0]);
                }
                else
                {
                    _vehicle.TextFX("STARK_TEXT\n"+HelpfulFunctions.GetString("game_bumps_close_minus"));
                    Set("OrbsInRow", 0);
                    _hasGottenOrbHorder = false;
                }

                if (Get<int>("WithoutBumpsTotalMax") - bumpDif < 10)
                    Set("WithoutBumpsTotalMax", Get<int>("WithoutBumpsTotalMax") - bumpDif);
                else
                    Set("WithoutBumpsTotalMax", 10);

                Inc("BumpDecreaseAmount");
            }
            else
            {
				float[] times;
				var allTexts = HelpfulFunctions.AllFullWord(_localization.fields["game_bumps_close"], out times);

				if (GetVal<float>("BumpDecreaseOrbsChance") >= HelpfulFunctions.Rnd.NextDouble() && allTexts.Length > 0)
				{
					_vehicle.TextFX("STARK_TEXT\n"+allTexts[HelpfulFunctions.Rnd.Next(0, allTexts.Length)], times[0]);
				}
				else
				{
					_vehicle.TextFX("STARK_TEXT\n"+HelpfulFunctions.GetString("game_bumps_close_minus"));
					Set("OrbsInRow", 0);
					_hasGottenOrbHorder = false;
                }
            }

			if(Get<int>("WithoutBumpsTotalMax") == 10 || Get<int>("WithoutBumpsTotalMax") + Get<int>("WithoutBumpsTotalCurrent") > 10)
			{
				StatsManager.Instance.SetStat("factoredBumpsAvoided", StatsManager.Instance.GetStat("factoredBumpsAvoided").value+1);
			}

            _vehicle.TextFX("STARK_TEXT\n" + HelpfulFunctions.GetString("game_bumps_close") + " +" +
                            (_totalBumps - Get<int>("BumpDecreaseAmount")) * 10);
        }


        // With no bump window running, a max under 11 and no orbs, the streak grows. A current
        // streak above zero raises the max by one, or to the current value when that is at least
        // max + 1, and a zero streak starts at one. Otherwise the current value follows the
        // vehicle's Z position when the vehicle is further along.
        if (_bumpTimer <= 0 && Get<int>("WithoutBumpsTotalMax") < 11 && _orbs <= 0)
        {
            if (Get<int>("WithoutBumpsTotalCurrent") > 0)
            {
                if (Get<int>("WithoutBumpsTotalMax") + 1 > Get<int>("WithoutBumpsTotalCurrent"))
                    Set("WithoutBumpsTotalMax", Get<int>("WithoutBumpsTotalMax") + 1);
                else
                    Set("WithoutBumpsTotalMax", Get<int>("WithoutBumpsTotalCurrent"));
            }
            else
                Inc("WithoutBumpsTotalCurrent");
        }
        else if (_vehicle.transform.position.z > Get<int>("WithoutBumpsTotalCurrent"))
            Set("WithoutBumpsTotalCurrent", (int) _vehicle.transform.position.z);


        // Orbs feed the row unless both the IsOrbHorder flag and the hoarder stage are on. A row
        // of 9 starts the hoarder stage and multiplies the StageOrb base by 10, and a row of 4 to
        // 8 multiplies it by 4. The row then grows by the orbs gained but stays at 9 once it gets
        // there.
        if (_orbs > 0)
        {
            if (!(Get<bool>("IsOrbHorder") && _hasGottenOrbHorder))
            {
                if (Get<int>("OrbsInRow") >= 9)
                {
                    _vehicle.TextFX("STARK_TEXT\n"+HelpfulFunctions.GetString("game_stage_orb10"));
                    _hasGottenOrbHorder = true;
                    scoreAdds["StageOrb"] *= 10;
                    Set("BumpsTotalCurrent", -999);
                }
                else if (Get<int>("OrbsInRow") >= 4 && Get<int>("OrbsInRow") < 9)
                {
                    _vehicle.TextFX("STARK_TEXT\n"+HelpfulFunctions.GetString("game_stage_orb4"));
                    scoreAdds["StageOrb"] *= 4;
                }


                SetValOperation("OrbsInRow", (val) =>
                {
                    if (val != 9)
                        return val += _orbs;

                    return val;
                });
            }
        }

        // Outside a jump with IsJumpEater set, the jump speed bonus falls by 0.15 per second of
        // call time until it drops below -0.3.
        if (!_isInJump && GetVal<bool>("IsJumpEater"))
        {
            if (_jumpExtraSpeed > -0.3f)
                _jumpExtraSpeed -= Time.deltaTime * 0.15f;
        }

        // The hoarder stage ends, with its text, when the max is 10 or less or no orbs came in
        // this call.
        if ((GetVal<int>("WithoutBumpsTotalMax") <= 10 || _orbs <= 0) && _hasGottenOrbHorder)
        {
            _vehicle.TextFX("STARK_TEXT\n" + HelpfulFunctions.GetString("game_stage_orb_minus"));
            _hasGottenOrbHorder = false;
        }
        _orbs = 0;

        // sp is the sample count over the speed sum, the inverse of the average speed. spp adds
        // 0.3 per unit of _speed above 1 plus the jump bonus, clamped to 0..2. An average of 50
        // with _speed 2 gives sp 0.02, then 0.004 - 1 + 0.3 = -0.696, clamped to 0.
        float sp = Get<int>("speedNum")/(float) Get<int>("speedTotal");
        float spp = sp*sp*10 - 1.0f + (_speed-1.0f)*0.3f;

        spp += _jumpExtraSpeed;
        if (spp < 0) spp = 0;
        else if (spp > 2) spp = 2;

        scoreAdds["StageOrb"] *= 12+(int) (_orbs * spp);

	    // Applies every positive stored multiplier for each key, and every positive multiplier
	    // computed above.
	    foreach (var key in scoreAdds.Keys)
		    if (Get<float>(key + "Multi") > 0.0f)
			   score *= Get<float>(key + "Multi");
	    // A chain of 5, 0.05 s of air and IsCloseCall 2 give multipliers of 2, 3 and 2, which turn
	    // a gain of 48 into 576.
	    foreach (var key in scoreMultipliers.Keys)
		    if (scoreMultipliers[key] > 0)
			   score *= scoreMultipliers[key];

	    // A gain cut to zero by the Easy share stops here and leaves the score unchanged.
	    if (score <= 0) return;
        _score += score;
    }

    private void PlayMusicIn(string pID, float time)
    {
    }
}
