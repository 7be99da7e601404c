using UnityEngine;

public static class Globals
{
    // Set when the splash hands over to the menu with a flight to start.
    public static int LoadFlag;

    public static bool LeaderboardsFix;

    public const float HackPixelsPerUnit = 32;

    public static int Width { get { return Screen.width; } }
    public static int Height { get { return Screen.height; } }

    public static void RealSleep(int milliseconds)
    {
        System.Threading.Thread.Sleep(milliseconds);
    }
}
