using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The engine's state is static: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts a test afresh: no objects, no input, no saved settings, and the log kept for the test.
static class TestGame
{
    public static readonly List<string> Log = new List<string>();

    public static void Fresh()
    {
        EngineHost.Reset();
        Log.Clear();
        EngineHost.Log = Log.Add;
        File.Delete(GlobalDefine.GetConfigFilePath());
        FreshConfigManager.Forget();
    }

    // As a new start of the program: ConfigManager loads the settings again on first use.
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
