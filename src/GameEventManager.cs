using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Static event hub; handlers stay registered until removed, and raising with none attached does nothing.
/// </summary>
public class GameEventManager : MonoBehaviour
{
    public delegate void BeatHandler();


    public delegate void BumpHandler(BumperEntity bump);


    public delegate void DashHandler();


    public delegate void DynamicCubeDestroyedHandler();


    public delegate void JumpEnteredHandler(JumpEntity jump);


    public delegate void JumpExitHandler();


    public delegate void OrbCollectedHandler(OrbEntity orb);

    private static OrbCollectedHandler orbCollectedFixedUpdate;
    private static BumpHandler bumpFixedUpdate;
    private static DashHandler dashFixedUpdate;
    private static JumpEnteredHandler jumpEnteredFixedUpdate;
    private static JumpExitHandler jumpExitFixedUpdate;
    private static DynamicCubeDestroyedHandler dCubeDestroyedFixedUpdate;
    private static BeatHandler beatFixedUpdate;


    public static event OrbCollectedHandler onOrbCollected
    {
        // Synchronized accessors lock while adding or removing handlers.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            orbCollectedFixedUpdate += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            orbCollectedFixedUpdate -= value;
        }
    }


    public static event BumpHandler onBump
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            bumpFixedUpdate += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            bumpFixedUpdate -= value;
        }
    }


    public static event DashHandler onDash
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            dashFixedUpdate += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            dashFixedUpdate -= value;
        }
    }


    public static event JumpEnteredHandler onJumpEntered
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            jumpEnteredFixedUpdate += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            jumpEnteredFixedUpdate -= value;
        }
    }


    public static event JumpExitHandler onJumpExit
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            jumpExitFixedUpdate += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            jumpExitFixedUpdate -= value;
        }
    }


    public delegate void VehicleDestroyedHandler(VehicleEntity vehicle, Vector3 point, Vector3 normal, Vector3 velocity);


    /// <summary>
    /// A plain event, unlike the others with custom accessors.
    /// </summary>
    public static event VehicleDestroyedHandler onVehicleDestroyed;


    public static event DynamicCubeDestroyedHandler onDynamicCubeDestroyed
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            dCubeDestroyedFixedUpdate += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            dCubeDestroyedFixedUpdate -= value;
        }
    }


    public static event BeatHandler onBeat
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            beatFixedUpdate += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            beatFixedUpdate -= value;
        }
    }

    public static void CollectOrb(OrbEntity orb)
    {
        // With no handler attached the delegate is null, and nothing is called.
        orbCollectedFixedUpdate?.Invoke(orb);
    }

    public static void Bump(BumperEntity bump)
    {
        bumpFixedUpdate?.Invoke(bump);
    }

    public static void Dash()
    {
        dashFixedUpdate?.Invoke();
    }

    public static void EnterJump(JumpEntity jump)
    {
        jumpEnteredFixedUpdate?.Invoke(jump);
    }

    public static void ExitJump()
    {
        jumpExitFixedUpdate?.Invoke();
    }

    public static void VehicleDestroyed(VehicleEntity vehicle, Vector3 point, Vector3 normal, Vector3 velocity)
    {
        onVehicleDestroyed?.Invoke(vehicle, point, normal, velocity);
    }

    public static void DynamicCubeDestroyed()
    {
        dCubeDestroyedFixedUpdate?.Invoke();
    }

    public static void Beat()
    {
        beatFixedUpdate?.Invoke();
    }
}
