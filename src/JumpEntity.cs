/*
 * Serves as a jump ramp: its trigger starts a jump for the player, and any physical collision
 * spawns the destruction prefab at it and plays a random crash sound.
 */
using UnityEngine;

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

    // The ship is told it jumps, then the jump is raised.
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            collider.SendMessage("OnJump");
            GameEventManager.EnterJump(this);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        OnCollision(collision.transform);
    }

    void OnCollision(Transform target)
    {
        HelpfulFunctions.SpawnInstance(gameObject, destruction);
        HelpfulFunctions.PLAY_SOUND(crashSounds[Random.Range(0, crashSounds.Length)], 0.9f, 1);
    }
}
