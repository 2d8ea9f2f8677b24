/*
 * Stand-in for Unity's player, the start of the game: it builds the scene that it is asked for
 * (StageSelect when none is given) and each scene that the game loads later, runs the frames,
 * takes the user's commands from standard input, one a line, '#' starting a comment, and prints
 * the log (Debug.Log, each scene it loads, each sound):
 *   wait N                    run N frames
 *   hold N NAME[=VALUE] ...   run N frames with those buttons, axes (at VALUE) or keys held
 *                             ('_' in a NAME stands for a space: Mouse_X)
 *   click NAME                click the named UI object as a mouse would
 *   set NAME VALUE            set a slider's, dropdown's, toggle's or input field's value
 *   screen                    print what the screen shows
 * It stops at the end of the input or on Application.Quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Run(args.Length > 0 ? args[0] : "StageSelect", Console.In);
    }

    public static void Run(string scene, TextReader input)
    {
        Start(scene);
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            Execute(line);
        }
        EngineHost.Quit();
    }

    public static void Start(string scene)
    {
        EngineHost.SceneBuilder = Scenes.Build;
        EngineHost.LoadScene(scene);
    }

    // One line of input; what goes wrong is written to the log, as Unity does.
    public static void Execute(string line)
    {
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words.Length > 0)
            {
                Command(words);
            }
        }
        catch (Exception e)
        {
            EngineHost.Log((e.InnerException ?? e).ToString());
        }
    }

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                Frames(int.Parse(words[1]));
                break;
            case "hold":
                Dictionary<string, float> held = new Dictionary<string, float>();
                for (int i = 2; i < words.Length; i++)
                {
                    string[] pair = words[i].Split('=');
                    held[pair[0].Replace('_', ' ')] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1.0f;
                }
                EngineHost.Hold(held);
                Frames(int.Parse(words[1]));
                EngineHost.Hold(new Dictionary<string, float>());
                break;
            case "click":
                Click(Find(words[1]));
                break;
            case "set":
                Set(Find(words[1]), string.Join(" ", words, 2, words.Length - 2));
                break;
            case "screen":
                Screen();
                break;
            default:
                EngineHost.Log("unknown command: " + words[0]);
                break;
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Frame();
        }
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            EngineHost.Log("not found: " + name);
        }
        return go;
    }

    // As a mouse would: an interactable Selectable is selected and its Button or Toggle acts;
    // a click on anything else clears the selection.
    static void Click(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        Selectable selectable = go.GetComponent<Selectable>();
        bool acts = selectable != null && selectable.interactable && selectable.isActiveAndEnabled;
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(acts ? go : null);
        }
        if (selectable is Button button && acts)
        {
            button.onClick.Invoke();
        }
        else if (selectable is Toggle toggle && acts)
        {
            toggle.isOn = !toggle.isOn;
        }
    }

    static void Set(GameObject go, string value)
    {
        if (go == null)
        {
            return;
        }
        if (go.GetComponent<Slider>() is Slider slider)
        {
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (go.GetComponent<Dropdown>() is Dropdown dropdown)
        {
            dropdown.value = int.Parse(value);
        }
        else if (go.GetComponent<Toggle>() is Toggle toggle)
        {
            toggle.isOn = bool.Parse(value);
        }
        else if (go.GetComponent<InputField>() is InputField field)
        {
            field.text = value;
        }
    }

    // Each active object with an enabled SpriteRenderer or Image, a Text, a Slider or a Toggle.
    static void Screen()
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            GameObject go = t.gameObject;
            List<string> shown = new List<string>();
            SpriteRenderer spriteRenderer = go.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null && spriteRenderer.enabled)
            {
                shown.Add(Sprite(spriteRenderer.sprite, spriteRenderer.color));
            }
            Image image = go.GetComponent<Image>();
            if (image != null && image.enabled)
            {
                shown.Add(Sprite(image.sprite, image.color));
            }
            if (go.GetComponent<Text>() is Text text)
            {
                shown.Add("text \"" + text.text.Replace(Environment.NewLine, "\\n") + "\"");
            }
            if (go.GetComponent<Slider>() is Slider slider)
            {
                shown.Add("value " + Number(slider.value));
            }
            if (go.GetComponent<Toggle>() is Toggle toggle)
            {
                shown.Add("isOn " + toggle.isOn);
            }
            if (shown.Count > 0)
            {
                Vector3 position = t.position;
                EngineHost.Log(go.name + " (" + Number(position.x) + ", " + Number(position.y) + ") " + string.Join(", ", shown));
            }
        }
    }

    static string Sprite(Sprite sprite, Color color)
    {
        return "sprite " + (sprite == null ? "none" : sprite.name) + " alpha " + Number(color.a);
    }

    static string Number(float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
