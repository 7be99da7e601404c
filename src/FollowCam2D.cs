/*
 * Places a follow camera behind a target vehicle in each LateUpdate and also steers the target's
 * yaw. Awake registers the instance, captures the start position, shifts every camera's field of
 * view by an accessibility setting and derives a height offset from the screen's shape. SetTarget
 * must be called first: LateUpdate does nothing without a target and reads the target's
 * VehicleEntity. Each frame the camera sends the vehicle's velocity and position to two shared
 * materials, turns the target toward its horizontal velocity, places itself in UpdateCamera and
 * then rotates the target in FilmTarget.
 */
using Stark.Foundation;
using UnityEngine;

public partial class FollowCam2D : MonoBehaviour
{
    private float _distance;
    private float _fov;
    private float _height;
    private float _lastX;
    public GameObject camContainer;

    public Camera[] cameras;
    private float _baseYOffset;
    private float _wantedHeight;
    private float _boostOffset;
    private float _minFov;

    private float _lookForward;

    private float _lookHeight;
    private float _lookRotation;
    private float _maxFov;
    private float _orgLookForward;
    private float _smoothDampVelocity = 0.0f;
    private UnityEngine.Transform _target;
    private VehicleEntity _vehicle;
    private float _widthConst;
    private float _wantedX;
    private float _wantedY;
    private float _wantedZ;
    public UnityEngine.LayerMask nonVehicleLayerMask;
    public UnityEngine.GameObject shakeContainer;
    private static FollowCam2D _instance = null;
    private Vector3 _lastPosition;
    public RaycastHit hit;

    private float xMargin;
    // Use this for initialization
    private void Awake()
    {
        _instance = this;
        _wantedX = transform.position.x;
        _wantedY = transform.position.y;
        _wantedZ = transform.position.z;
        _orgLookForward = _lookForward;
        _widthConst = 1.77f * 2;
        for (int i = 0; i < cameras.Length; i++)
            cameras[i].fieldOfView += Singleton<AccessibilityManager>.Instance.GetValue<float>("camera_fovChange");

        // For a 1920 × 1080 screen, |1920 - 1080 × 3.54| / 1920 × 3.5 gives about 3.47 units of
        // extra height.
        _baseYOffset = (Mathf.Abs(Screen.width - Screen.height * _widthConst)/ Screen.width) * 3.5f;
    }


    private void LateUpdate()
    {
        if (_target != null)
        {
            // Each frame the camera sits 2 units behind and 3 above the target and looks one unit
            // further ahead than the stored look distance.
            _distance = -2;
            _height  = _target.position.y + 3;
            _lookRotation = 1.3f;
            _wantedY = _target.position.y + 3;
            _lookForward = _orgLookForward  + 1;


            HelpfulFunctions.VELOCITY_MATERIAL.SetVector("_Velocity", _vehicle.velocity);
            GameCore.trackingMaterial.SetVector("_Pos", _target.transform.position);

            //go for basic changes
            var input = _target.rigidbody.velocity;
            
            // Only horizontal velocity sets the heading, and a target that is not moving
            // horizontally keeps its rotation.
            input.y = 0;
            if (input != Vector3.zero) {
                //look where we are going
                var currentRot = Quaternion.LookRotation(input);
                //convert the angle to our basis
                var myAngle = currentRot.eulerAngles.y;

                //when going up or down hills mix it up - yes, I know this doesn't normalize the values, saves some time though
                input.y = transform.position.y-_target.position.y;
                //look where we are going
                var newRot = Quaternion.LookRotation(input);

                //convert the angle to our basis
                var newAngle = (newRot.eulerAngles.y);

                // The target's rotation is replaced by a pure yaw, which drops any pitch or roll
                // it had.
                _target.transform.eulerAngles = Vector3.up * Mathf.SmoothDampAngle(myAngle, newAngle, ref _smoothDampVelocity, 0.000002f);
            }


            // If the main camera moved less than 10 units since the last frame (squared distance
            // under 100), the turn rate passed to FilmTarget drops from 1.3 to 0.25.
            if ((Camera.main.transform.position - _lastPosition).sqrMagnitude < 100) _lookRotation = 0.25f;
            _lastPosition = transform.position;

            UpdateCamera();
            FilmTarget(_lookRotation);
        }
    }


    private void FilmTarget(float speed)
    {
        Transform cam = Camera.main.transform;

        //look where we are going
        var currentRot = Quaternion.LookRotation(_target.transform.forward);
        // Compares the target's heading with the direction from this object to a point 5 up and 15
        // ahead of the main camera.
        var newRot = Quaternion.LookRotation(cam.position + new Vector3(0, 5.0f, 15) - transform.position);
        //convert the angle to our basis
        var currentAngle = currentRot.eulerAngles.y;
        var newAngle = newRot.eulerAngles.y;

        var eulerDiff = GameCore.DiffAngle(currentAngle, newAngle);
        // angleDiff is 0 at a difference of MAX_DEGREES or more and 1 when the headings match. The
        // step is speed × deltaTime × (1 - angleDiff): with speed 1.3, 0.02 s and angleDiff 0.5,
        // the target turns 0.013 degrees.
        var angleDiff = Mathf.InverseLerp(Mathf.Abs(HelpfulFunctions.MAX_DEGREES), Mathf.Epsilon, Mathf.Abs(eulerDiff));

        if (angleDiff > 0.05f)
        {
            var step = (speed * Time.deltaTime) * (1.0f - angleDiff);

            UnityEngine.Debug.Log(Time.deltaTime);

            _target.transform.eulerAngles += Vector3.up * step;
        }
    }


    public void SetFov(float pFov)
    {
        for (int i = 0; i < cameras.Length; i++)
            cameras[i].fieldOfView = pFov;
    }


    public void OnDestruction(Vector3 pos)
    {
        LeanTween.cancel(shakeContainer);
        // The shake direction follows the vehicle's Z motion. Mathf.Sign returns 1 for zero, so a
        // stopped vehicle shakes as if it were moving forward.
        Shake(0.3f, Mathf.Sign(_vehicle.velocity.z) * 1);
    }


    public void Boost()
    {
    }


    public void SetBoostOffset(float offset)
    {
        _boostOffset = offset;
    }


    public void Shake(float time, float value)
    {
        Vector3 dir = _target.transform.position - transform.position; // get target direction
        dir.Normalize(); // normalize it
        dir *= 0.8f;
        // The shake container jumps 0.8 × value units along the direction to the target, then
        // springs back to rest with an elastic ease.
        shakeContainer.transform.localPosition = dir * value;
        LeanTween.moveLocal(shakeContainer, Vector3.zero, time).setEase(LeanTweenType.easeOutElastic);
    }


    // Stands _distance behind the target at the wanted height, lifted by the screen's offset and the
    // boost, and looks _lookForward ahead of it.
    private void UpdateCamera()
    {
        _wantedX = _target.position.x;
        _wantedZ = _target.position.z + _distance;
        transform.position = new Vector3(_wantedX, _wantedY + _baseYOffset + _boostOffset, _wantedZ);
        transform.LookAt(_target.position + _target.forward * _lookForward);
    }


    public void SetTarget(Transform t)
    {
        _target = t;
        // The target needs a VehicleEntity, because LateUpdate and OnDestruction read its
        // velocity.
        _vehicle = t.GetComponent<VehicleEntity>();
    }
}
