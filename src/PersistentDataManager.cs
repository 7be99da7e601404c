// The saved data. It lives in memory and survives scene loads within a process.
public class PersistentDataManager
{
    public enum StateEnum { SPLASH, MAIN_MENU, CREW_SELECT, COCKPIT, PAUSE, WIPE_FLIGHT_DATA }

    public enum ButtonPressEnum { STATS, ABOUT, HANGAR }

    public static PersistentDataManager Instance { get { return FlyingSandboxPersistentDataManager.Instance; } }

    public GamePersistentData Game = new GamePersistentData();

    public static void MarkButtonPress(ButtonPressEnum button)
    {
    }
}
