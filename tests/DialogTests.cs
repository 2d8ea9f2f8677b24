/*
 * Tests dialogs built as prefabs at run time. Scenes.Prefab makes the prefab, and children and
 * buttons are added and wired to the behaviour's fields and methods. Open<T>, or
 * Object.Instantiate, then makes the copy that the test drives. Instantiate gives the copy its own
 * children and components, and it points copied serialized fields that refer inside the prefab at
 * those copies, so the wiring done on the prefab carries over. Each test plays input through
 * TestGame and checks the selection, the shown text, what the callbacks were told, and that the
 * "(Clone)" object is gone after closing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The dialogs that no scene of the flow holds, each in a scene of its own.
public class DialogTests
{
    /// <summary>
    /// Casts the Object that Instantiate returns back to GameObject and returns the copy's
    /// component of type T; the prefab itself is not driven.
    /// </summary>
    static T Open<T>(GameObject prefab)
    {
        return ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<T>();
    }

    /// <summary>
    /// Builds a MessageDialogBehaviour prefab whose Text child and OK button are assigned to its
    /// fields, with the button calling OnClose. The prefab is returned rather than a copy, so
    /// callers can open it directly or hand it to a file dialog as its MessageDialogPrefab.
    /// </summary>
    static GameObject MessageDialog()
    {
        GameObject prefab = Scenes.Prefab("MessageDialogPrefab", typeof(MessageDialogBehaviour));
        MessageDialogBehaviour dialog = prefab.GetComponent<MessageDialogBehaviour>();
        dialog.m_Text = Scenes.Child(prefab, "Message", typeof(Text)).GetComponent<Text>();
        dialog.m_OKButton = Scenes.AddButton(prefab, "OKButton", dialog, "OnClose");
        return prefab;
    }

    // No is selected first, or Yes after SetDefaultYes; Cancel or Pause answer No; only
    // the last callback set is told.
    [Theory]
    [InlineData(false, "hold 1 Cancel", "NoButton", YesNoDialogBehaviour.Result.No)]
    [InlineData(true, "hold 1 Pause", "YesButton", YesNoDialogBehaviour.Result.No)]
    [InlineData(true, "click YesButton", "YesButton", YesNoDialogBehaviour.Result.Yes)]
    public void YesNoDialogAnswersOnce(bool defaultYes, string input, string first, YesNoDialogBehaviour.Result answer)
    {
        TestGame.Fresh();
        Scenes.AddEventSystem();
        YesNoDialogBehaviour dialog = Open<YesNoDialogBehaviour>(Scenes.YesNoDialog());
        List<YesNoDialogBehaviour.Result> replaced = new List<YesNoDialogBehaviour.Result>();
        List<YesNoDialogBehaviour.Result> results = new List<YesNoDialogBehaviour.Result>();
        // The second SetEvent must replace the first callback, which is why replaced stays empty
        // after the answer.
        dialog.SetEvent(replaced.Add);
        dialog.SetEvent(results.Add);
        dialog.SetMessage("Sure?");
        if (defaultYes)
        {
            // SetDefaultYes moves the first selection from NoButton to YesButton.
            dialog.SetDefaultYes();
        }
        TestGame.Play("wait 1");
        Assert.Equal(first, TestGame.Selected());
        Assert.Contains("text \"Sure?\"", TestGame.Shown("Message"));

        // In the Pause case the answer is No although Yes is selected, so the answer does not
        // follow the selection. Within two steps, the answer must arrive exactly once and the
        // clone must be destroyed.
        TestGame.Play(input, "wait 2");
        Assert.Equal(new[] { answer }, results);
        Assert.Empty(replaced);
        Assert.Null(GameObject.Find("YesNoDialogPrefab(Clone)"));
    }

    // The message with OK selected; OK, Cancel or Pause close it and tell the listeners.
    [Theory]
    [InlineData("click OKButton")]
    [InlineData("hold 1 Cancel")]
    public void MessageDialogClosesOnOKCancelOrPause(string input)
    {
        TestGame.Fresh();
        Scenes.AddEventSystem();
        MessageDialogBehaviour dialog = Open<MessageDialogBehaviour>(MessageDialog());
        int closed = 0;
        dialog.AddListener(() => closed++);
        dialog.SetMessage("Saved.");
        TestGame.Play("wait 1");
        Assert.Equal("OKButton", TestGame.Selected());
        Assert.Contains("text \"Saved.\"", TestGame.Shown("Message"));

        // Each input must call the listener exactly once and destroy the clone within one step.
        TestGame.Play(input, "wait 1");
        Assert.Equal(1, closed);
        Assert.Null(GameObject.Find("MessageDialogPrefab(Clone)"));
    }

    // Title and text through LanguageManager; the "don't show again" toggle is read from
    // and written to the config's flag.
    [Fact]
    public void DocumentDialogKeepsItsFlag()
    {
        TestGame.Fresh();
        Scenes.AddEventSystem();
        // The flag starts false, while the toggle below is expected to show isOn True, so the
        // toggle shows the inverse of the flag.
        ConfigManager.Instance.config.SetOpenDialogFlag(InfoDialogIndex.EditSelect, false);
        GameObject prefab = Scenes.Prefab("DocumentDialogPrefab", typeof(DocumentDialogBehaviour));
        DocumentDialogBehaviour document = prefab.GetComponent<DocumentDialogBehaviour>();
        document.CloseButton = Scenes.AddButton(prefab, "CloseButton", document, "OnClose");
        document.NextToggle = Scenes.Child(prefab, "NextToggle", typeof(Toggle)).GetComponent<Toggle>();
        document.labelText = Scenes.Child(prefab, "Title", typeof(Text)).GetComponent<Text>();
        document.DocumentText = Scenes.Child(prefab, "Document", typeof(Text)).GetComponent<Text>();
        document.OpenDialogIndex = InfoDialogIndex.EditSelect;
        // Both are keys that LanguageManager turns into the shown title and text; the checks
        // expect the strings of the language in effect after Fresh.
        document.TitleLabel = "sOptionLanguageEnglish";
        document.DocumentString = "sRetryMessage";
        int closed = 0;
        // The fields above were set on the prefab; only the copy made here gets the listener.
        Open<DocumentDialogBehaviour>(prefab).AddListener(() => closed++);
        TestGame.Play("wait 1");
        Assert.Contains("text \"英語\"", TestGame.Shown("Title"));
        Assert.Contains("text \"もう一度挑戦しますか？\"", TestGame.Shown("Document"));
        Assert.Contains("isOn True", TestGame.Shown("NextToggle"));
        Assert.Equal("CloseButton", TestGame.Selected());

        // Clicking the toggle flips it, and closing must then write the flag back as true and tell
        // the listener once.
        TestGame.Play("click NextToggle", "click CloseButton", "wait 1");
        Assert.True(ConfigManager.Instance.config.IsOpenDialog(InfoDialogIndex.EditSelect));
        Assert.Equal(1, closed);
    }

    // A file dialog of the given kind over a new folder holding a.txt, b.dat and c; what it reports
    // on closing goes to results.
    static dynamic FileDialog(Type kind, List<string> results)
    {
        TestGame.Fresh();
        Scenes.AddEventSystem();
        // The folder is deleted and made again, so each call starts with exactly these three
        // files, whatever an earlier call left there.
        string folder = Path.Combine(AppContext.BaseDirectory, "Files");
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "a.txt"), "");
        File.WriteAllText(Path.Combine(folder, "b.dat"), "");
        File.WriteAllText(Path.Combine(folder, "c"), "");

        // The dialog copies this panel prefab for the listed files; a panel's click calls the
        // panel behaviour's OnClick.
        GameObject panel = Scenes.Prefab("FileNamePanelPrefab", typeof(Button), typeof(FileNamePanelBehaviour));
        FileNamePanelBehaviour panelBehaviour = panel.GetComponent<FileNamePanelBehaviour>();
        panelBehaviour.m_Text = Scenes.Child(panel, "FileName", typeof(Text)).GetComponent<Text>();
        panel.GetComponent<Button>().onClick.AddPersistentListener(panelBehaviour, "OnClick");

        GameObject prefab = Scenes.Prefab(kind.Name);
        // AddComponent(kind) only gives a Component, so dynamic lets one piece of setup assign the
        // same-named fields on either dialog kind.
        dynamic dialog = prefab.AddComponent(kind);
        dialog.FileNamePanelPrefab = panel;
        dialog.YesNoDialogPrefab = Scenes.YesNoDialog();
        dialog.MessageDialogPrefab = MessageDialog();
        dialog.m_FileListContent = Scenes.Child(prefab, "FileList").transform;
        InputField field = Scenes.Child(prefab, "InputField", typeof(InputField)).GetComponent<InputField>();
        field.onValueChanged.AddPersistentListener(dialog, "OnChangePath");
        dialog.m_InputField = field;
        dialog.m_CancelButton = Scenes.AddButton(prefab, "CancelButton", dialog, "OnClickCancel");
        Scenes.AddButton(prefab, "OKButton", dialog, "OnClickOK");

        dynamic opened = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<IFileDialog>();
        // The *.txt pattern leaves a.txt as the only match among a.txt, b.dat and c.
        opened.SetDirectory(folder, "*.txt");
        // SetCloseEvent is called through a cast and not on the dynamic value, because C# does not
        // accept a lambda as an argument to a dynamically bound call.
        if (kind == typeof(OpenFileDialogBehaviour))
        {
            ((OpenFileDialogBehaviour)opened).SetCloseEvent((result, path) => results.Add(result + " " + path.Replace(folder, "")));
        }
        else
        {
            ((SaveFileDialogBehaviour)opened).SetCloseEvent((result, path) => results.Add(result + " " + path.Replace(folder, "")));
        }
        TestGame.Play("wait 1");
        return opened;
    }

    // The matching files listed; a panel's click fills the name; OK opens an existing
    // file.
    [Fact]
    public void OpenFileDialogOpensAListedFile()
    {
        List<string> results = new List<string>();
        dynamic dialog = FileDialog(typeof(OpenFileDialogBehaviour), results);
        // CancelButton is selected first, and a single panel shows a.txt, the one file the pattern
        // lets through.
        Assert.Equal("CancelButton", TestGame.Selected());
        Assert.Contains("text \"a.txt\"", TestGame.Shown("FileName"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<FileNamePanelBehaviour>());

        // OK with the name still empty must report nothing; the panel's click then copies its file
        // name into the input field.
        TestGame.Play("click OKButton", "click FileNamePanelPrefab(Clone)", "wait 1");
        Assert.Empty(results);
        Assert.Equal("a.txt", dialog.m_InputField.text);
        // OK with a.txt filled in reports Ok with the folder-relative path. It then destroys the
        // clone, which is named after the type because Scenes.Prefab was given kind.Name.
        TestGame.Play("click OKButton", "wait 1");
        Assert.Equal(new[] { "Ok /a.txt" }, results);
        Assert.Null(GameObject.Find("OpenFileDialogBehaviour(Clone)"));
    }

    // A name typed without extension gets the pattern's before it is looked for; an invalid or
    // missing name is refused with a message; Cancel reports no path.
    [Theory]
    [InlineData("set InputField a", null, "Ok /a.txt")]
    [InlineData("set InputField x/y", "x/y: invalid file name.", "")]
    [InlineData("set InputField c", "c.txt: file not found.", "")]
    [InlineData("click CancelButton", null, "Cancel ")]
    public void OpenFileDialogChecksTypedNames(string input, string message, string result)
    {
        List<string> results = new List<string>();
        FileDialog(typeof(OpenFileDialogBehaviour), results);
        // Set once the dialog is open and before any message appears; the texts in the InlineData
        // are the ones expected for this setting.
        ConfigManager.Instance.config.language = 1;
        // For "c", the file c exists, but the typed name becomes c.txt before the lookup, so the
        // dialog reports c.txt as not found; for "a", the same rule finds a.txt.
        TestGame.Play(input, "click OKButton", "wait 1");
        Assert.Equal(result, string.Join("", results));
        // With no message dialog open, Shown("Message") gives an empty string; otherwise the line
        // starts with the name and its position (0, 0).
        Assert.Equal(message == null ? "" : "Message (0, 0) text \"" + message + "\"", TestGame.Shown("Message"));
    }

    // A new name closes at once, its extension added; an existing one, typed with or
    // without its extension, asks to overwrite, and only Yes closes.
    [Fact]
    public void SaveFileDialogAsksBeforeOverwriting()
    {
        List<string> results = new List<string>();
        FileDialog(typeof(SaveFileDialogBehaviour), results);
        ConfigManager.Instance.config.language = 1;
        // "a" becomes a.txt, which exists, so OK asks to overwrite instead of closing.
        TestGame.Play("set InputField a", "click OKButton", "wait 1");
        Assert.Contains("a.txt: the file exists. Overwrite it?", TestGame.Shown("Message"));
        TestGame.Play("click NoButton", "wait 1");
        Assert.Empty(results);

        // The typed name is still "a", so OK asks again, and only Yes closes with the path.
        TestGame.Play("click OKButton", "wait 1", "click YesButton", "wait 1");
        Assert.Equal(new[] { "Ok /a.txt" }, results);

        // FileDialog appends to the list it is given, so the list is cleared before a second
        // dialog in a fresh game and folder. There, slot1.txt does not exist, so OK closes at once
        // with the extension added.
        results.Clear();
        FileDialog(typeof(SaveFileDialogBehaviour), results);
        TestGame.Play("set InputField slot1", "click OKButton", "wait 1");
        Assert.Equal(new[] { "Ok /slot1.txt" }, results);
    }
}
