// The menu scene: the objects and field values the scene file would hold, and what a player sees of it.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using static Game;

/// <summary>
/// Builds the menu scene and reports what the current menu state shows. Build places each screen as
/// a Menu3DState at its own spot along x, with a camera point 20 units in front of it. It collects
/// Menu3D.State entries that join an id, a screen, a camera point and a leave state, and hands them
/// to a Menu3D created last; the hangar comes from HangarScene. Show reads Menu3D's private current
/// state by reflection and prints that screen's contents, the hangar report, and any active popup.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// Set by Build. Show reads this object's current state.
    /// </summary>
    static Menu3D _menu;

    public static void Build()
    {
        GameObject root = new GameObject("Menu");
        // As in the game scene, the root stays inactive until every field has been wired.
        root.SetActive(false);

        GameObject cameraContainer = Child(root, "cameraContainer", Vector3.zero);
        GameObject cam = Child(cameraContainer, "Main Camera", Vector3.zero);
        cam.AddComponent<Camera>();
        cam.tag = "MainCamera";
        // cameraPoint is a separate child of root and is passed to Menu3D alongside
        // cameraContainer.
        GameObject cameraPoint = Child(root, "cameraPoint", Vector3.zero);

        Popup popup = BuildPopup<Popup>(root, "popup");
        ConfirmPopup wallpaperPopup = BuildPopup<ConfirmPopup>(root, "wallpaperPopup");
        // Each window screen below receives these same two shared prefab transforms.
        Transform windowLine = Engine.Prefab(new GameObject("windowLine")).transform;
        Transform windowButton = Engine.Prefab(new GameObject("windowButton")).transform;

        // Entries are kept in the order they are added, and the array handed to Menu3D keeps that
        // order.
        List<Menu3D.State> states = new List<Menu3D.State>();

        MainMenu3D mainMenu = State<MainMenu3D>(root, "mainMenu", 0);
        mainMenu.menuMusic = AudioClip.Create("menuMusic", 44100, 1, 44100, false);
        string[] mainButtons = { "Play", "Options", "Extras" };
        // The buttons sit at y = 2, 0 and -2. Their captions are upper case (PLAY, OPTIONS,
        // EXTRAS), while the object names keep the mixed case that the handler names are later
        // built from.
        for (int i = 0; i < mainButtons.Length; ++i) {
            GameObject btn = Child(mainMenu.gameObject, "btn" + mainButtons[i], new Vector3(0, 2 - i * 2, 0));
            btn.AddComponent<BoxCollider>();
            btn.AddComponent<SpriteText>().Text = mainButtons[i].ToUpper();
        }
        Transform mainPoint = CamPoint(root, mainMenu);
        // The entry with id 0 has no leave state.
        states.Add(Entry("0", mainMenu, mainPoint, ""));
        // "3" is the main menu again, entered from the fixed return pose.
        states.Add(Entry("3", mainMenu, mainPoint, ""));
        // A third id, 3,0,0, points at the same main menu screen and camera point.
        states.Add(Entry("3,0,0", mainMenu, mainPoint, ""));

        Options3D options = State<Options3D>(root, "options", 1);
        options.window = BuildWindow(options.gameObject);
        options.windowLine = windowLine;
        options.windowButton = windowButton;
        options.popup = popup;
        // A leave state names another entry's id: options leaves to 3, and the screens reached
        // from extras leave to 7.
        states.Add(Entry("c", options, CamPoint(root, options), "3"));

        Extras3D extras = State<Extras3D>(root, "extras", 2);
        extras.window = BuildWindow(extras.gameObject);
        extras.windowLine = windowLine;
        extras.windowButton = windowButton;
        extras.popup = popup;
        states.Add(Entry("7", extras, CamPoint(root, extras), "3"));

        Stats3D stats = State<Stats3D>(root, "stats", 3);
        stats.window = BuildWindow(stats.gameObject);
        stats.windowLine = windowLine;
        stats.windowButton = windowButton;
        stats.popup = popup;
        // Stats rows are made from this prefab, which carries a SpriteText.
        GameObject statsPost = Engine.Prefab(new GameObject("statsPost"));
        statsPost.AddComponent<SpriteText>();
        stats.statsPostPrefab = statsPost.transform;
        stats.container = Child(stats.gameObject, "container", Vector3.zero).transform;
        // The stats dragger moves the container child, while the about dragger below moves the
        // about state's own transform.
        stats.dragger = BuildDragger(stats.gameObject, "statsDragger", stats.container, cam);
        states.Add(Entry("4", stats, CamPoint(root, stats), "7"));

        About3D about = State<About3D>(root, "about", 4);
        about.window = BuildWindow(about.gameObject);
        about.windowLine = windowLine;
        about.windowButton = windowButton;
        about.popup = popup;
        about.creditText = new TextAsset("FLYING SANDBOX\nGame design and code\nArt and sound\n\nThanks for playing!");
        about.dragger = BuildDragger(about.gameObject, "aboutDragger", about.transform, cam);
        states.Add(Entry("5", about, CamPoint(root, about), "7"));

        Wallpapers3D wallpapers = State<Wallpapers3D>(root, "wallpapers", 5);
        wallpapers.window = BuildWindow(wallpapers.gameObject);
        wallpapers.windowLine = windowLine;
        wallpapers.windowButton = windowButton;
        wallpapers.waitPopup = wallpaperPopup;
        string[] names = { "Nebula", "Canyon", "Orbit", "Skyline" };
        wallpapers.wallpaperTextures = new Texture2D[names.Length];
        // Texture i is named names[i]. The flats WallpaperFlat1 to WallpaperFlat4 all sit at (0,
        // 0, 5) inside the state, and Show prints the texture name each flat's material holds.
        for (int i = 0; i < names.Length; ++i) {
            wallpapers.wallpaperTextures[i] = new Texture2D(4, 4) { name = names[i] };
            Child(wallpapers.gameObject, "WallpaperFlat" + (i + 1), new Vector3(0, 0, 5)).AddComponent<SpriteRenderer>();
        }
        states.Add(Entry("8", wallpapers, CamPoint(root, wallpapers), "7"));

        // Screens the code names that no class of the game fills.
        int place = 6;
        // Each triple holds an id, a name and a leave state. Their places run from 6 to 10, so
        // howToPlay sits at x 240 and missions at x 400. readyRoom and missions leave to a, the
        // hangar.
        foreach (string[] plain in new[] { new[] { "9", "howToPlay", "7" }, new[] { "1", "leaderboards", "7" },
                                           new[] { "2", "achievements", "7" }, new[] { "6", "readyRoom", "a" }, new[] { "b", "missions", "a" } }) {
            Menu3DState state = State<Menu3DState>(root, plain[1], place++);
            states.Add(Entry(plain[0], state, CamPoint(root, state), plain[2]));
        }

        // The hangar is built while root is inactive. Its root keeps the local origin, so its
        // camera point lands at (0, 0, -20).
        Hangar3D hangar = HangarScene.Build(root, popup);
        states.Add(Entry("a", hangar, CamPoint(root, hangar), "0"));

        // Created last, so every state has built itself (Start) before the menu disables them.
        _menu = Child(root, "menu3D", Vector3.zero).AddComponent<Menu3D>();
        _menu.cameraContainer = cameraContainer;
        _menu.cameraPoint = cameraPoint;
        _menu.states = states.ToArray();

        // The main menu buttons are wired only after activation. Each child btnX gets the handler
        // OnX, so btnPlay gets OnPlay.
        root.SetActive(true);

        foreach (string name in mainButtons)
            mainMenu.SetupButton(mainMenu.transform.FindChild("btn" + name), "On" + name);
    }

    static T State<T>(GameObject root, string name, int place) where T : Menu3DState
    {
        // Placing screens at place * 40 along x keeps them apart; place 3 gives (120, 0, 0).
        return Child(root, name, new Vector3(place * 40, 0, 0)).AddComponent<T>();
    }

    static Transform CamPoint(GameObject root, Menu3DState state)
    {
        // The camera point takes the state's local position moved 20 back along z. For stats,
        // (120, 0, 0) becomes (120, 0, -20), named camPoint_stats.
        return Child(root, "camPoint_" + state.name, state.transform.localPosition + new Vector3(0, 0, -20)).transform;
    }

    static Menu3D.State Entry(string id, Menu3DState state, Transform camPoint, string leaveState)
    {
        Menu3D.State entry = new Menu3D.State();
        entry.id = id;
        entry.state = state;
        entry.camPoint = camPoint;
        // Every entry uses the same travel time of 0.5.
        entry.traveltime = 0.5f;
        entry.leaveState = leaveState;
        return entry;
    }

    static Window3D BuildWindow(GameObject state)
    {
        // The window gets three named children, middle, bottom and bottomLine, at its own origin.
        Window3D window = Child(state, "window", Vector3.zero).AddComponent<Window3D>();
        window.middle = Child(window.gameObject, "middle", Vector3.zero).transform;
        window.bottom = Child(window.gameObject, "bottom", Vector3.zero).transform;
        window.bottomLine = Child(window.gameObject, "bottomLine", Vector3.zero).transform;
        return window;
    }

    static T BuildPopup<T>(GameObject root, string name) where T : Popup
    {
        // The method is generic so that ConfirmPopup gets the same parts as Popup. The popup sits
        // at z -10, and its clickBlocker with a BoxCollider is what Program's Blocked checks.
        GameObject go = Child(root, name, new Vector3(0, 0, -10));
        T popup = go.AddComponent<T>();
        popup.blackFade = Child(go, "blackFade", Vector3.zero);
        popup.clickBlocker = Child(go, "clickBlocker", Vector3.zero);
        popup.clickBlocker.AddComponent<BoxCollider>();
        popup.window = Child(go, "window", Vector3.zero).transform;
        popup.title = Child(popup.window.gameObject, "title", new Vector3(0, 2, 0)).AddComponent<SpriteText>();
        popup.text = Child(popup.window.gameObject, "text", Vector3.zero).AddComponent<SpriteText>();
        return popup;
    }

    static IOSDragger BuildDragger(GameObject state, string name, Transform container, GameObject cam)
    {
        GameObject go = Child(state, name, new Vector3(0, -5, 0));
        // The collider is 20 by 10 at y -5 within the state. lockX is set, and a layerMask of -1
        // selects every layer.
        go.AddComponent<BoxCollider>().size = new Vector3(20, 10, 1);
        IOSDragger dragger = go.AddComponent<IOSDragger>();
        dragger.isEnabled = true;
        dragger.lockX = true;
        dragger.layerMask = -1;
        dragger.rayCam = cam.GetComponent<Camera>();
        dragger.dragContainer = container;
        return dragger;
    }

    public static void Show(TextWriter o)
    {
        // Reads Menu3D's private _currentState by reflection. It stays null until the menu has
        // entered a state.
        Menu3D.State current = (Menu3D.State)typeof(Menu3D).GetField("_currentState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_menu);
        if (current == null) {
            o.WriteLine("state: none yet");
            return;
        }
        o.WriteLine("state: " + current.id + " (" + current.state.name + ")");

        foreach (BeanUIButtonHandler button in current.state.GetComponentsInChildren<BeanUIButtonHandler>()) {
            WindowButton w = button.GetComponent<WindowButton>();
            // An icon is shown only for a WindowButton that has one with non-empty text. A
            // disabled collider marks the button as disabled.
            string icon = w != null && w.hasIcon && w.icon.Text != "" ? " [" + w.icon.Text + "]" : "";
            o.WriteLine("  button " + current.state.name + "/" + button.name + " \"" + Text(button.gameObject).Replace("\r", " ") + "\"" + icon
                + (button.collider.enabled ? "" : " (disabled)"));
        }
        // Texts on button objects are skipped, as are texts on objects named icon and empty texts,
        // so each caption prints only once.
        foreach (SpriteText text in current.state.GetComponentsInChildren<SpriteText>())
            if (text.GetComponent<BeanUIButtonHandler>() == null && text.name != "icon" && text.Text != "")
                o.WriteLine("  text \"" + text.Text + "\"");
        // Only the first dragger under the state is reported, by its container's local y.
        IOSDragger dragger = current.state.GetComponentInChildren<IOSDragger>();
        if (dragger != null)
            o.WriteLine("  list at y " + dragger.dragContainer.localPosition.y.ToString("0.00"));
        foreach (SpriteRenderer flat in current.state.GetComponentsInChildren<SpriteRenderer>())
            if (flat.name.StartsWith("WallpaperFlat"))
                o.WriteLine("  " + flat.name + " shows " + flat.material.GetTexture("_MainTex").name);
        if (current.id == "a")
            HangarScene.Show(o);

        // Every popup of either kind is checked, and only active ones are printed, together with
        // the buttons in their window.
        foreach (Popup popup in Object.FindObjectsOfType<Popup>()) {
            if (!popup.IsActive)
                continue;
            o.WriteLine("popup \"" + popup.title.Text + "\": \"" + popup.text.Text + "\"");
            foreach (BeanUIButtonHandler button in popup.window.GetComponentsInChildren<BeanUIButtonHandler>())
                o.WriteLine("  button " + button.name);
        }
    }

    static string Text(GameObject go)
    {
        // Returns an empty string when the object has no SpriteText.
        SpriteText text = go.GetComponent<SpriteText>();
        return text != null ? text.Text : "";
    }
}
