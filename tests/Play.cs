using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game as the Player runs it, in this test's fresh copy: its own save folder (empty, or seeded
/// with a save as the game writes one), the scene objects, frames and typed commands.
/// </summary>
public class Play
{
    public const string Menu = "NormalRoot/UIGameStart/";
    public const string Run = "NormalRoot/UIGameRun/";
    public const string FrontCard = "250,-804";

    public readonly string Data = Directory.CreateTempSubdirectory("game").FullName;
    readonly StringWriter console = new StringWriter();
    readonly Player player;

    public Play(Dictionary<string, object> save = null)
    {
        Console.SetOut(console);
        if (save != null)
        {
            Application.persistentDataPath = Data;
            PlayerPrefs.SetString("SaveData", JsonSerializer.Serialize(save));
        }
        player = new Player(Data, 7);
    }

    /// <summary>A save of a player past the tutorial, with a game under way when a board is given.</summary>
    public static Dictionary<string, object> Save(int[][] board = null, int[] cards = null)
    {
        Dictionary<string, object> save = new Dictionary<string, object>
        {
            ["FirstLogin"] = 0, ["GiveToken"] = 1, ["PlayerToken"] = 40, ["PlayerLevel"] = 1, ["PlayerExp"] = 0,
            ["PlayerMaxNumber"] = 5, ["GameCourse"] = 1, ["SoundOpen"] = 1, ["MusicOpen"] = 1, ["ShockOpen"] = 1,
        };
        if (board == null) return save;
        save["HaveGame"] = 1;
        save["MergeNumberList"] = board;
        save["CardNumberList"] = cards ?? new[] { 1, 1, 1, 1, 1 };
        save["GameMaxNumber"] = board.SelectMany(c => c).Max();
        save["PlayerRevive"] = 2;
        save["PlayerFill"] = 1;
        return save;
    }

    /// <summary>A board with no two neighbours alike, so nothing merges until a card makes it.</summary>
    public static int[][] Calm()
    {
        return new[] { new[] { 1, 2, 3, 4, 5 }, new[] { 3, 4, 5, 1, 2 }, new[] { 5, 1, 2, 3, 4 }, new[] { 2, 3, 4, 5, 1 }, new[] { 4, 5, 1, 2, 3 } };
    }

    /// <summary>A game under way on this board and hand, started from the menu as the player starts it.</summary>
    public static Play Playing(int[][] board, int[] cards = null, Action<Dictionary<string, object>> change = null)
    {
        Dictionary<string, object> save = Save(board, cards);
        change?.Invoke(save);
        Play play = new Play(save);
        play.Do("tap " + Menu + "Anchors_Down/Button_Start", "wait 1");
        return play;
    }

    /// <summary>Runs the commands; returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands) player.Do(command, output);
        return output.ToString();
    }

    /// <summary>Everything the game and the engine printed: [audio], [android], logs.</summary>
    public string Printed { get { return console.ToString(); } }

    public static Transform Find(string path) { return GameObject.Find("UIRoot").transform.Find(path.TrimEnd('/')); }
    public static bool Shown(string path) { Transform t = Find(path); return t != null && t.gameObject.activeInHierarchy; }
    public static string Text(string path) { return Find(path).GetComponent<Text>().text; }
    /// <summary>The texts shown under a path, in drawing order.</summary>
    public static string[] Texts(string path)
    {
        return Below(Find(path)).Select(t => t.GetComponent<Text>()).Where(t => t != null).Select(t => t.text).ToArray();
    }

    static IEnumerable<Transform> Below(Transform t)
    {
        if (!t.gameObject.activeSelf) yield break;
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (Transform d in Below(t.GetChild(i))) yield return d;
    }

    public static string Sprite(string path) { Sprite s = Find(path).GetComponent<Image>().sprite; return s == null ? null : s.name; }
    public int Saved(string key) { return Singleton<GamePlayerPrefsManager>.Instance.GetIntData(key); }

    /// <summary>Where the tile of a column and line of the board is drawn.</summary>
    public static string Cell(int column, int line) { return (-400 + 200 * column) + "," + (-300 + 200 * line); }

    /// <summary>The numbers on the board, [column][line], as its tiles show them.</summary>
    public static int[][] Board()
    {
        int[][] board = Enumerable.Range(0, 5).Select(c => new int[5]).ToArray();
        Transform frame = Find(Run + "Anchors_Center/MergeFrame");
        for (int i = 0; i < frame.childCount; i++)
        {
            Transform tile = frame.GetChild(i);
            Vector3 p = tile.position;
            if (tile.gameObject.activeSelf && tile.GetComponent<Image>().sprite != null)
                board[(int)Math.Round((p.x + 400) / 200)][(int)Math.Round((p.y + 300) / 200)] = int.Parse(tile.GetComponent<Image>().sprite.name.Substring(4));
        }
        return board;
    }

    /// <summary>The hand as its cards show it, front card first.</summary>
    public static string[] Cards()
    {
        Transform frame = Find(Run + "Anchors_Center/CardFrame");
        return Enumerable.Range(0, frame.childCount).Select(frame.GetChild).Where(c => c.gameObject.activeSelf)
            .OrderByDescending(c => c.position.x).Select(c => c.GetComponent<Image>().sprite.name).ToArray();
    }

    /// <summary>A separate Player process on a save folder, as a relaunch; returns what it printed.</summary>
    public static string Launch(string data, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", data })
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
        };
        using (Process p = Process.Start(start))
        {
            p.StandardInput.Write(string.Join("\n", commands) + "\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }
}
