// The start: plays the part of the Unity scene and host. It builds the scenes in code and runs
// the frame loop on the engine stand-in, one command a line from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads commands from standard input one line at a time until the input ends, echoing each line
/// and then executing it. load resets Engine, builds the menu or game scene, and runs one frame.
/// After that, wait, click, drag, tap, touch, hit and show act on the loaded scene, either
/// advancing frames through Engine or printing a report. The class also supplies Child, which the
/// scene builders reach through using static Game, and _scene records which scene was loaded so
/// that show, touch and hit go to the right one.
/// </summary>
public static class Game
{
    /// <summary>
    /// Null until the first load, then menu or game.
    /// </summary>
    static string _scene;

    public static void Main()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
            Execute(line, Console.Out);
    }

    public static void Execute(string line, TextWriter o)
    {
        o.WriteLine("> " + line);
        // RemoveEmptyEntries makes a run of spaces count as a single separator, and a blank line
        // does nothing after being echoed.
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
            return;
        string arg = a.Length > 1 ? a[1] : "";
        // load with any argument other than menu or game falls through to the unknown command
        // message at the end.
        if (a[0] == "load" && (arg == "menu" || arg == "game")) {
            Engine.Reset();
            _scene = arg;
            if (arg == "menu")
                MenuScene.Build();
            else
                GameScene.Build();
            Engine.Frame(1 / 60f); // the scene's first frame: Start runs before any input
            return;
        }
        // Scene commands given before any load are refused here. Every other word still goes on to
        // the switch.
        if (a[0] != "load" && _scene == null && (a[0] == "wait" || a[0] == "click" || a[0] == "drag" || a[0] == "tap" || a[0] == "touch" || a[0] == "hit" || a[0] == "show")) {
            o.WriteLine("no scene loaded: use load menu or load game");
            return;
        }
        // tap with exactly one argument gets that argument added to its key, so tap left and tap
        // right match their cases. tap with any other word or word count matches no case and ends
        // as an unknown command.
        switch (a[0] + (a.Length == 2 && a[0] == "tap" ? " " + arg : "")) {
            case "wait":
                float s;
                // The number is parsed with the invariant culture, so 0.5 means half a second in
                // any locale. Negative and infinite values are rejected, and so is NaN, because it
                // fails s >= 0.
                if (a.Length == 2 && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s) && s >= 0 && !float.IsInfinity(s))
                    Engine.Run(s);
                else
                    o.WriteLine("usage: wait SECONDS");
                return;
            case "click":
                if (a.Length != 2) {
                    o.WriteLine("usage: click NAME");
                    return;
                }
                GameObject target = Named(arg, o);
                // When the object is missing, Named has already printed a message, so nothing more
                // is printed here.
                if (target != null && Blocked(target)) {
                    o.WriteLine("a popup is in the way of " + arg);
                    return;
                }
                if (target != null) {
                    if (!Tap(arg, target))
                        o.WriteLine(arg + " does not respond to a tap");
                    // One frame runs after the tap whether or not anything answered it.
                    Engine.Frame(1 / 60f);
                }
                return;
            case "drag":
                float dx, dy;
                // With four words, the name is looked up before the numbers are parsed, so a
                // missing name together with a bad number prints both messages.
                GameObject dragged = a.Length == 4 ? Named(arg, o) : null;
                if (a.Length != 4 || !float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx) || !float.TryParse(a[3], NumberStyles.Float, CultureInfo.InvariantCulture, out dy)) {
                    o.WriteLine("usage: drag NAME DX DY");
                    return;
                }
                if (dragged != null)
                    Drag(dragged, dx, dy);
                return;
            case "tap left":
            case "tap right":
                // The tap lands at a quarter or three quarters of the screen width, at mid height.
                // The pointer is pressed for one frame and released on the next.
                Vector3 p = new Vector3(Screen.width * (arg == "left" ? 0.25f : 0.75f), Screen.height * 0.5f, 0);
                Engine.SetMouse(p, true);
                Engine.Frame(1 / 60f);
                Engine.SetMouse(p, false);
                Engine.Frame(1 / 60f);
                return;
            case "touch":
            case "hit":
                if (_scene != "game")
                    o.WriteLine(a[0] + " works in the game scene only");
                else if (a[0] == "touch")
                    GameScene.Touch(arg, o);
                else
                    GameScene.Hit(arg, o);
                return;
            case "show":
                // Any scene other than menu is reported by GameScene.
                if (_scene == "menu")
                    MenuScene.Show(o);
                else
                    GameScene.Show(o);
                return;
        }
        o.WriteLine("unknown command: " + line.Trim());
    }

    static GameObject Named(string name, TextWriter o)
    {
        // GameObject.Find looks up the object by name. If it is null, the message is printed and
        // null is still returned to the caller.
        GameObject go = GameObject.Find(name);
        if (go == null)
            o.WriteLine("no object named " + name + " on screen");
        return go;
    }

    // The scenes' objects: a child of parent at that local position.
    internal static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the local position, so the position is relative to the parent.
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    // An open popup's click blocker takes the taps meant for what lies behind it.
    static bool Blocked(GameObject target)
    {
        foreach (Popup p in UnityEngine.Object.FindObjectsOfType<Popup>())
            if (p.clickBlocker != null && p.clickBlocker.activeInHierarchy && !target.transform.IsChildOf(p.transform))
                return true;
        return false;
    }

    // Several screens may hold a button of that name: the tap reaches the one that answers it.
    static bool Tap(string name, GameObject first)
    {
        // The object found by GameObject.Find is tried first. Then every other active object with
        // the same name is tried, in FindObjectsOfType order, until one answers.
        if (EZInput.Tap(first))
            return true;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.name == name && t.gameObject != first && t.gameObject.activeInHierarchy && EZInput.Tap(t.gameObject))
                return true;
        return false;
    }

    // Presses on the object, moves the pointer by dx, dy pixels over five frames, and releases.
    static void Drag(GameObject go, float dx, float dy)
    {
        // Without a main camera, the press starts at the screen centre. z is set to 0 so that the
        // value stays a screen point.
        Vector3 p = Camera.main != null ? Camera.main.WorldToScreenPoint(go.transform.position) : new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        p.z = 0;
        Engine.SetMouse(p, true, go);
        Engine.Frame(1 / 60f);
        // The movement is split into five equal steps, so dx 100 moves the pointer 20 pixels per
        // frame. The whole drag takes seven frames: the press, the five moves and the release.
        for (int i = 0; i < 5; i++) {
            p += new Vector3(dx / 5, dy / 5, 0);
            Engine.SetMouse(p, true, go);
            Engine.Frame(1 / 60f);
        }
        Engine.SetMouse(p, false, go);
        Engine.Frame(1 / 60f);
    }
}
