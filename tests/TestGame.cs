using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

// The engine's state is static: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts a test afresh: no objects, no input, no saved settings, and the log kept for the test.
static class TestGame
{
    public static readonly List<string> Log = new List<string>();

    // The names of the copies that Game_000 makes of its player and enemy prefabs.
    public const string Player = "playerPrefab(Clone)";
    public const string Enemy = "enemyPrefab(Clone)";

    public static void Fresh()
    {
        EngineHost.Reset();
        Log.Clear();
        EngineHost.Log = Log.Add;
        File.Delete(GlobalDefine.GetConfigFilePath());
        ForgetSettings();
        GameParameter.StageNo = 0;
    }

    // From NormalMode through the start event into play in Game_000, the tutorial closed.
    public static readonly string[] ToPlay = { "wait 40", "hold 1 A", "wait 80", "click CloseButton", "wait 70" };

    // Plays the shipped stage to its clear and waits for the clear event.
    public static readonly string[] ClearRoute = { "hold 40 Horizontal=1", "hold 40 Vertical=1", "hold 49 Horizontal=1", "wait 150" };

    // The player stand-in started in scene, then given the lines as its input.
    public static void Start(string scene, params string[] lines)
    {
        Program.Start(scene);
        Play(lines);
    }

    public static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Execute(line);
        }
    }

    // Stage stageNo of NormalMode played on the map tests/Maps/map.csv, up to play.
    public static void StartStage(int stageNo, string map)
    {
        GameParameter.StageNo = stageNo;
        Program.Start("NormalMode");
        GameObject.Find(stageNo.ToString()).GetComponent<NormalModeInfoBehaviour>().stageFile = "Maps/" + map;
        Play(ToPlay);
    }

    // The centre of a grid cell, where the player and the enemies stand.
    public static Vector3 Center(int x, int y)
    {
        return FieldInfo.GetWorldPositionFromGridPosition(x, y) + new Vector3(16, -16, 0);
    }

    public static Vector3 Position(string name)
    {
        return GameObject.Find(name).transform.position;
    }

    public static string Selected()
    {
        return EventSystem.current.currentSelectedGameObject.name;
    }

    // What the screen shows of the named object.
    public static string Shown(string name)
    {
        int from = Log.Count;
        Play("screen");
        return Log.GetRange(from, Log.Count - from).Find(line => line.StartsWith(name + " (")) ?? "";
    }

    // As a new start of the program: ConfigManager loads the settings again on first use.
    public static void ForgetSettings()
    {
        FreshConfigManager.Forget();
    }

    class FreshConfigManager : ConfigManager
    {
        public static void Forget()
        {
            instance = null;
        }
    }

    public static void Hold(params string[] names)
    {
        Dictionary<string, float> held = new Dictionary<string, float>();
        foreach (string name in names)
        {
            string[] pair = name.Split('=');
            held[pair[0]] = pair.Length > 1 ? float.Parse(pair[1]) : 1.0f;
        }
        EngineHost.Hold(held);
    }
}
