/*
 * Acts as the player's ship. Update counts down the text timer and two tap windows, and turns a
 * second tap on the same half of the screen within TAP_TIME into a dash, which raises the dash
 * event. CharacterController hits either destroy the ship, when it meets a surface more steeply
 * than crashAngle, or land it when it is airborne over an upward-facing surface. OnJump takes it
 * off the ground, and landing raises the jump-exit event. Destruction sets isDead, shakes the
 * camera and raises the vehicle-destroyed event.
 */
using Stark.Foundation;
using UnityEngine;

public partial class VehicleEntity : ControllableEntity
{
    private GameInternalState _gameState;
    public Material lightMaterial;
    public Texture2D leagueLogo;
    public Transform destroyedInstance;
    public Transform sparksInstance;
    public Transform sparksBurstInstance;
    public Transform groundRotator;
    public Transform rotatorY;
    public Transform model;
    public Transform[] afterburners;
    public Transform afterburnerInstance;
    private AfterburnerController _afterburnerController;
    public int maxSpeed;
    public int startSpeed;
    public int handling;
    public int dashability;
    public int crashAngle;
    private bool _canGetInput;
    public Transform shadowPrefab;
    private Transform _shadow;
    private Transform _shadowPlane;
    public RaycastHit hit;
    public LayerMask groundLayerMask;
    private bool _onGround;
    private float _distanceToGround;
    private float _maxVelocity;
    private float _currentVelocity;
    private float _horizontal;
    private float _oldHorizontal;
    private float _horizontalEase;
    private float _sideSpeed;
    private Quaternion _slopeQuaternion;
    private Quaternion _rotationDelta;
    private DashMeter _dashMeter;
    private bool _canDash;
    private float _dashTimer;
    private float _tapTimeLeft;
    private float _tapTimeRight;
    private float _touchTime;
    private bool _didTouch;
    private float _dashValue;
    private float _dashDelay;
    private float _dashRecoveryTimer;
    private float _deadZone;
    private float _sensitivity;
    private float _curveHorizontal;
    private float _steeringAngle;
    private float _modelAngle;
    private float _rollCurve;
    private float _rubberVelocityZ;
    private float maxAngle;
    private float _orgMaxAngle;
    private float steeringEase;
    private float modelEase;
    private Transform _steeringTransform;
    private float _turnRoll;
    private float _turnRotation;
    private bool _isPaused;
    private CharacterController _controller;
    public AudioClip[] smallCrashSounds;
    public AudioClip turnSound;
    private AudioSource _turnSoundSource;
    private float _soundTimer;
    private Sparks _sparks;
    private float _sparkTimer;
    private float _jumpPitchAcceleration;
    private Quaternion _jumpPitchQuaternion;
    private bool _hasShadow;
    /// <summary>
    /// Set by the driving; read by the camera and the scoring.
    /// </summary>
    public Vector3 velocity;
    public bool isDead;
    /// <summary>
    /// The text over the ship and the seconds it still shows.
    /// </summary>
    public string fxText;
    public float fxTime;
    // Seconds within which a second tap on the same side dashes.
    private const float TAP_TIME = 0.3f;

    // The ship starts on the ground.
    private void Awake()
    {
        _onGround = true;
    }

    public void AddShadow()
    {
    }

    private void Update()
    {
        // A dead ship stops all its countdowns and ignores taps.
        if (isDead) return;
        fxTime -= Time.deltaTime;
        _tapTimeLeft -= Time.deltaTime;
        _tapTimeRight -= Time.deltaTime;
        // Only a press that starts this frame counts; holding the button does nothing.
        if (!Input.GetMouseButtonDown(0)) return;
        // Screen.width / 2 is integer division, and a tap exactly at the middle counts as right.
        if (Input.mousePosition.x < Screen.width / 2)
        {
            if (_tapTimeLeft > 0) StartDash(-1);
            // A tap inside the window dashes and closes the window, so a third quick tap opens a
            // new window instead of dashing again: taps at 0, 0.2 and 0.4 s give one dash.
            _tapTimeLeft = _tapTimeLeft > 0 ? 0 : TAP_TIME;
        }
        else
        {
            if (_tapTimeRight > 0) StartDash(1);
            _tapTimeRight = _tapTimeRight > 0 ? 0 : TAP_TIME;
        }
    }

    public void TextFX(string text)
    {
        // Without a time, a text shows for 1.5 seconds.
        TextFX(text, 1.5f);
    }

    // The first line names the text's style.
    public void TextFX(string text, float time)
    {
        // Drops everything up to and including the first newline. Text without a newline is kept
        // whole, because IndexOf returns -1 and Substring(0) returns all of it.
        fxText = text.Substring(text.IndexOf('\n') + 1);
        fxTime = time;
    }

    public void TweenDashFill(float fill, float time)
    {
    }

    private void LateUpdate()
    {
    }

    private void StartDash(int dir)
    {
        GameEventManager.Dash();
    }

    private void EnterGround()
    {
        _onGround = true;
        OnLand();
    }

    private void LeaveGround()
    {
        _onGround = false;
    }

    private void SparksBurst(bool isLocal)
    {
    }

    private void UpdateEngineSounds()
    {
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (isDead) return;
        // How steeply the ship meets the surface: 0 grazing it, 90 head-on.
        float angle = 90 - Vector3.Angle(hit.moveDirection, -hit.normal);
        if (angle > crashAngle) VehicleDestruction(hit.point, hit.normal);
        else if (!_onGround && hit.normal.y > 0.5f) EnterGround();
    }

    private void VehicleDestruction(Vector3 pos, Vector3 normal)
    {
        // isDead is set first, so later hits and Update are ignored while the camera and the event
        // handlers react.
        isDead = true;
        Singleton<FollowCam2D>.Instance.OnDestruction(pos);
        GameEventManager.VehicleDestroyed(this, pos, normal, velocity);
    }

    public void SetMaxVelocity(float speed)
    {
    }

    public void OnPickup()
    {
    }

    // Sent by a jump the ship enters.
    public void OnJump()
    {
        // Leaving the ground lets the next upward-facing hit count as a landing.
        LeaveGround();
    }

    public void OnLand()
    {
        // EnterGround raises this on every landing, which pairs with the jump-entered event that
        // the ramp raises.
        GameEventManager.ExitJump();
    }

    public void OnSetup()
    {
    }

    public void OnStart()
    {
    }

    public void SetShadowValue(float sv)
    {
    }

    public void SetGameState(GameInternalState state)
    {
    }

    public void SetPaused(bool pPaused)
    {
    }

    public void SetBumpDir(float dir)
    {
    }

    public void SetSpeed(float speed)
    {
    }

    public void SetCanGetInput(bool onoff)
    {
    }
}
