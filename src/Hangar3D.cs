/*
 * Drives the ship selection screen: a ShipWheel reports each newly focused ship, whose speed and
 * handling bars and league logo are then refreshed. PLAY either starts with the focused ship,
 * refuses it when it costs more merits than are held, or runs a store purchase through the popup.
 * The purchase outcome comes back through the popup's delegates, which OnPlay sets just before the
 * prompt shows. The wheel is active only while the game state is CREW_SELECT or COCKPIT.
 */
using UnityEngine;
using System.Linq;
using ShipEntry = ShipWheel.ShipEntry;

public partial class Hangar3D : Menu3DState {
    bool _isEnabled;

    public ShipWheel wheel;

    public Window3D window;

    float _speed;
    float _handling;

    public Transform speedMeter;
    public Transform handlingMeter;
    public Transform leagueLogo;
    
    public WindowButton btnPlay;
    public WindowButton btnReturn;

    public bool wasListLoaded;

    public Popup popup;

    protected override void Init() {
        wheel.Init();
        wheel.WillChangeTo += ChangedShipTo;

        // Handlers are bound by method name, so renaming OnPlay or OnReturn breaks these buttons.
        btnPlay.Setup(this, "OnPlay");
        btnReturn.Setup(this, "OnReturn");

        // The hologram effect animates the wheel's own material, so every object sharing that
        // material changes with it.
        gameObject.AddComponent<HologramEffect>().material = wheel.material;
    }

    public override void SetPathPercent(float value, bool returning) {
        popup.Clear();

        _isEnabled = value >= 1.0f;

        if (_isEnabled) {
            btnPlay.Enable();
            btnReturn.Enable();
        }
        else {
            btnPlay.Disable();
            btnReturn.Disable();
        }

        // Only the listed game states let the wheel move; in any other state it stays off even
        // once the screen has arrived.
        if (wheel != null)
            wheel.isEnabled = new[] { PersistentDataManager.StateEnum.CREW_SELECT, PersistentDataManager.StateEnum.COCKPIT }.Contains(PersistentDataManager.Instance.Game.State);
    }

    /// <summary>
    /// Each enable adds the focus and pause handlers and each disable removes them, keeping the
    /// pair balanced.
    /// </summary>
    public void OnEnable() {
        wheel.AddApp(typeof(OnApplicationFocusEvent), OnFocus);
        wheel.AddApp(typeof(OnApplicationPauseEvent), OnPause);
    }

    public void OnDisable() {
        wheel.RemoveApp(typeof(OnApplicationFocusEvent), OnFocus);
        wheel.RemoveApp(typeof(OnApplicationPauseEvent), OnPause);
    }

    void OnFocus(bool focus) {
        Debugger.Log("OnFocus " + focus);
    }

    void OnPause(bool pause) {
        Debugger.Log("OnPause " + pause);
    }

    void OnListLoaded() {
        wasListLoaded = true;
    }

    public override void Disabled() {
        base.Disabled();
        _isEnabled = false;

        btnPlay.Disable();
        btnReturn.Disable();

        if (wheel != null)
            wheel.isEnabled = false;
    }

    public override void Enabled() {
        base.Enabled();
        _isEnabled = true;
        btnPlay.Enable();
        btnReturn.Enable();

        if (wheel != null) {
            wheel.isEnabled = new[] { PersistentDataManager.StateEnum.CREW_SELECT, PersistentDataManager.StateEnum.COCKPIT }.Contains(PersistentDataManager.Instance.Game.State);
            // Puts the ship last played with in front of the wheel on arrival.
            wheel.SetFocus(PersistentDataManager.Instance.Game.ActiveShip);
        }

        PersistentDataManager.MarkButtonPress(PersistentDataManager.ButtonPressEnum.HANGAR);
    }

    void Update() {
        if (!_isEnabled)
            return;

        if (speedMeter != null) {
            // The bar closes 15 × deltaTime of the gap to its target each frame: at 60 frames per
            // second that is a quarter of the gap, so it nears the target within a few tenths of a
            // second.
            speedMeter.localScale = new Vector3(Mathf.Lerp(speedMeter.localScale.x, _speed, Time.deltaTime * 15), 1, 1);
        }

        if (handlingMeter != null) {
            handlingMeter.localScale = new Vector3(Mathf.Lerp(handlingMeter.localScale.x, _handling, Time.deltaTime * 15), 1, 1);
        }
    }

    void OnReturn() {
        // A free ship returns to state "3,0,0"; otherwise a finished tutorial leads to "b", and
        // without one the manager's leave path for this state is taken.
        if (wheel.FocusedShip.price == 0) {
            _manager.GotoState("3,0,0", false);
        }
        else if (StatsManager.Instance.GetStat(StatsManager.STATS_ID.TUTORIAL_COMPLETE) > 0) {
            _manager.GotoState("b", false);
        }
        else {
            _manager.LeaveState(false);
        }
    }

