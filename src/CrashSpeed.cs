/*
 * Sets a crash particle emitter's forward speed from a speed value; a speed of 1 gives 6.2.
 */
using UnityEngine;

public class CrashSpeed : MonoBehaviour
{

    public ParticleEmitter emitter;
    public void SetSpeed(float speed)
    {
        emitter.localVelocity = new Vector3(0, 0, 0.2f + speed * 6f);
    }
}
