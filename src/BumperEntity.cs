using UnityEngine;

/// <summary>
/// Fires the bump event when the player tag enters the trigger.
/// </summary>
public class BumperEntity : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // Raising the event with no subscribers does nothing, since the dispatcher checks the
        // delegate.
        if (other.gameObject.tag == "Player") GameEventManager.Bump(this);
    }
}
