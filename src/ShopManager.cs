using Stark.Foundation;

// The game's shop. The store (billing) service is not rebuilt: the stand-in here never takes
// payment. Only a test may hand it the receipt of the next purchase (storeReceipt), and it
// answers "paid" to that one purchase only.
public static class ShopManager
{
    public static UIIAPTransactionReceipt storeReceipt;

    // The popup's YES: buys the product the hangar's focused ship names.
    public static void Purchase(Popup popup)
    {
        ShipWheel.ShipEntry ship = Singleton<ShipWheel>.Instance.FocusedShip;
        UIIAPTransactionReceipt receipt = storeReceipt;
        storeReceipt = null;
        if (receipt == null) {
            popup.ErrorDelegate("The store did not take payment for " + ship.name + ".");
            return;
        }

        FlyingSandboxPersistentDataManager.Instance.receipts[ship.entryID] = receipt;
        popup.TransactionSuccessDelegate(receipt.ProductIdentifier);
    }

    public static void LookFor(string productID)
    {
        Debugger.Log("ShopManager.LookFor " + productID + ": the store holds no purchase of it");
    }
}
