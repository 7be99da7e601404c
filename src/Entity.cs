using UnityEngine;

/// <summary>
/// Base for pooled world objects; skips updates while the game is paused.
/// </summary>
public class Entity : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        //If the entity has been reused change it's settings
        if (_originalRotation.HasValue && _originalRotation != transform.localRotation)
        {
            // A reused entity whose rotation differs from the stored one is reset and
            // reinitialised.
            transform.localPosition = Vector3.zero;
            transform.localRotation = _originalRotation.Value;
            transform.localScale = Vector3.one;

            Init();
        }
        // The first Awake stores the rotation that a reused entity goes back to.
        _originalRotation = transform.localRotation;
    }


    private Quaternion? _originalRotation;

    public virtual void Init()
    {
    }


    // IMPORTANT! Needed for despawning purpose
    public virtual void Reset()
    {
    }

    public void ReportEntity(WorldChunk chunk)
    {
        // Active only within 2000 ahead in Z and 1000 of BACKGROUND_X vertically.
        if (transform.position.z < 2000 && Mathf.Abs(transform.position.y - HelpfulFunctions.BACKGROUND_X) < 1000)
            enabled = true;
        else enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Pause is read from UIBase, which must exist before any entity updates.
        if (!UIBase.Instance._isPaused) InternalUpdate();
    }

    public virtual void InternalUpdate()
    {
    }

    void FixedUpdate()
    {
        if (!UIBase.Instance._isPaused) InternalFixedUpdate();
    }

    public virtual void InternalFixedUpdate()
    {
    }

    public virtual void UpdateOriginalTransforms()
    {
    }
}
