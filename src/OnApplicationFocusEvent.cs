// Event type for ShipWheel.AddApp: the application gained or lost focus (Unity's OnApplicationFocus).
public class OnApplicationFocusEvent
{
}
