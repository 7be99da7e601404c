using UnityEngine;

/// <summary>
/// Orb pickup that can follow a target.
/// </summary>
public class OrbEntity : Entity
{
    public Transform gfx;
    private Transform _target;
    private bool _canPickup;

    public override void Init()
    {
    }

    public void Setup()
    {
    }

    public override void Reset()
    {
    }

    void OnTriggerEnter(Collider collider)
    {
    }

    void LateUpdate()
    {
    }
}
