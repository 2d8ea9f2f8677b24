using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SettingsTests
{
    static float MixerValue(string name)
    {
        ((AudioMixer)Resources.Load("GlobalAudioMixer")).GetFloat(name, out float value);
        return value;
    }

    // Settings saved to disk come back on the next start.
    [Fact]
    public void SavedSettingsComeBackOnLoad()
    {
        TestGame.Fresh();
        ConfigInfo config = ConfigManager.Instance.config;
        config.clearedStage = 3;
        config.language = 1;
        config.soundConfigInfo.BGMVolume = 5;
        config.SetOpenDialogFlag(InfoDialogIndex.EditSelect, false);
        ConfigManager.Instance.SaveConfig();

        config.clearedStage = 0;
        config.language = 0;
        config.soundConfigInfo.BGMVolume = 10;
        ConfigManager.Instance.LoadConfig();

        config = ConfigManager.Instance.config;
        Assert.Equal(3, config.clearedStage);
        Assert.Equal(1, config.language);
        Assert.Equal(5, config.soundConfigInfo.BGMVolume);
        Assert.True(config.IsOpenDialog(InfoDialogIndex.Edit));
        Assert.False(config.IsOpenDialog(InfoDialogIndex.EditSelect));
        Assert.Contains("cleared stage : 3", TestGame.Log);
    }

    [Fact]
    public void MissingOrBrokenFileGivesDefaultsAndKeepsClearedStage()
    {
        TestGame.Fresh();
        ConfigInfo config = ConfigManager.Instance.config;
        Assert.Equal(0, config.clearedStage);
        Assert.Equal(SoundConfigInfo.MAX_VOLUME, config.soundConfigInfo.SEVolume);
        Assert.Contains("Faild Load Config", TestGame.Log);

        config.clearedStage = 4;
        config.language = 1;
        config.SetOpenDialogFlag(InfoDialogIndex.Edit, false);
        File.WriteAllText(GlobalDefine.GetConfigFilePath(), "not a compressed config");
        ConfigManager.Instance.LoadConfig();

        Assert.Equal(4, config.clearedStage);
        Assert.Equal(0, config.language);
        Assert.True(config.IsOpenDialog(InfoDialogIndex.Edit));
    }

    [Fact]
    public void BufferEditsReachConfigAndMixerOnlyWhenApplied()
    {
        TestGame.Fresh();
        ConfigManager.Instance.BeginConfigSetting();
        ConfigManager.Instance.configBuffer.soundConfigInfo.BGMVolume = 5;
        ConfigManager.Instance.configBuffer.soundConfigInfo.SEVolume = 0;
        Assert.Equal(10, ConfigManager.Instance.config.soundConfigInfo.BGMVolume);
        Assert.Equal(0.0f, MixerValue("BGMVolume"));

        ConfigManager.Instance.ApplyConfigBuffer();
        ConfigManager.Instance.configBuffer.soundConfigInfo.BGMVolume = 1;

        Assert.Equal(5, ConfigManager.Instance.config.soundConfigInfo.BGMVolume);
        Assert.Equal(-6.02f, MixerValue("BGMVolume"), 2);
        Assert.Equal(-80.0f, MixerValue("SEVolume"));
    }

    // A message in the chosen language; an unknown key comes back as it is.
    [Fact]
    public void MessagesFollowTheChosenLanguage()
    {
        TestGame.Fresh();
        ConfigManager.Instance.config.language = 0;
        Assert.Equal("もう一度挑戦しますか？", LanguageManager.Instance.GetMessage("sRetryMessage"));
        Assert.Contains(Environment.NewLine, LanguageManager.Instance.GetMessage("sOptionCheckInitializeConfig"));

        ConfigManager.Instance.config.language = 1;
        Assert.Equal("Try again?", LanguageManager.Instance.GetMessage("sRetryMessage"));
        Assert.Equal("sNoSuchKey", LanguageManager.Instance.GetMessage("sNoSuchKey"));
    }

    // The game info saved and loaded again; a broken file keeps the one in memory.
    [Fact]
    public void GameInfoSavesAndLoads()
    {
        TestGame.Fresh();
        GameInfo before = GameInfo.instance;
        GameInfo.Save();
        GameInfo.Load();
        Assert.NotSame(before, GameInfo.instance);

        before = GameInfo.instance;
        string saved = Path.Combine(Application.persistentDataPath, "game.bin");
        File.WriteAllText(saved, "broken");
        GameInfo.Load();
        Assert.Same(before, GameInfo.instance);
    }
}
