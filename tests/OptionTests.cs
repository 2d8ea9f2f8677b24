using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class OptionTests
{
    static ConfigInfo Config
    {
        get { return ConfigManager.Instance.config; }
    }

    // The controls edit a copy; OK applies it to the mixer, saves it and goes to Title;
    // Initialize asks first, then resets all but the cleared stage.
    [Fact]
    public void OptionsApplySaveAndInitialize()
    {
        TestGame.Fresh();
        Config.clearedStage = 2;
        TestGame.Start("Option", "wait 1", "set BGMVolumeSlider 5", "set SEVolumeSlider 0", "set LanguageDropdown 1");
        Assert.Equal(10, Config.soundConfigInfo.BGMVolume);

        TestGame.Play("click OKButton", "wait 1");
        Assert.Equal("[scene] Title", TestGame.Log[TestGame.Log.Count - 1]);
        ((AudioMixer)Resources.Load("GlobalAudioMixer")).GetFloat("BGMVolume", out float bgm);
        Assert.Equal(-6.02f, bgm, 2);
        TestGame.ForgetSettings();
        Assert.Equal(5, Config.soundConfigInfo.BGMVolume);
        Assert.Equal(0, Config.soundConfigInfo.SEVolume);
        Assert.Equal("Try again?", LanguageManager.Instance.GetMessage("sRetryMessage"));

        TestGame.Start("Option", "wait 1", "click InitializeButton", "wait 1");
        Assert.Contains("Reset the settings?", TestGame.Shown("Message"));
        TestGame.Play("click YesButton", "wait 1");
        Assert.Contains("value 10", TestGame.Shown("BGMVolumeSlider"));
        Assert.Equal(0, Config.language);
        Assert.Equal(2, Config.clearedStage);
    }

    [Fact]
    public void OptionsCancelDropsTheEdits()
    {
        TestGame.Fresh();
        TestGame.Start("Option", "wait 1", "set BGMVolumeSlider 2", "click CancelButton", "wait 1");
        Assert.Equal("[scene] Title", TestGame.Log[TestGame.Log.Count - 1]);
        ConfigManager.Instance.BeginConfigSetting();
        Assert.Equal(10, ConfigManager.Instance.configBuffer.soundConfigInfo.BGMVolume);
    }

    // A label shows its key's message, and follows a change of language when refreshed.
    [Fact]
    public void MultiLanguageLabelsFollowTheLanguage()
    {
        TestGame.Fresh();
        Text label = new GameObject("Label", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        label.text = "sOptionLanguageEnglish";
        label.gameObject.AddComponent<MultiLanguageTextBehaviour>();
        TestGame.Play("wait 1");
        Assert.Equal("英語", label.text);

        Config.language = 1;
        LanguageManager.Instance.UpdateAllMultiLanguageText();
        Assert.Equal("English", label.text);
    }
}
