/*
 * Runs one of two games or parses JSON, chosen by the first argument. Run fills Host.scenes with
 * builders from Scenes, sets the screen and platform values they read, and loads the first scene.
 * Commands then reads the input one line at a time. It drops everything from '#', splits the rest
 * on spaces and hands the words to Command, which dispatches to Host.Run, Input, Click or Show.
 * The json mode instead reads the whole input, prints two text forms and can write the binary
 * form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

// The start: builds a game's scenes as their scene files would, then steps frames and hands on the
// typed input, one command a line (see README.md).
public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture makes float.Parse read "0.5" and the "0.##" formats write a dot on any
        // machine; under a comma-decimal culture "wait 0.5" would throw and be reported as a bad
        // command.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Run(args, Console.In);
    }

    public static void Run(string[] args, TextReader input)
    {
        Host.Reset();
        switch (args.FirstOrDefault())
        {
            case "bounce":
                Application.isMobilePlatform = args.Contains("--mobile");
                Screen.width = 1080;
                Screen.height = 1920;
                Host.scenes["Game"] = Scenes.Bounce;
                Host.Load("Game");
                break;
            case "shooter":
                Application.isMobilePlatform = false;
                Screen.width = 1920;
                Screen.height = 1080;
                Host.scenes["Splash"] = Scenes.Splash;
                // Level1 gets a rotating gun and Level2 a fixed one; both have a target.
                Host.scenes["Level1"] = () => Scenes.Level(true, true);
                Host.scenes["Level2"] = () => Scenes.Level(false, true);
                // The menu name maps to a builder that adds no objects, so it can still be loaded
                // by name.
                Host.scenes[GameSettings.MENU_SCENE] = () => { };
                Host.Load("Splash");
                // Must follow the Splash load, since that scene creates the LevelManager that
                // singleton refers to; index 0 is "Level1" in its levels list.
                LevelManager.singleton.SelectLevel(0);
                break;
            case "json":
                // Returns before Commands, because the whole input is the JSON text; with no
                // second argument outFile is null and no file is written.
                Json(args.Skip(1).FirstOrDefault(), input.ReadToEnd());
                return;
            default:
                Console.WriteLine("usage: example bounce [--mobile] | shooter | json [OUT.bin]");
                return;
        }
        Commands(input);
    }

    public static void Commands(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // For "press Space  # hold" w becomes ["press", "Space"]; a blank or comment-only line
            // gives no words and is skipped.
            string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (w.Length > 0)
                    Command(w);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // Reached for an unknown verb or unparsable number, an unknown key name from
                // Enum.Parse, or a missing argument such as "click 10"; the loop goes on with the
                // next line, while any other exception ends it.
                Console.WriteLine("bad command: " + line);
            }
        }
    }

    static void Command(string[] w)
    {
        switch (w[0])
        {
            case "wait": Host.Run(float.Parse(w[1])); break;
            // Enum.Parse is case-sensitive here, so "Space" works and "space" is a bad command.
            case "press": Input.Press(Enum.Parse<KeyCode>(w[1])); break;
            case "release": Input.Release(Enum.Parse<KeyCode>(w[1])); break;
            case "click": Input.Click(float.Parse(w[1]), float.Parse(w[2])); break;
            case "touch": Input.TouchDown(float.Parse(w[1]), float.Parse(w[2])); break;
            case "untouch": Input.TouchUp(); break;
            case "button": Click(w[1]); break;
            case "show": Show(); break;
            default: throw new FormatException();
        }
    }

    // As the event system would: only an active, interactable button takes the click.
    static void Click(string name)
    {
        Button button = Host.Objects.Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null)
            Console.WriteLine("no button " + name);
        else if (!button.gameObject.activeInHierarchy || !button.interactable)
            Console.WriteLine("button " + name + " is not active and interactable");
        else
            button.onClick.Invoke();
    }

    static void Show()
    {
        foreach (var g in Host.Objects.Where(g => g.activeInHierarchy))
        {
            var shown = new List<string>();
            if (g.GetComponent<Text>() is Text text)
                shown.Add("text \"" + text.text + "\"");
            if (g.GetComponent<TextMesh>() is TextMesh label)
                shown.Add("label \"" + label.text + "\"");
            if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
                shown.Add($"sprite alpha {sprite.color.a:0.##}");
            if (g.GetComponent<Image>() != null)
                shown.Add("image");
            if (g.GetComponent<Button>() is Button button)
                shown.Add(button.interactable ? "button" : "button, not interactable");
            if (g.GetComponent<CanvasGroup>() is CanvasGroup group)
                shown.Add($"group alpha {group.alpha:0.##}");
            // Alpha prints with at most two decimals, so 0.5 gives "0.5" and 1 gives "1".
            if (shown.Count > 0)
                Console.WriteLine($"{PathOf(g.transform)} at {(Vector2)g.transform.position}: {string.Join(", ", shown)}");
        }
    }

    /// <summary>
    /// Joins names from the root down with '/', e.g. "GameplayUI/GameOver/Next" for a level's Next
    /// button.
    /// </summary>
    static string PathOf(Transform t) => (t.parent == null ? "" : PathOf(t.parent) + "/") + t.gameObject.name;

    static void Json(string outFile, string text)
    {
        JSONNode node;
        try
        {
            node = JSON.Parse(text);
        }
        catch (FormatException e)
        {
            Console.WriteLine(e.Message);
            return;
        }
        // Prints the compact form first, then the indented one; a parse error prints only its
        // message and writes no file.
        Console.WriteLine(node.ToString());
        Console.WriteLine(node.ToJSON(0));
        if (outFile != null)
            using (var writer = new BinaryWriter(File.Create(outFile)))
                node.Serialize(writer);
    }
}
