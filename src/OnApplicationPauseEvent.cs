// Event type for ShipWheel.AddApp: the application was paused or resumed (Unity's OnApplicationPause).
public class OnApplicationPauseEvent
{
}
