/*
 * Static publish-subscribe hub for gameplay events. Objects add handlers to the static events, and
 * the static raise methods call the handlers attached at that moment. Each event except
 * onVehicleDestroyed keeps its handlers in a private static delegate behind synchronized add and
 * remove accessors; onVehicleDestroyed is a plain field-like event. Because the delegates are
 * static, handlers outlive the objects that raise the events, so the subscribers shown pair += in
 * OnEnable with -= in OnDisable.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Static event hub; handlers stay registered until removed, and raising with none attached does nothing.
/// </summary>
public class GameEventManager : MonoBehaviour
{
    /// <summary>
    /// Each event has its own delegate type, and where there is an argument it carries the entity
    /// that raised the event.
    /// </summary>
    public delegate void BeatHandler();


    public delegate void BumpHandler(BumperEntity bump);


    public delegate void DashHandler();


    public delegate void DynamicCubeDestroyedHandler();


    public delegate void JumpEnteredHandler(JumpEntity jump);


    public delegate void JumpExitHandler();


    public delegate void OrbCollectedHandler(OrbEntity orb);

    private static OrbCollectedHandler orbCollectedHandlers;
    private static BumpHandler bumpHandlers;
    private static DashHandler dashHandlers;
    private static JumpEnteredHandler jumpEnteredHandlers;
    private static JumpExitHandler jumpExitHandlers;
    private static DynamicCubeDestroyedHandler dCubeDestroyedHandlers;
    private static BeatHandler beatHandlers;


    public static event OrbCollectedHandler onOrbCollected
    {
        // Synchronized on a static accessor locks on the type, so concurrent adds and removes
        // cannot overwrite each other's changes. Raising the event takes no lock.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            orbCollectedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            orbCollectedHandlers -= value;
        }
    }


    public static event BumpHandler onBump
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            bumpHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            bumpHandlers -= value;
        }
    }


    public static event DashHandler onDash
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            dashHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            dashHandlers -= value;
        }
    }


    public static event JumpEnteredHandler onJumpEntered
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            jumpEnteredHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            jumpEnteredHandlers -= value;
        }
    }


    public static event JumpExitHandler onJumpExit
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            jumpExitHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            jumpExitHandlers -= value;
        }
    }


    public delegate void VehicleDestroyedHandler(VehicleEntity vehicle, Vector3 point, Vector3 normal, Vector3 velocity);


    /// <summary>
    /// Unlike the others, this event has no custom accessors, so handlers are stored in the event
    /// itself and invoked through it.
    /// </summary>
    public static event VehicleDestroyedHandler onVehicleDestroyed;


    public static event DynamicCubeDestroyedHandler onDynamicCubeDestroyed
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            dCubeDestroyedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            dCubeDestroyedHandlers -= value;
        }
    }


    public static event BeatHandler onBeat
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            beatHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            beatHandlers -= value;
        }
    }

    public static void CollectOrb(OrbEntity orb)
    {
        // With no handler attached the delegate is null, and nothing is called.
        orbCollectedHandlers?.Invoke(orb);
    }

    /// <summary>
    /// Raising runs the handlers synchronously on the caller's thread, in the order they were
    /// added.
    /// </summary>
    public static void Bump(BumperEntity bump)
    {
        bumpHandlers?.Invoke(bump);
    }

    public static void Dash()
    {
        dashHandlers?.Invoke();
    }

    public static void EnterJump(JumpEntity jump)
    {
        jumpEnteredHandlers?.Invoke(jump);
    }

    public static void ExitJump()
    {
        jumpExitHandlers?.Invoke();
    }

    public static void VehicleDestroyed(VehicleEntity vehicle, Vector3 point, Vector3 normal, Vector3 velocity)
    {
        // The vehicle raises this on a crash, passing the contact point, the surface normal and
        // its velocity at that moment.
        onVehicleDestroyed?.Invoke(vehicle, point, normal, velocity);
    }

    public static void DynamicCubeDestroyed()
    {
        dCubeDestroyedHandlers?.Invoke();
    }

    public static void Beat()
    {
        beatHandlers?.Invoke();
    }
}
