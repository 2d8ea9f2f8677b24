using UnityEngine;
using Xunit;

// The rules that the stage rests on.
public class RuleTests
{
    // What each grid value lets the player and the enemies do, a hidden colour included.
    [Theory]
    [InlineData(FieldInfo.GRID_NONE, -1, false, true, false, false)]
    [InlineData(FieldInfo.GRID_BLOCK_000, -1, true, false, false, false)]
    [InlineData(FieldInfo.GRID_LADDER_000, -1, true, true, true, false)]
    [InlineData(FieldInfo.GRID_COLOR_000, -1, true, false, false, true)]
    [InlineData(FieldInfo.GRID_COLOR_000, 0, false, true, false, false)]
    [InlineData(FieldInfo.GRID_COLOR_001, 0, true, false, false, true)]
    [InlineData(FieldInfo.GRID_TREASURE_000, -1, false, true, false, false)]
    public void GridValuesDecideStandingMovingHangingAndDying(int grid, int hidden, bool standable, bool passable, bool hook, bool deadly)
    {
        TestGame.Fresh();
        GameManagerBehaviour game = new GameObject("GameManager").AddComponent<GameManagerBehaviour>();
        game.SetGrid(5, 5, grid);
        game.hiddenColorBlockIndex = hidden;
        Assert.Equal(standable, game.IsEnableRidingBlock(5, 5));
        Assert.Equal(passable, game.IsEnableMoving(5, 5));
        Assert.Equal(hook, game.CanGetCaught(5, 5));
        Assert.Equal(deadly, game.IsDeathPoint(5, 5));
    }

    // Magic needs a colour block with room above it; a hidden block lets the player fall through.
    [Fact]
    public void MagicNeedsRoomAndHiddenBlocksDropThePlayer()
    {
        TestGame.Fresh();
        TestGame.StartStage(0, "magic");
        TestGame.Play("hold 1 B", "wait 20");
        Assert.DoesNotContain("[sound] SEMagic", TestGame.Log);

        TestGame.Play("hold 1 A", "wait 20", "hold 1 B", "wait 20");
        Assert.Equal(1, GameManagerBehaviour.Instance.hiddenColorBlockIndex);

        TestGame.Play("hold 1 A", "wait 20", "hold 8 Horizontal=-1", "wait 20");
        Assert.Equal(TestGame.Center(2, 14), TestGame.Position(TestGame.Player));
    }

    // An enemy below the player finds the ladder up.
    [Fact]
    public void EnemyClimbsALadderToThePlayer()
    {
        TestGame.Fresh();
        TestGame.StartStage(0, "ladder");
        TestGame.Play("wait 160");
        Assert.Equal(TestGame.Center(5, 8).y, TestGame.Position(TestGame.Enemy).y);
        TestGame.Play("wait 100");
        Assert.Contains("[sound] SEMiss", TestGame.Log);
    }

    // A block pushed onto an enemy's cell kills it; a push towards an enemy's cell is refused.
    [Theory]
    [InlineData(16, 4, EnemyBehaviour.State.Dead)]
    [InlineData(24, 3, EnemyBehaviour.State.Wait)]
    public void PushedBlocksCrushEnemiesButDoNotMoveIntoThem(int wait, int blockX, EnemyBehaviour.State state)
    {
        TestGame.Fresh();
        TestGame.StartStage(0, "crush");
        TestGame.Play("wait " + wait, "hold 24 Horizontal=1", "wait 10");
        Assert.Equal(FieldInfo.GetWorldPositionFromGridPosition(blockX, 13), GameObject.Find("12(Clone)").transform.position);
        Assert.Equal(state, GameObject.Find(TestGame.Enemy).GetComponent<EnemyBehaviour>().m_State);
    }

    // Yes to the pause menu's Retry plays the stage again; to Retire, goes back to the stage select.
    [Theory]
    [InlineData("RetryButton", "Game_000")]
    [InlineData("RetireButton", "StageSelect")]
    public void PauseMenuLeavesTheStageOnYes(string button, string scene)
    {
        TestGame.Fresh();
        TestGame.StartStage(0, "walk");
        TestGame.Play("hold 1 Pause", "wait 2", "click " + button, "wait 2", "click YesButton", "wait 2");
        Assert.Equal("[scene] " + scene, TestGame.Log.FindLast(line => line.StartsWith("[scene]")));
        Assert.Equal(1.0f, Time.timeScale);
        Assert.Equal(button == "RetryButton", GameObject.Find("StageInfo") != null);
    }
}
