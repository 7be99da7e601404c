using UnityEngine;

/// <summary>
/// Jump ramp entity with destruction effects and crash sounds.
/// </summary>
public class JumpEntity : Entity
{
    public GameObject holo;
    public Transform destruction;
    public Transform destruction2;
    public AudioClip[] crashSounds;

    public override void Init()
    {
    }

    public override void Reset()
    {
    }

    void OnTriggerEnter(Collider collider)
    {
    }

    void OnCollisionEnter(Collision collision)
    {
    }

    void OnCollision(Transform target)
    {
    }
}