    public void ChangedShipTo(ShipWheel.ShipEntry ship) {
        btnPlay.Enable();
        // The focused ship is recorded as desired at once; a cancelled or failed purchase puts it
        // back to the active ship.
        PersistentDataManager.Instance.Game.DesiredShip = ship.entryID;
        // Maps a metric of 1 to 0 and 10 to 1: a speed metric of 5.5 gives (5.5 − 1) / 9 = 0.5,
        // the bar width that Update lerps toward.
        _speed = (ship.speedMetric - 1.0f) / 9.0f;
        _handling = (ship.handlingMetric - 1.0f) / 9.0f;
        UpdateTexts(ship);
    }

    void UpdateTexts(ShipWheel.ShipEntry ship) {
        if (speedMeter != null) {
            // Both bars restart from zero width so that Update grows them anew for each ship.
            speedMeter.localScale = new Vector3(0, 1, 1);
        }

        if (handlingMeter != null) {
            handlingMeter.localScale = new Vector3(0, 1, 1);
        }

        if (leagueLogo != null) {
            // A league of 0 or below hides the logo; league 2 picks the sprite named league2_16.
            if (ship.league > 0) {
                leagueLogo.renderer.enabled = true;
                ((PackedSprite)leagueLogo.GetComponent(typeof(PackedSprite))).SetSprite("league" + ship.league + "_16");
            }
            else {
                leagueLogo.renderer.enabled = false;
            }
        }
    }

    void OnPlay() {
        // A price above the merits held stops here with a message; an equal price passes.
        if (wheel.FocusedShip.price > PersistentDataManager.Instance.Game.CurrencyCount) {
            popup.Show("Not enough merits!", "Play for more merits!", "OK");
            return;
        }

        // An empty product id means there is no store item, so the ship is played at once.
        if (wheel.FocusedShip.productID.Length == 0) {
            OnActualPlay();
            return;
        }

        // All delegates are set before Show so that whichever outcome the store reports reaches
        // this screen.
        popup.TransactionSuccessDelegate = OnPurchaseFinished;
		popup.PurchaseDelegate = OnActualPlay;
        popup.ConsumeDelegate = OnConsumeTransaction;
        popup.RestoreDelegate = OnRestoreAllSucceeded;
        popup.ErrorDelegate = OnPurchaseFailed;
        popup.CancelDelegate = OnPurchaseCancelled;
        popup.Show("Purchase", "Would you like to purchase " + wheel.FocusedShip.name + "?", "Yes", "No");
    }

    void OnActualPlay() {
        ShipEntry ship = ActiveShip.list.Find(wheel.FocusedShip.entryID);
        FlyingSandboxPersistentDataManager.Instance.Ship = ship;
        PersistentDataManager.Instance.Game.ActiveShip = ship.entryID; 

        _manager.GotoState("6", false); // ready room
    }

    void OnPurchaseFinished(string id){
        UIIAPTransactionReceipt trans = FlyingSandboxPersistentDataManager.Instance.GetReceiptForID(wheel.FocusedShip.entryID, true);
        // The receipt must exist and carry the focused ship's product id; otherwise the purchase
        // is treated as bad, the popup is closed and the wheel is unlocked again.
        if (trans == null || wheel.FocusedShip.productID != trans.ProductIdentifier) {
            Popup p = popup;
            string error = (trans != null ? (" Purchased product doesn't match for Transaction.BaseReceipt.Store" + trans.BaseReceipt.Store) : "Invalid UIIAPTransactionReceipt object");
            Debugger.Log("OnPurchaseFinished" + error);
            p.GenericError("Bad Transaction Info");
            p.Dismiss();

            UpdateTexts(wheel.FocusedShip);
            wheel.swipeMeter.localScale = Vector3.one;
            wheel.isEnabled = true;
            return;
        }

        // The sound plays at the main camera's position unless popups are silenced.
        if (!Popup.IS_SILENT && popup.purchaseSound != null)
            AudioSource.PlayClipAtPoint(popup.purchaseSound, Camera.main.transform.position);

        OnActualPlay();
    }

    void OnPurchaseCancelled(string msg){
        Debugger.Log("OnPurchaseCancelled " + msg);
        ShopManager.LookFor(wheel.FocusedShip.productID);

        // Undoes the desired ship set by ChangedShipTo, then resets the meters and frees the wheel
        // and its swipe meter.
        PersistentDataManager.Instance.Game.DesiredShip = PersistentDataManager.Instance.Game.ActiveShip;
        UpdateTexts(wheel.FocusedShip);
        wheel.swipeMeter.localScale = Vector3.one;
        wheel.isEnabled = true;
    }

    void OnPurchaseFailed(string error){
        Debugger.Log("OnPurchaseFailed " + error);
        popup.GenericError(error);
        ShopManager.LookFor(wheel.FocusedShip.productID);

        PersistentDataManager.Instance.Game.DesiredShip = PersistentDataManager.Instance.Game.ActiveShip;
        UpdateTexts(wheel.FocusedShip);
        wheel.swipeMeter.localScale = Vector3.one;
        wheel.isEnabled = true;
    }

    void OnConsumeTransaction(string id) {
        Debugger.Log("OnConsumeTransaction " + id);
    }

    void OnRestoreAllSucceeded() {
        Debugger.Log("OnRestoreAllSucceeded");
    }
}
