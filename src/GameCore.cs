using UnityEngine;

/// <summary>
/// Core of the game scene: holds the player and starts the run when the scene loads.
/// </summary>
public class GameCore : MonoBehaviour
{
    // Takes the ship's position each frame for the tracking effects.
    public static readonly Material trackingMaterial = new Material(Shader.Find("Tracking"));

    public VehicleEntity player;
    public GameInternalState game;
    public ChunkWorldSpawner worldSpawner;

    private void Start()
    {
        game.SetPlayer(player.transform);
        game.SetWorldSpawner(worldSpawner);
        game.followCam.SetTarget(player.transform);
        game.StartRun();
    }

    // Signed shortest turn from one angle to another, in degrees.
    public static float DiffAngle(float from, float to)
    {
        return Mathf.DeltaAngle(from, to);
    }
}
