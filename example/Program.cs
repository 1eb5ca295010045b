// The engine's part at run time: loads the first scene, runs frames, turns typed commands into
// the player's input and button presses, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each input method sets Input's static fields, runs the frames that should see them, then clears
/// them, so one command never leaks into later frames; Axis is the one exception.
/// </summary>
public static class Player
{
    /// <summary>
    /// Engine.Run rounds the seconds to whole frames, so at 60 frames a second "wait 0.5" runs 30
    /// frames and anything under half a frame runs none.
    /// </summary>
    public static void Wait(float seconds) => Engine.Run(seconds);

    public static void Press(string name)
    {
        var buttons = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Button>()).Where(b => b).ToList();
        // Names need not be unique: the first active match in Objects order wins, so of the two
        // "restart" buttons only the one under the active panel can be found.
        var button = buttons.FirstOrDefault(b => b.name == name);
        if (!button)
        {
            // With no match, no handler and no frame run; the printed list shows the names that
            // could be pressed.
            Console.WriteLine("buttons: " + string.Join(", ", buttons.Select(b => b.name)));
            return;
        }
        // A handler's exception, an unwired null onClick included, is reported like a script
        // exception, so the session goes on.
        try { button.onClick(); }
        catch (Exception e) { Engine.Report(e); }
        // A scene the handler requested loads at the start of this frame, and its new objects get
        // Start and Update here.
        Engine.Frame();
    }

    /// <summary>
    /// With the built camera at (0, 0, -10) and size 5, one unit is 192 pixels, so world (1.5, 4)
    /// becomes screen (828, 1728); a scene without a camera takes the numbers as pixels.
    /// </summary>
    static Vector3 ScreenPoint(float x, float y) => UnityEngine.Camera.main ? UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(x, y)) : new Vector3(x, y);

    public static void Click(float x, float y)
    {
        // Down and held on one frame, the release alone on the next, so scripts see
        // GetMouseButtonDown and GetMouseButtonUp on separate frames.
        Input.mousePosition = ScreenPoint(x, y);
        Input.mouseDown = Input.mouseHeld = true;
        Engine.Frame();
        Input.mouseDown = Input.mouseHeld = false;
        Input.mouseUp = true;
        Engine.Frame();
        Input.mouseUp = false;
    }

    public static void Touch(float x, float y)
    {
        foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
        {
            Input.touches = new[] { new UnityEngine.Touch { fingerId = 0, position = ScreenPoint(x, y), phase = phase } };
            Engine.Frame();
        }
        Input.touches = new UnityEngine.Touch[0];
    }

    public static void Key(KeyCode key)
    {
        Input.keys.Add(key);
        Engine.Frame();
        Input.keys.Remove(key);
    }

    /// <summary>
    /// No frame runs and nothing is cleared: the values stay until the next axis command and are
    /// read by every frame that wait runs.
    /// </summary>
    public static void Axis(float horizontal, float vertical)
    {
        Input.axes["Horizontal"] = horizontal;
        Input.axes["Vertical"] = vertical;
    }

    /// <summary>Each active object with its position and what it shows.</summary>
    public static string Look()
    {
        var screen = new StringBuilder("== " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " ==\n");
        foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            var p = go.transform.position;
            // Invariant culture and the 0.## pattern keep output the same in every locale: 1.5
            // prints 1.5, -4.8 prints -4.8 and 0 prints 0.
            screen.Append(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##})", go.name, p.x, p.y));
            if (go.GetComponent<Text>() is Text text && text) screen.Append(" \"" + text.text + "\"");
            if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite)
                screen.Append(Facing(go.transform) ? " face up " + (sprite.sprite ? sprite.sprite.name : "") : " face down");
            if (go.GetComponent<RawImage>() is RawImage image && image) screen.Append(" texture " + (image.texture ? image.texture.name : ""));
            if (go.GetComponent<Image>() is Image fill && fill) screen.Append(string.Format(CultureInfo.InvariantCulture, " fill {0:0.00}", fill.fillAmount));
            if (go.GetComponent<Button>()) screen.Append(" [button]");
            if (go.transform.lossyScale.x < 0) screen.Append(" mirrored");
            screen.Append('\n');
        }
        return screen.ToString();
    }

    // A sprite turned more than a quarter about the vertical axis shows its back.
    static bool Facing(Transform t)
    {
        // The y angles of the object and all its ancestors are added, so a card at 180 under a
        // parent at 0 gives cos = -1, face down, while 45 gives about 0.71, face up.
        var angle = 0f;
        for (; t; t = t.parent) angle += t.eulerAngles.y;
        return Math.Cos(angle * Math.PI / 180) > 0;
    }
}

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Console.WriteLine("commands: wait S | press NAME | click X Y | touch X Y | key Space | axis H V | look | quit");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        // Frame loads any pending scene at its start, so this one frame builds the first scene and
        // runs its Start and Update before any command is read.
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // A missing word throws IndexOutOfRangeException and a bad number FormatException;
            // both end in the usage line below instead of stopping the program.
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            try
            {
                switch (words[0])
                {
                    case "quit": return;
                    case "wait": Player.Wait(Number(1)); break;
                    case "press": Player.Press(words[1]); break;
                    case "click": Player.Click(Number(1), Number(2)); break;
                    case "touch": Player.Touch(Number(1), Number(2)); break;
                    // Key names match case-insensitively, so "key space" works; a failed parse
                    // goes to the same usage line.
                    case "key": Player.Key(Enum.TryParse<KeyCode>(words[1], true, out var key) ? key : throw new FormatException()); break;
                    case "axis": Player.Axis(Number(1), Number(2)); break;
                    case "look": Console.Write(Player.Look()); break;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("usage: " + line.Trim() + "?");
            }
        }
    }
}
