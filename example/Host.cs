// The host's start and command loop: imports the levels, makes the prefabs, registers the scene builders,
// loads LockerRoom, then runs `click`, `drag`, `key`, `type`, `wait`, `load` and `show`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public partial class Host
{
    /// <summary>
    /// Level ids in play order. MakeAssets imports and builds instructions in this order, the level
    /// select and trophy cards are laid out in it, and the score screen's badges follow it.
    /// </summary>
    public static readonly string[] Levels = { "Basement", "StreetHockey", "CommunityRink", "Pond", "JuniorArena", "Arena", "Store" };

    public Host(string server)
    {
        // The server address is stored statically on WebServices before anything starts, so it is
        // set before any scene code runs.
        WebServices.url = server;
    }

    /// <summary>Imports the levels, makes the prefabs, registers the scenes and loads LockerRoom.</summary>
    public void Start()
    {
        Engine.Reset();
        // MakeAssets fills the prefab fields that the scene builders read, so it comes before the
        // first Load.
        MakeAssets();
        // Each scene builder is registered under the name that Load and the load command use.
        Engine.Scene("LockerRoom", LockerRoomScene);
        Engine.Scene("LevelSelect", LevelSelectScene);
        Engine.Scene("TrophyCase", TrophyCaseScene);
        Engine.Scene("Rules", RulesScene);
        Engine.Scene("Main", MainScene);
        Engine.Scene("ScoreScreen", ScoreScreenScene);
        Engine.Scene("ContestForm", ContestFormScene);
        Load("LockerRoom");
        Console.WriteLine("scene: " + Engine.loadedLevel);
    }

    /// <summary>
    /// Splits the line once, at the first run of spaces, into a command word and the rest. For
    /// example, "type email a b" gives "type" and "email a b", and Type then splits again into
    /// "email" and "a b". The scene name is noted first so a change can be reported afterwards.
    /// </summary>
    public void Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = words.Length > 1 ? words[1].Trim() : "";
        string scene = Engine.loadedLevel;
        switch (words[0])
        {
            case "click": Click(rest); break;
            case "drag":
                // The values are parsed with the invariant culture, so the decimal point is always
                // ".". A missing second number throws, and Program's loop reports the line as a
                // bad command.
                string[] d = rest.Split(' ');
                Drag(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                // Key names are matched to KeyCode ignoring case, so "escape" works. One frame
                // runs after the press.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                Engine.Frame();
                break;
            case "type":
                string[] t = rest.Split(new[] { ' ' }, 2);
                Type(t[0], t.Length > 1 ? t[1] : "");
                break;
            case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "load": Load(rest); break;
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine("commands: click NAME, drag DX DY, key NAME, type NAME TEXT, wait SECONDS, load SCENE, show"); break;
        }
        // Prints the new scene only when a command has changed it.
        if (Engine.loadedLevel != scene) Console.WriteLine("scene: " + Engine.loadedLevel);
    }

    public void Load(string scene)
    {
        Engine.LoadScene(scene);
        // One frame runs after the load so the new scene's objects exist before the next command.
        Engine.Frame();
    }

    public void Wait(float seconds)
    {
        // Runs round(seconds / deltaTime) frames. For example, 0.5 s at a deltaTime of 1/60 gives
        // 30 frames, and zero or negative seconds give none.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Engine.Frame();
    }

    /// <summary>Presses and releases the mouse over the object's collider, else clicks the GUI button with that text.</summary>
    public void Click(string name)
    {
        // Takes the first object with this name that has an enabled collider on itself or a child.
        // Objects of that name with no enabled collider are skipped.
        Collider target = Engine.Objects().Where(g => g.name == name)
            .Select(g => g.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled)).FirstOrDefault(c => c != null);
        if (target == null)
        {
            // With no collider to hit, the command falls back to an on-screen GUI button shown as
            // "[name]", and two frames run after the GUI click.
            if (GUI.shown.Contains("[" + name + "]")) { GUI.Click(name); Engine.Frame(); Engine.Frame(); }
            else Console.WriteLine("nothing to click named " + name);
            return;
        }
        BoxCollider box = target as BoxCollider;
        // A BoxCollider is aimed at its centre in world space; any other collider is aimed at its
        // transform's position.
        Vector3 point = UnityEngine.Camera.main.WorldToScreenPoint(box != null ? box.transform.TransformPoint(box.center) : target.transform.position);
        if (point.x < 0 || point.y < 0 || point.x > Screen.width || point.y > Screen.height)
        {
            Console.WriteLine(name + " is off screen");
            return;
        }
        // The press and the release each get their own frame, so the scripts see the button go
        // down and then come up.
        Input.mousePosition = new Vector3(point.x, point.y, 0);
        Input.SetMouseButton(true);
        Engine.Frame();
        Input.SetMouseButton(false);
        Engine.Frame();
    }

    /// <summary>Holds the mouse at the screen centre, moves it dx right and dy down in small steps, then releases it.</summary>
    public void Drag(float dx, float dy)
    {
        Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        // Uses one step per 5 units of the larger distance, with at least one step. For example,
        // drag 23 -7 gives 5 steps of 4.6 across and 1.4 up. dy is negated because screen y grows
        // upward.
        int steps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)) / 5));
        Input.mousePosition = start;
        Input.SetMouseButton(true);
        Engine.Frame();
        for (int i = 1; i <= steps; i++)
        {
            Input.mousePosition = start + new Vector3(dx * i / steps, -dy * i / steps, 0);
            Engine.Frame();
        }
        Input.SetMouseButton(false);
        Engine.Frame();
    }

    public void Type(string name, string text)
    {
        GameObject field = Engine.Objects().FirstOrDefault(g => g.name == name && g.GetComponentInChildren<UIInput>() != null);
        if (field == null) { Console.WriteLine("no input named " + name); return; }
        field.GetComponentInChildren<UIInput>().text = text;
        Engine.Frame();
    }

    /// <summary>The scene's texts, toggles and button states, one a line.</summary>
    public string Show()
    {
        StringWriter o = new StringWriter();
        o.WriteLine("scene: " + Engine.loadedLevel);
        foreach (GameObject g in Engine.Objects())
        {
            string name = g.name;
            // Prefixes the name with parents until it holds two slashes. For example, an "error"
            // under "email" under "fields" prints as "fields/email/error".
            for (Transform p = g.transform.parent; p != null && name.Count(ch => ch == '/') < 2; p = p.parent) name = p.name + "/" + name;
            string hidden = g.renderer != null && !g.renderer.enabled ? " (hidden)" : "";
            foreach (Component c in g.GetComponents<Component>())
            {
                // The else-if chain gives each component at most one line. Texts and labels that
                // are empty are skipped, while inputs are printed even when empty. The " (hidden)"
                // mark is added only to text sprites.
                if (c is OTTextSprite ts && ts.text != "") o.WriteLine("text " + name + ": " + ts.text + hidden);
                else if (c is UILabel label && label.text != "") o.WriteLine("label " + name + ": " + label.text);
                else if (c is UIInput input) o.WriteLine("input " + name + ": " + input.text);
                else if (c is UIToggle toggle) o.WriteLine("toggle " + name + ": " + (toggle.value ? "on" : "off"));
                else if (c is ToggleButton tb) o.WriteLine("toggle " + name + ": " + (tb.on ? "on" : "off"));
                else if (c is ToggleImage ti) o.WriteLine("medal " + name + ": " + (!ti.visible ? "hidden" : ti.on ? "on" : "off"));
                else if (c is ButtonSprite bs) o.WriteLine("button " + name + ": " + (bs.active.renderer.enabled ? "enabled" : "disabled"));
                else if (c is ScoreBoard sb) o.WriteLine("shot icons: " + sb.puckIcons.Count(i => i.renderer.enabled) + " left");
                else if (c is ScreenFader f) o.WriteLine("fader: " + (f.fadeOverlay.enabled ? "overlay alpha " + f.fadeOverlay.color.a.ToString("0.00") : "clear"));
                else if (c is UISprite sprite && g.name.EndsWith("error")) o.WriteLine("error " + name + ": " + (sprite.enabled ? "shown" : "hidden"));
            }
        }
        // Lines the GUI has shown are listed last, with trailing spaces trimmed.
        foreach (string text in GUI.shown) o.WriteLine("gui: " + text.TrimEnd());
        return o.ToString();
    }
}
