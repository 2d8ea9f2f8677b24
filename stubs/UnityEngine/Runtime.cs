/*
 * Stand-in for Unity's Application, Time, Debug, Input, Resources, TextAsset, RuntimePlatform
 * and KeyCode. Resources loads from the Resources folder beside the program; the input is what the
 * host holds (EngineHost.Hold).
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        LinuxPlayer,
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer, whatever machine runs the program.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        // Both folders are there in Unity's player; the stand-in makes them when first asked.
        public static string dataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Data")).FullName; }
        }

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName; }
        }

        // The scene is built at the end of the frame.
        public static void LoadLevel(string name)
        {
            EngineHost.s_PendingLevel = name;
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1.0f;

        public static float deltaTime
        {
            // A fixed 1/60 second scaled by timeScale, not the measured frame time as in Unity;
            // targetFrameRate does not change it.
            get { return EngineHost.FrameTime * timeScale; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // A null message throws here; Unity logs it as Null.
            EngineHost.Log(message.ToString());
        }

        public static void LogWarning(object message)
        {
            EngineHost.Log("Warning: " + message);
        }
    }

    public static class Input
    {
        internal static Dictionary<string, float> s_Held = new Dictionary<string, float>();
        internal static Dictionary<string, float> s_Previous = new Dictionary<string, float>();

        public static bool GetButton(string buttonName)
        {
            // A name that is not held just gives false; Unity throws for a button name that its
            // input settings do not define.
            return s_Held.ContainsKey(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return s_Held.ContainsKey(buttonName) && !s_Previous.ContainsKey(buttonName);
        }

        public static bool GetKey(KeyCode key)
        {
            return GetButton(key.ToString());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetButtonDown(key.ToString());
        }

        public static float GetAxis(string axisName)
        {
            // The held value is returned as it is; Unity smooths key-driven axes in GetAxis, which
            // this stub never does.
            return s_Held.TryGetValue(axisName, out float value) ? value : 0.0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        // A text file gives a TextAsset, a .mixer file an AudioMixer; the same object each time.
        public static Object Load(string path)
        {
            if (s_Loaded.TryGetValue(path, out Object loaded))
            {
                return loaded;
            }
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string directory = Path.GetDirectoryName(full);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(directory, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetExtension(file) == ".mixer")
                {
                    loaded = new AudioMixer(File.ReadAllLines(file));
                }
                else
                {
                    loaded = new TextAsset(File.ReadAllText(file));
                }
                loaded.name = Path.GetFileName(full);
                s_Loaded[path] = loaded;
                return loaded;
            }
            return null;
        }
    }

    public enum KeyCode
    {
        None,
        Backspace, Tab, Return, Escape, Space, Exclaim, DoubleQuote, Hash, Dollar, Ampersand, Quote,
        LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon, Semicolon, Less, Equals, Greater, Question, At,
        LeftBracket, Backslash, RightBracket, Caret, Underscore, BackQuote,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    }
}
