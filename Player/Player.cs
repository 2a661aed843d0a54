// The start: plays the host's part that Unity plays for the game, and nothing more. It makes the scene
// objects (GameLogic, and AndroidCall whose s_jo the game calls), runs frames, and turns typed commands,
// one a line, into touches, keys and app pauses through the engine stand-in:
//   wait S | screen | tap TARGET | drag FROM TO | key KEYCODE | pause | resume | quit
// A TARGET is a path under UIRoot as `screen` prints it, or x,y. Every command runs at least one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    public Player(string dataPath, int? seed)
    {
        Application.persistentDataPath = dataPath;
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        new GameObject("AndroidCall").AddComponent<AndroidCall>();
        new GameObject("GameLogic").AddComponent<GameLogic>();
        // Unity tells every object once, after Awake, that the application is not paused.
        Engine.SendToAll("OnApplicationPause", false);
        Engine.Step();
    }

    public static void Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
        int? seed = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
        }
        Player player = new Player(data, seed);
        string line;
        while ((line = Console.ReadLine()) != null && player.Do(line, Console.Out)) { }
    }

    /// <summary>Runs one command; false once it is quit.</summary>
    public bool Do(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length == 0 ? "" : words[0];
        try
        {
            switch (command)
            {
                case "quit": return false;
                case "wait": Frames(Math.Max(1, (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60))); return true;
                case "screen": Screen(output); break;
                case "tap":
                    // The rest of the line, so a path may hold spaces.
                    Vector2 at = Target(words.Length < 2 ? words[1] : line.Trim().Substring(4).Trim());
                    Engine.Press(at); Engine.Step();
                    Engine.Release(at);
                    break;
                case "drag":
                    Vector2 from = Target(words[1]), to = Target(words[2]);
                    Engine.Press(from); Engine.Step();
                    Engine.Move(to); Engine.Step();
                    Engine.Release(to);
                    break;
                case "key": Engine.KeyDown(Enum.Parse<KeyCode>(words[1])); break;
                case "pause": Engine.SendToAll("OnApplicationPause", true); break;
                case "resume": Engine.SendToAll("OnApplicationPause", false); break;
                default: output.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            output.WriteLine("cannot do \"" + line + "\": " + (e is IndexOutOfRangeException ? "a word is missing" : e.Message));
        }
        Engine.Step();
        return true;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    static Transform UIRoot { get { return GameObject.Find("UIRoot").transform; } }

    static Vector2 Target(string target)
    {
        string[] xy = target.Split(',');
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            return new Vector2(x, y);
        Transform t = UIRoot.Find(target);
        if (t == null || !t.gameObject.activeInHierarchy) throw new ArgumentException("nothing is shown at " + target);
        return t.position;
    }

    /// <summary>Every shown object under UIRoot with an image, text or button: path, world x,y, size, what it shows.</summary>
    public static void Screen(TextWriter output)
    {
        foreach (Transform child in Children(UIRoot)) List(child, child.name, output);
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToList();
    }

    static void List(Transform t, string path, TextWriter output)
    {
        if (!t.gameObject.activeSelf) return;
        List<string> shows = new List<string>();
        Image image = t.GetComponent<Image>();
        if (image != null) shows.Add(image.sprite == null ? "image" : "sprite " + image.sprite.name);
        if (t.GetComponent<RawImage>() != null) shows.Add("rawimage");
        Text text = t.GetComponent<Text>();
        if (text != null) shows.Add("text \"" + text.text.Replace("\n", "\\n") + "\"");
        Button button = t.GetComponent<Button>();
        if (button != null) shows.Add(button.enabled && button.interactable ? "button" : "button (off)");
        if (shows.Count > 0)
        {
            RectTransform rect = t as RectTransform;
            Vector2 size = rect == null ? Vector2.zero : new Vector2(rect.sizeDelta.x * t.lossyScale.x, rect.sizeDelta.y * t.lossyScale.y);
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:0},{2:0} {3:0}x{4:0} {5}",
                path, t.position.x, t.position.y, size.x, size.y, string.Join(" ", shows)));
        }
        foreach (Transform child in Children(t)) List(child, path + "/" + child.name, output);
    }
}
