// The hangar of the menu scene: Hangar3D with its wheel of ships, meters, league logo and buttons, as the
// scene file would hold them, and what a player sees of it.
using System.IO;
using UnityEngine;
using static Game;

/// <summary>
/// Builds the hangar subtree under the menu root and reports what the hangar currently shows.
/// MenuScene calls Build while its root is still inactive and registers the returned Hangar3D as a
/// menu state. Show finds that Hangar3D again by type. Two layers keep taps on ships apart from
/// drags of the wheel.
/// </summary>
public static class HangarScene
{
    /// <summary>
    /// The masks come from these layers: 1 &lt;&lt; 8 = 256 selects the ship clickers, and 1
    /// &lt;&lt; 9 = 512 selects the drag plane.
    /// </summary>
    const int ShipLayer = 8, DragLayer = 9;

    public static Hangar3D Build(GameObject menuRoot, Popup popup)
    {
        GameObject root = new GameObject("hangar");
        root.SetActive(false);
        // The hangar is parented to menuRoot, so it stays inactive until both objects are active.
        root.transform.parent = menuRoot.transform;

        ShipWheel wheel = Child(root, "wheel", new Vector3(0, 0, 10)).AddComponent<ShipWheel>();
        // The wheel first shows the store ship: in the main menu's game state only a failed purchase
        // frees the wheel to turn (Hangar3D's rule).
        wheel.ships = new[] {
            Ship("phantom", "Phantom", 0, "com.example.flyingsandbox.phantom", 10, 8.2f, 2),
            Ship("vector", "Vector", 0, "", 5.5f, 4, 0),
            Ship("slipstream", "Slipstream", 2500, "", 8, 7, 1),
        };
        // The clicker prefab sits on ShipLayer, the only layer in shipClickLayerMask.
        GameObject clicker = Engine.Prefab(new GameObject("shipClicker"));
        clicker.layer = ShipLayer;
        clicker.AddComponent<BoxCollider>();
        wheel.shipClickerPrefab = clicker.transform;
        wheel.shipClickLayerMask = 1 << ShipLayer;
        wheel._wheelSize = 6;
        wheel.shipSizeMulti = 1;
        wheel.material = new Material(Shader.Find("Transparent/Diffuse"));
        // The true argument includes inactive objects, which matters because the menu root is
        // still inactive here. Index 0 is the menu's Main Camera, the only Camera under the menu
        // root at this point.
        wheel.rayCam = menuRoot.GetComponentsInChildren<Camera>(true)[0];
        GameObject dragger = Child(root, "wheelDragger", new Vector3(0, -2, 4));
        dragger.layer = DragLayer;
        // A wide, flat collider, 20 by 6, placed below the wheel on DragLayer, the only layer in
        // dragLayerMask.
        dragger.AddComponent<BoxCollider>().size = new Vector3(20, 6, 1);
        wheel.wheelDragger = dragger.transform;
        wheel.dragLayerMask = 1 << DragLayer;
        wheel.swipeMeter = Child(root, "swipeMeter", new Vector3(0, -5, 4)).transform;

        Hangar3D hangar = root.AddComponent<Hangar3D>();
        hangar.wheel = wheel;
        hangar.popup = popup;
        hangar.speedMeter = Child(root, "speedMeter", new Vector3(-8, 4, 0)).transform;
        hangar.handlingMeter = Child(root, "handlingMeter", new Vector3(-8, 3, 0)).transform;
        GameObject logo = Child(root, "leagueLogo", new Vector3(8, 4, 0));
        logo.AddComponent<MeshRenderer>();
        logo.AddComponent<PackedSprite>();
        hangar.leagueLogo = logo.transform;
        // Both buttons come from Button, so each has a collider, a caption and a WindowButton.
        hangar.btnPlay = Button(root, "btnPlayShip", "PLAY", new Vector3(6, -7, 0));
        hangar.btnReturn = Button(root, "btnReturnHangar", "RETURN", new Vector3(-6, -7, 0));

        root.SetActive(true);
        return hangar;
    }

    static ShipWheel.ShipEntry Ship(string entryID, string name, int price, string productID, float speedMetric, float handlingMetric, int league)
    {
        // The model prefab is named after the ship's display name and carries a MeshRenderer.
        GameObject model = Engine.Prefab(new GameObject(name));
        model.AddComponent<MeshRenderer>();
        ShipWheel.ShipEntry ship = new ShipWheel.ShipEntry();
        ship.prefab = model.transform;
        // id and entryID always hold the same value.
        ship.id = ship.entryID = entryID;
        ship.name = name;
        ship.price = price;
        ship.productID = productID;
        ship.speedMetric = speedMetric;
        ship.handlingMetric = handlingMetric;
        ship.league = league;
        // speed is speedMetric truncated: 5.5 becomes 5, and 8 stays 8.
        ship.speed = (int)speedMetric;
        return ship;
    }

    static WindowButton Button(GameObject parent, string name, string text, Vector3 localPosition)
    {
        GameObject go = Child(parent, name, localPosition);
        go.AddComponent<BoxCollider>();
        go.AddComponent<SpriteText>().Text = text;
        return go.AddComponent<WindowButton>();
    }

    public static void Show(TextWriter o)
    {
        // Show runs only when the menu's current state has id a, the hangar.
        Hangar3D hangar = Object.FindObjectOfType<Hangar3D>();
        ShipWheel.ShipEntry ship = hangar.wheel.FocusedShip;
        GamePersistentData game = PersistentDataManager.Instance.Game;
        // An empty productID prints as no store product. The merits shown are the persistent
        // currency count.
        o.WriteLine("  ship " + ship.name + " (" + ship.entryID + "), price " + ship.price + " merits, "
            + (ship.productID.Length == 0 ? "no store product" : "store product " + ship.productID) + "; merits " + game.CurrencyCount);
        o.WriteLine("  DesiredShip " + Id(game.DesiredShip) + ", ActiveShip " + Id(game.ActiveShip));
        // Each meter's x scale is printed to two decimals.
        o.WriteLine("  speed meter " + hangar.speedMeter.localScale.x.ToString("0.00") + ", handling meter " + hangar.handlingMeter.localScale.x.ToString("0.00"));
        // The league logo's sprite name is shown while its renderer is enabled, and hidden
        // otherwise.
        o.WriteLine("  league logo " + (hangar.leagueLogo.renderer.enabled ? hangar.leagueLogo.GetComponent<PackedSprite>().SpriteName : "hidden"));
        // The printed hint depends on wheel.isEnabled. When the wheel is locked, the current game
        // state is printed.
        if (hangar.wheel.isEnabled)
            o.WriteLine("  wheel turns: drag wheelDragger DX 0, or tap a ship with drag shipClicker_ID 0 0");
        else
            o.WriteLine("  wheel locked: it turns only in the CREW_SELECT or COCKPIT game state, and the game state is " + game.State);
    }

    static string Id(string entryID)
    {
        // Both null and an empty string print as none.
        return string.IsNullOrEmpty(entryID) ? "none" : entryID;
    }
}
