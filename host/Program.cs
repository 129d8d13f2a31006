/*
 * Reads optional --lang and --prefs argument pairs, boots the game's first scene, then turns each
 * line of standard input into a command and writes back its reply. Commands tap named buttons,
 * advance game time, pause or resume, or print an indented tree of the active objects. Boot has to
 * run before Command, because commands act on the objects that the boot scene creates. Player
 * prefs are saved once input ends.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the boot scene, then reads a player's commands, one a line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Arguments are read in pairs, so a lone trailing argument is skipped. For example, with
        // "--lang ja x" the loop stops at i = 2 because i + 1 is not less than 3.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--lang") Application.systemLanguage = Enum.Parse<SystemLanguage>(args[i + 1], true);
            else if (args[i] == "--prefs") PlayerPrefs.Load(args[i + 1]);
        }
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // When input comes from a file, each command is echoed so the transcript shows it
            // before its reply.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Console.Write(Command(line));
        }
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>Starts the game from its boot scene, as the engine does.</summary>
    public static void Boot()
    {
        Scenes.Register();
        SceneManager.LoadScene("PreLoad");
        // One frame is stepped so that the requested scene is actually built.
        Engine.Step();
    }

    /// <summary>tap NAME, wait SECONDS, pause, resume, show; returns what the host says.</summary>
    public static string Command(string line)
    {
        // The count of 2 keeps everything after the first space as one word. For example, "tap
        // Start Button" gives ["tap", "Start Button"], and a blank line gives an empty array.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null: return "";
            case "tap" when words.Length == 2:
                var button = GameObject.Find(words[1])?.GetComponent<Button>();
                if (button == null) return "no button " + words[1] + " on screen\n";
                // Press returns false when the button is disabled or its object is inactive.
                return button.Press() ? "" : words[1] + " is disabled\n";
            // The invariant culture makes "0.5" parse the same in any locale, and an unparsable
            // number falls through to the help text.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Engine.Run(seconds);
                return "";
            case "pause": Engine.Pause(true); return "";
            case "resume": Engine.Pause(false); return "";
            case "show": return Show();
            default: return "commands: tap NAME | wait SECONDS | pause | resume | show\n";
        }
    }

    /// <summary>The scene's name, then each active object with its text, sprite, z angle and position (for a root), [tap] on the buttons a tap reaches.</summary>
    static string Show()
    {
        var sb = new StringBuilder("== " + Engine.SceneName + " ==\n");
        foreach (var go in Engine.Objects)
        {
            int depth = 0;
            // Each ancestor adds one level, and the line is indented by two spaces per level.
            for (var t = go.transform.parent; t != null; t = t.parent) depth++;
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            var text = go.GetComponent<Text>();
            if (text != null) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            var sprite = go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
            if (sprite != null) sb.Append(" <").Append(sprite.name).Append('>');
            var texture = go.GetComponent<RawImage>()?.texture;
            if (texture != null) sb.Append(" <").Append(texture.name).Append('>');
            float z = go.transform.eulerAngles.z;
            if (Math.Abs(z) > 0.05f) sb.Append(" z=").Append(z.ToString("F1", CultureInfo.InvariantCulture));
            var pos = go.transform.position;
            // Only root objects away from the origin show their position.
            if (depth == 0 && (pos.x != 0 || pos.y != 0)) sb.Append(" at ").Append(pos);
            if (go.name.Contains("BGM")) sb.Append(go.GetComponent<AudioSource>().enabled ? " (playing)" : " (off)");
            if (go.GetComponent<Button>()?.isActiveAndEnabled == true) sb.Append(" [tap]");
            sb.Append('\n');
        }
        return sb.ToString();
    }
}
