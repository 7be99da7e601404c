public class GamePersistentData
{
    public PersistentDataManager.StateEnum State;
    public int CurrentWallpaper;
    public string DesiredShip;
    public string ActiveShip;
    public int CurrencyCount;

    public GamePersistentData()
    {
    }

    /// <summary>
    /// Field-by-field copy; a field added to the class must be copied here too.
    /// </summary>
    public GamePersistentData(GamePersistentData other)
    {
        State = other.State;
        CurrentWallpaper = other.CurrentWallpaper;
        DesiredShip = other.DesiredShip;
        ActiveShip = other.ActiveShip;
        CurrencyCount = other.CurrencyCount;
    }
}
