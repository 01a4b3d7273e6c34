// The start: stands in for the Unity player running the game. It registers the scenes (Scenes.cs), loads scene 0
// and runs frames at 60 a second while it reads one command a line from standard input:
// wait S | click NAME | drag X1 Y1 X2 Y2 [S] | tap X Y | key escape | show | prefs | quit
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Reads game state itself only for show and prefs; the other commands feed Input and then step
/// frames through Frame, so scripts see that input on the next Engine.Step.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        // Stops at the end of input or as soon as Engine.quit is set, whether by the quit command
        // or otherwise.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frame();
    }

    public static void Run(string command)
    {
        // RemoveEmptyEntries makes a blank line yield no words, so FirstOrDefault gives null and
        // the command does nothing.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture keeps the dot as the decimal point; a missing or non-numeric word
        // throws out of Run.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                // At 60 frames a second, wait 0.5 steps Frames(0.5) = 30 frames.
                for (int i = Frames(Number(1)); i > 0; i--)
                    Frame();
                break;
            case "click":
                // Rejoining the words keeps button names that contain spaces.
                Click(string.Join(" ", words.Skip(1)));
                break;
            case "drag":
                Drag(new Vector3(Number(1), Number(2)), new Vector3(Number(3), Number(4)), words.Length > 5 ? Number(5) : 0.5f);
                break;
            case "tap":
                // A tap is a zero-second drag: Frames(0) is 0, so only the press frame and the
                // release frame run.
                Drag(new Vector3(Number(1), Number(2)), new Vector3(Number(1), Number(2)), 0);
                break;
            case "key":
                // Any word after key gives Escape: it is held for one frame and released for the
                // next.
                Input.SetKey(KeyCode.Escape, true);
                Frame();
                Input.SetKey(KeyCode.Escape, false);
                Frame();
                break;
            case "show":
                Show();
                break;
            case "prefs":
                Console.WriteLine(File.Exists(PlayerPrefs.file) ? File.ReadAllText(PlayerPrefs.file) : "{}");
                break;
            case "quit":
                Engine.quit = true;
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    /// <summary>
    /// Math.Round rounds halves to even; zero or negative seconds give no frames.
    /// </summary>
    static int Frames(float seconds) => (int)Math.Round(seconds / Engine.FrameTime);

    static void Frame()
    {
        // Once quit is set, the remaining frames of a multi-frame command are skipped.
        if (!Engine.quit)
            Engine.Step();
    }

    // A tap on a button: the press is over UI for its frame and the release frame.
    static void Click(string name)
    {
        var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.interactable && b.enabled);
        if (button == null)
        {
            Console.WriteLine("no active button: " + name);
            return;
        }
        var at = Input.mousePosition;
        Input.SetMouse(at, true, true);
        // The handler is called directly, not through a pointer hit; an exception is logged, so
        // the frames still run and the mouse is still released.
        try { button.onClick.Invoke(); }
        catch (Exception e) { Debug.LogException(e); }
        Frame();
        Input.SetMouse(at, false, true);
        Frame();
        // Clears the over-UI flag without stepping a frame, so the next command starts from a
        // plain release.
        Input.SetMouse(at, false);
    }

    static void Drag(Vector3 from, Vector3 to, float seconds)
    {
        Input.SetMouse(from, true);
        Frame();
        // Frame i sits at i/n of the way, so the last one lands exactly on the end point; 0.5 s
        // gives 30 moving frames and 32 frames in all.
        for (int i = 1, n = Frames(seconds); i <= n; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, (float)i / n), true);
            Frame();
        }
        Input.SetMouse(to, false);
        Frame();
    }

    static void Show()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
            Console.WriteLine("scene " + SceneManager.GetSceneAt(i).name);
        foreach (var graphic in Object.FindObjectsOfType<Graphic>())
        {
            var text = graphic is Text t ? t.text : graphic is TMP_Text p ? p.text : null;
            if (!string.IsNullOrEmpty(text))
                Console.WriteLine(Path(graphic) + ": " + text.Replace("\n", "\\n"));
        }
        foreach (var button in Object.FindObjectsOfType<Button>())
        {
            var sprite = button.GetComponent<Image>()?.sprite;
            Console.WriteLine("[" + Path(button) + "]" + (button.interactable && button.enabled ? "" : " (off)")
                + (sprite == null ? "" : " <" + sprite.name + ">"));
        }
    }

    /// <summary>
    /// The parent's name is added only below the second level: a button directly under Canvas
    /// prints as Home, one under Panel prints as Panel/Yes.
    /// </summary>
    static string Path(Component c) =>
        c.transform.parent == null || c.transform.parent.parent == null ? c.name : c.transform.parent.name + "/" + c.name;
}
