using UnityEngine;

public class CameraProjectionLibrary
{
    public static readonly CameraProjectionLibrary Instance = new CameraProjectionLibrary();

    /// <summary>
    /// Read anew on each access, so it follows whichever camera is currently main.
    /// </summary>
    public Camera MainCamera { get { return Camera.main; } }
}
