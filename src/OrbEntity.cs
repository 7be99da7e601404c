/*
 * Acts as a collectable orb. A Player-tagged collider entering its trigger raises the
 * orb-collected event, and the game state's handler scores the orb and calls Reset on it.
 */
using UnityEngine;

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

    // Despawned, so it is not collected twice.
    public override void Reset()
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player") GameEventManager.CollectOrb(this);
    }

    void LateUpdate()
    {
    }
}
