using System.Collections.Generic;

// The game's saved data. One instance a process; the data lives in memory and survives scene loads.
public class FlyingSandboxPersistentDataManager : PersistentDataManager
{
    private static FlyingSandboxPersistentDataManager _instance;

    public static new FlyingSandboxPersistentDataManager Instance
    {
        get { return _instance ?? (_instance = new FlyingSandboxPersistentDataManager()); }
    }

    public bool Inflated;

    public ShipWheel.ShipEntry Ship;

    // Store receipts by ship entry id.
    public Dictionary<string, UIIAPTransactionReceipt> receipts = new Dictionary<string, UIIAPTransactionReceipt>();

    public void Reset()
    {
        Game = new GamePersistentData();
        StatsManager.Instance.Reset();
        receipts.Clear();
        Ship = null;
    }

    public UIIAPTransactionReceipt GetReceiptForID(string entryID, bool refresh)
    {
        UIIAPTransactionReceipt receipt;
        receipts.TryGetValue(entryID, out receipt);
        return receipt;
    }
}
