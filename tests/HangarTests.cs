/*
 * Drives the menu scene's hangar by text commands sent to Game.Execute and checks ship focus, the
 * stat meters, the league logo, purchase popups and the menu state reached after choosing a ship.
 * Each test first resets persistent data and then enters the hangar through the main menu, so
 * saved choices from one test cannot reach the next. Results are read from the persistent game
 * data, the Hangar3D and Popup found in the scene, and Menu3D's private current state, which is
 * read by reflection.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 10 and 11: the hangar ("a") of the menu scene, reached by the main menu's PLAY.
public class HangarTests
{
    /// <summary>
    /// Command output is thrown away; these tests check scene and data state rather than printed
    /// text.
    /// </summary>
    static readonly TextWriter W = TextWriter.Null;

    /// <summary>
    /// Read again on each access rather than cached, because the menu can replace the game data
    /// object, as Job2 in MenuTests checks.
    /// </summary>
    static GamePersistentData Data { get { return PersistentDataManager.Instance.Game; } }

    static Hangar3D Hangar { get { return Object.FindObjectOfType<Hangar3D>(); } }

    static string Popup()
    {
        Popup popup = Object.FindObjectOfType<Popup>();
        // Joins title and text with ": " while the popup shows and gives an empty string
        // otherwise, so one string comparison covers both parts.
        return popup.IsActive ? popup.title.Text + ": " + popup.text.Text : "";
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Game.Execute(line, W);
    }

    // Loads the menu (saved data survives) and enters the hangar by the main menu's PLAY.
    static void EnterHangar()
    {
        // The waits let the menu's tweens finish, since the menu takes about a second to enter a
        // state and drops requests while it moves.
        Run("load menu", "wait 2", "click btnPlay", "wait 2");
    }

    static string MenuId()
    {
        // Unlike MenuTests.Id, this does not allow for a null state, so it is only called once the
        // menu has arrived in a state.
        FieldInfo current = typeof(Menu3D).GetField("_currentState", BindingFlags.Instance | BindingFlags.NonPublic);
        return ((Menu3D.State)current.GetValue(Object.FindObjectOfType<Menu3D>())).id;
    }

    [Fact]
    public void Job10_TapOrSwipeFocusesAShipOnceTheWheelMayTurn()
    {
        FlyingSandboxPersistentDataManager.Instance.Reset();
        EnterHangar();
        Run("drag wheelDragger -100 0", "drag shipClicker_vector 0 0", "wait 1");
        Assert.Equal("phantom", Data.DesiredShip); // MAIN_MENU: the wheel stays
        Assert.Equal("league2_16", Hangar.leagueLogo.GetComponent<PackedSprite>().SpriteName);

        // Trying to buy the first ship and dismissing the failed-store popup leaves the wheel able
        // to turn, as Job11 checks, so this drag now focuses vector.
        Run("click btnPlayShip", "click Yes", "click OK", "drag wheelDragger -100 0", "wait 1");
        Assert.Equal("vector", Hangar.wheel.FocusedShip.entryID);
        Assert.Equal("vector", Data.DesiredShip);
        Assert.False(Hangar.leagueLogo.renderer.enabled);
        Assert.Equal(0.5f, Hangar.speedMeter.localScale.x, 2);

        Run("drag shipClicker_slipstream 0 0", "wait 1");
        Assert.Equal("slipstream", Data.DesiredShip);
        // Meters scale as rating over 9: 7 / 9 is about 0.78 for slipstream's speed and 6 / 9
        // about 0.67 for its handling.
        Assert.Equal(7 / 9f, Hangar.speedMeter.localScale.x, 2);
        Assert.Equal(6 / 9f, Hangar.handlingMeter.localScale.x, 2);
        Assert.Equal("league1_16", Hangar.leagueLogo.GetComponent<PackedSprite>().SpriteName);
    }

    [Fact]
    public void Job11_PlayingOrBuying()
    {
        FlyingSandboxPersistentDataManager.Instance.Reset();
        EnterHangar();
        Run("click btnPlayShip");
        Assert.Equal("Purchase: Would you like to purchase Phantom?", Popup());
        Assert.Equal("phantom", Data.DesiredShip);
        Run("click Yes");
        // With no receipt set, the store step fails and clears both the desired and the active
        // ship, but the wheel stays usable.
        Assert.StartsWith("ERROR: The store did not take payment", Popup());
        Assert.Null(Data.DesiredShip);
        Assert.Null(Data.ActiveShip);
        Assert.True(Hangar.wheel.isEnabled);

        Run("click OK", "drag shipClicker_slipstream 0 0", "click btnPlayShip");
        // Reset data holds no merits, and Job4 shows currency at 0 after a reset, so slipstream
        // cannot be bought.
        Assert.Equal("Not enough merits!: Play for more merits!", Popup());

        Run("click OK", "drag shipClicker_vector 0 0", "click btnPlayShip", "wait 2");
        // Vector needs neither purchase nor merits here, so it plays at once and becomes both the
        // active ship and the manager's Ship.
        Assert.Equal("6", MenuId());
        Assert.Equal("vector", Data.ActiveShip);
        Assert.Equal("vector", FlyingSandboxPersistentDataManager.Instance.Ship.entryID);

        EnterHangar();
        Run("click btnReturnHangar", "wait 2");
        Assert.Equal("3,0,0", MenuId());
    }

    [Fact]
    public void StoreShipPlaysOnlyWithAMatchingReceipt()
    {
        FlyingSandboxPersistentDataManager.Instance.Reset();
        EnterHangar();
        Run("click btnPlayShip");
        // storeReceipt is static, so setting it before Yes decides what the store step sees; a
        // receipt for another product is rejected and the menu stays in "a".
        ShopManager.storeReceipt = new UIIAPTransactionReceipt { ProductIdentifier = "com.example.flyingsandbox.vector" };
        Run("click Yes", "wait 1");
        Assert.Equal("ERROR: Bad Transaction Info", Popup());
        Assert.Equal("a", MenuId());
        Assert.Null(Data.ActiveShip);

        Run("click OK", "click btnPlayShip");
        ShopManager.storeReceipt = new UIIAPTransactionReceipt { ProductIdentifier = "com.example.flyingsandbox.phantom" };
        Run("click Yes", "wait 1");
        Assert.Equal("6", MenuId());
        Assert.Equal("phantom", Data.ActiveShip);
    }
}
