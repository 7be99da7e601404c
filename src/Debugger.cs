using UnityEngine;

// The game's own debug log: its lines go to Unity's log.
public static class Debugger
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
