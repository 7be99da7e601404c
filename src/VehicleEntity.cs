using UnityEngine;

public partial class VehicleEntity : ControllableEntity
{
    /// <summary>
    /// Game state set through SetGameState.
    /// </summary>
    private GameInternalState _gameState;
    public Material lightMaterial;
    public Texture2D leagueLogo;
    public Transform destroyedInstance;
    public Transform sparksInstance;
    public Transform sparksBurstInstance;
    public Transform groundRotator;
    public Transform rotatorY;
    public Transform model;
    /// <summary>
    /// Containers where afterburner prefabs are created.
    /// </summary>
    public Transform[] afterburners;
    public Transform afterburnerInstance;
    private AfterburnerController _afterburnerController;
    /// <summary>
    /// Vehicle tuning values kept as whole numbers.
    /// </summary>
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
    /// <summary>
    /// Ground contact tracking for jumps, landing and shadow.
    /// </summary>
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
    /// <summary>
    /// Dash meter and dash timing state.
    /// </summary>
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
    /// <summary>
    /// Input shaping values for steering.
    /// </summary>
    private float _deadZone;
    private float _sensitivity;
    private float _curveHorizontal;
    /// <summary>
    /// Angles and easing for steering and model roll.
    /// </summary>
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
    /// <summary>
    /// Crash and turn sounds plus spark effects.
    /// </summary>
    public AudioClip[] smallCrashSounds;
    public AudioClip turnSound;
    private AudioSource _turnSoundSource;
    private float _soundTimer;
    private Sparks _sparks;
    private float _sparkTimer;
    /// <summary>
    /// Pitch applied while airborne.
    /// </summary>
    private float _jumpPitchAcceleration;
    private Quaternion _jumpPitchQuaternion;
    private bool _hasShadow;

    private void Awake()
    {
    }

    public void AddShadow()
    {
    }

    private void Update()
    {
    }

    public void TweenDashFill(float fill, float time)
    {
    }

    private void LateUpdate()
    {
    }

    private void StartDash(int dir)
    {
    }

    private void EnterGround()
    {
    }

    private void LeaveGround()
    {
    }

    private void SparksBurst(bool isLocal)
    {
    }

    private void UpdateEngineSounds()
    {
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
    }

    private void VehicleDestruction(Vector3 pos, Vector3 normal)
    {
    }

    public void SetMaxVelocity(float speed)
    {
    }

    public void OnPickup()
    {
    }

    public void OnJump()
    {
    }

    public void OnLand()
    {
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
