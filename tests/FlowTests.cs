using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests
{
    // Cleared, current and locked buttons from the saved progress, the last stage
    // selected; nothing acts during the fade-in; then only an unlocked stage starts.
    [Fact]
    public void StageSelectShowsProgressAndStartsOnlyUnlockedStages()
    {
        TestGame.Fresh();
        ConfigManager.Instance.config.clearedStage = 1;
        GameParameter.StageNo = 1;
        TestGame.Start("StageSelect", "wait 2");
        Assert.Equal("Stage1", TestGame.Selected());
        TestGame.Play("click Stage1", "wait 40");
        Assert.Contains("sprite StageSelectButtonClearedPrefab", TestGame.Shown("Stage0"));
        Assert.Contains("sprite StageSelectButtonPrefab", TestGame.Shown("Stage1"));
        Assert.Contains("sprite StageSelectButtonNotClearedPrefab", TestGame.Shown("Stage2"));

        TestGame.Play("click Stage2", "wait 60");
        Assert.DoesNotContain("[scene] NormalMode", TestGame.Log);

        TestGame.Play("click Stage1", "wait 40");
        Assert.Contains("[scene] NormalMode", TestGame.Log);
        Assert.Equal(1, GameParameter.StageNo);
    }

    // With a pad, the stick follows the stage buttons' navigation, wrapping round the row
    // and through ToTitleButton back to the column; Submit starts only an unlocked stage.
    [Fact]
    public void StageSelectFollowsTheStickAndSubmit()
    {
        TestGame.Fresh();
        TestGame.Start("StageSelect", "wait 40", "hold 1 Horizontal=-1");
        Assert.Equal("Stage9", TestGame.Selected());
        TestGame.Play("hold 1 Vertical=1");
        Assert.Equal("ToTitleButton", TestGame.Selected());
        TestGame.Play("wait 1", "hold 1 Vertical=-1");
        Assert.Equal("Stage9", TestGame.Selected());

        TestGame.Play("hold 1 Submit", "wait 40");
        Assert.DoesNotContain("[scene] NormalMode", TestGame.Log);
        TestGame.Play("hold 1 Horizontal=1", "hold 1 Submit", "wait 40");
        Assert.Contains("[scene] NormalMode", TestGame.Log);
        Assert.Equal(0, GameParameter.StageNo);
    }

    // NormalMode clones the chosen stage info as StageInfo, kept across loads, with its map,
    // whose empty line is skipped.
    [Fact]
    public void NormalModeClonesTheChosenStageInfoAndReadsItsMap()
    {
        TestGame.Fresh();
        TestGame.StartStage(3, "walk");
        GameObject info = GameObject.Find("StageInfo");
        int[,] grid = info.GetComponent<NormalModeInfoBehaviour>().GetMapGrid();
        Assert.Equal(FieldInfo.GRID_PLAYER, grid[1, 13]);
        Assert.Equal(FieldInfo.GRID_LADDER_000, grid[3, 12]);
        Assert.Equal(new[] { "[scene] NormalMode", "[scene] StartEvent", "[scene] Game_000" },
            TestGame.Log.Where(line => line.StartsWith("[scene]")));
    }

    // A starts the stage once the start event has faded in, not before.
    [Fact]
    public void StartEventTakesAOnceFadedIn()
    {
        TestGame.Fresh();
        TestGame.Start("NormalMode", "wait 10", "hold 1 A", "wait 40");
        Assert.Contains("[sound] play startDialogPrefab.audioClip", TestGame.Log);
        Assert.DoesNotContain("[scene] Game_000", TestGame.Log);

        TestGame.Play("hold 1 A", "wait 40");
        Assert.Contains("[sound] stop startDialogPrefab.audioClip", TestGame.Log);
        Assert.Contains("[scene] Game_000", TestGame.Log);
    }

    // The field holds what the map says; the tutorial pauses the game until closed; the
    // start effect then starts play and the BGM.
    [Fact]
    public void StageSetUpWaitsForTheTutorialAndTheStartEffect()
    {
        TestGame.Fresh();
        TestGame.Start("NormalMode", "wait 40", "hold 1 A", "wait 80");
        GameManagerBehaviour game = GameManagerBehaviour.Instance;
        Assert.Equal(FieldInfo.GRID_LADDER_000, game.GetGrid(7, 10));
        Assert.Equal(FieldInfo.GRID_COLOR_001, game.GetGrid(13, 14));
        Assert.Equal(FieldInfo.GRID_NONE, game.GetGrid(2, 13));
        Assert.Equal(2, game.treasureCount);
        Assert.Contains("(-240, -192) sprite playerPrefab", TestGame.Shown("playerPrefab(Clone)"));
        Assert.True(GameManagerBehaviour.IsPaused());

        TestGame.Play("wait 100", "hold 8 Horizontal=1");
        Assert.DoesNotContain("[sound] play BGM", TestGame.Log);
        Assert.Contains("(-240, -192)", TestGame.Shown("playerPrefab(Clone)"));

        TestGame.Play("click CloseButton", "wait 70", "hold 8 Horizontal=1");
        Assert.Equal(1.0f, Time.timeScale);
        Assert.Contains("[sound] play BGM", TestGame.Log);
        Assert.Contains("(-208, -192)", TestGame.Shown("playerPrefab(Clone)"));
    }

    // The cleared stage is saved and the clear event follows.
    [Fact]
    public void ClearingAStageSavesProgress()
    {
        TestGame.Fresh();
        TestGame.Start("NormalMode", TestGame.ToPlay);
        TestGame.Play(TestGame.ClearRoute);
        Assert.Contains("[sound] SEClear", TestGame.Log);
        Assert.Contains("cleared stage : 1", TestGame.Log);
        Assert.Equal("[scene] ClearEvent", TestGame.Log.Last(line => line.StartsWith("[scene]")));

        TestGame.ForgetSettings();
        Assert.Equal(1, ConfigManager.Instance.config.clearedStage);
    }

    // B in the clear event goes on to the next stage, or to Title after the last one.
    [Theory]
    [InlineData(0, "NormalMode", 1)]
    [InlineData(9, "Title", 0)]
    public void ClearEventLeadsOn(int stageNo, string next, int nextStageNo)
    {
        TestGame.Fresh();
        GameParameter.StageNo = stageNo;
        TestGame.Start("NormalMode", TestGame.ToPlay);
        TestGame.Play(TestGame.ClearRoute);
        TestGame.Play("hold 1 B", "wait 40");
        Assert.Equal("[scene] " + next, TestGame.Log.Where(line => line.StartsWith("[scene]")).ElementAt(4));
        Assert.Equal(nextStageNo, GameParameter.StageNo);
    }

    [Fact]
    public void TitleCameraTurnsSixDegreesASecond()
    {
        TestGame.Fresh();
        TestGame.Start("Title", "wait 60");
        Assert.Equal(6.0f, GameObject.Find("Main Camera").transform.rotation.eulerAngles.y, 3);
    }
}
