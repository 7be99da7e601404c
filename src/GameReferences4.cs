using UnityEngine;

/// <summary>
/// Scene-wide flags, on the object named "GameReferences".
/// </summary>
public class GameReferences4 : MonoBehaviour
{
    // Set by CombineChildren once it has merged its children.
    public bool CombineChildren;
}
