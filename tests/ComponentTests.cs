/*
 * Builds each component under test by hand in an emptied game and drives it through TestGame.
 * Fresh resets the game, and Play runs scripted steps such as "wait 1", "click StartButton" or
 * "hold 1 Space". The assertions then read component state directly, or read it through Shown,
 * which gives the named object's name, position and shown properties as text, or an empty string
 * when nothing by that name is shown. The selection is read through Selected or
 * EventSystem.current.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The components that no scene of the flow holds (and the pad cursor), each in a scene of its own.
public class ComponentTests
{
    // The cursor follows the selection, and a selection lost to a mouse click comes back.
    [Fact]
    public void PadCursorFollowsAndKeepsTheSelection()
    {
        TestGame.Fresh();
        Scenes.AddEventSystem();
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        GameObject button = Scenes.Child(canvas, "StartButton", typeof(Button));
        button.transform.localPosition = new Vector3(100, 50, 0);
        ((RectTransform)button.transform).sizeDelta = new Vector2(160, 30);
        GameObject cursor = Scenes.AddPadCursor();
        // Nothing is selected yet, so after one frame no cursor is shown and Shown gives an empty
        // string.
        TestGame.Play("wait 1");
        Assert.Equal("", TestGame.Shown("PadCursorCanvas"));

        // The click selects the button; the cursor must move to its local position (100, 50) and
        // take its width of 160 from its sizeDelta.
        TestGame.Play("click StartButton", "wait 1");
        Assert.Contains("PadCursorCanvas (100, 50)", TestGame.Shown("PadCursorCanvas"));
        Assert.Equal(160.0f, ((RectTransform)cursor.transform).sizeDelta.x);

        // The Canvas holds no Selectable, so this click takes the selection away; one frame later
        // it must be back on the button.
        TestGame.Play("click Canvas", "wait 1");
        Assert.Same(button, EventSystem.current.currentSelectedGameObject);
    }

    // The key's name, bright while the key is held.
    [Fact]
    public void InputCheckTextLightsWhileItsKeyIsHeld()
    {
        TestGame.Fresh();
        Text text = new GameObject("SpaceKey", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        text.gameObject.AddComponent<InputCheckText>().keyCode = KeyCode.Space;
        TestGame.Play("wait 1");
        Assert.Equal("Space", text.text);
        // While Space is up, the red channel is 0.5; after one step with Space held it is 1.0.
        Assert.Equal(0.5f, text.color.r);
        TestGame.Play("hold 1 Space");
        Assert.Equal(1.0f, text.color.r);
    }

    // The mouse turns the object, up and down within the limits.
    [Fact]
    public void MouseLookTurnsWithTheMouse()
    {
        TestGame.Fresh();
        // The Rigidbody is added so that the freezeRotation check below has a body to read.
        GameObject camera = new GameObject("Camera", typeof(Rigidbody), typeof(MouseLook));
        TestGame.Play("hold 2 Mouse_X=1 Mouse_Y=3");
        Assert.Equal(new Vector3(300, 30, 0), camera.transform.localEulerAngles);
        Assert.True(camera.GetComponent<Rigidbody>().freezeRotation);

        // Limited to the MouseX axis, one step of -1 takes y from 30 down to 15: the two steps of
        // +1 above gave 30, so each step is worth 15.
        camera.GetComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
        TestGame.Play("hold 1 Mouse_X=-1");
        Assert.Equal(15.0f, camera.transform.localEulerAngles.y);
    }

    // The renderer's sorting layer and order follow the component's.
    [Fact]
    public void SortingLayerSetsTheRenderer()
    {
        TestGame.Fresh();
        GameObject go = new GameObject("Sprite", typeof(SpriteRenderer));
        go.GetComponent<SpriteRenderer>().sortingOrder = 5;
        SortingLayer sorting = go.AddComponent<SortingLayer>();
        // The sortingOrder of 5 set beforehand is already 0 right after AddComponent, with no
        // frame played, so adding SortingLayer applies its own values at once.
        Assert.Equal(0, go.GetComponent<SpriteRenderer>().sortingOrder);
        // The new layer name and order reach the SpriteRenderer with no Play in between.
        sorting.LayerName = "Front";
        sorting.OrderInLayer = 2;
        Assert.Equal("Front", go.GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.Equal(2, go.GetComponent<SpriteRenderer>().sortingOrder);
    }

    // True while a collider of the mask's layers is in the area.
    [Fact]
    public void MapCollisionCheckerSeesCollidersOfItsLayers()
    {
        TestGame.Fresh();
        MapCollisionCheckerBehaviour checker = new GameObject("Checker").AddComponent<MapCollisionCheckerBehaviour>();
        checker.size = new Vector2(32, 32);
        checker.layerMask = LayerMask.GetMask("Enemy");
        GameObject enemy = new GameObject("Enemy", typeof(CircleCollider2D));
        enemy.transform.position = new Vector3(40, -16, 0);
        enemy.GetComponent<CircleCollider2D>().radius = 12;
        // Only the enemy's layer changes between this check and the next, so the first false comes
        // from the mask alone.
        Assert.False(checker.IsOnMoveMapObject());
        enemy.layer = LayerMask.NameToLayer("Enemy");
        Assert.True(checker.IsOnMoveMapObject());
        // Moving the circle 10 units further right, to x 50, with the same layer and radius, must
        // put it out of the 32 by 32 area.
        enemy.transform.position = new Vector3(50, -16, 0);
        Assert.False(checker.IsOnMoveMapObject());
    }

    // The object goes when its particles have died out.
    [Fact]
    public void ParticleDestroyerRemovesAFinishedEffect()
    {
        TestGame.Fresh();
        GameObject effect = new GameObject("Effect", typeof(ParticleSystem), typeof(ParticleDestroyer));
        effect.GetComponent<ParticleSystem>().duration = 0.5f;
        TestGame.Play("wait 30");
        // Both checks go through UnityEngine.Object's == operator, which treats a destroyed object
        // as null; the effect must outlast the first 30 waits and be gone two later.
        Assert.True(effect != null);
        TestGame.Play("wait 2");
        Assert.True(effect == null);
    }

    // The debug cells are drawn only where the push-block or enemy layer holds something.
    [Fact]
    public void GridRenderersShowTheirLayers()
    {
        TestGame.Fresh();
        GameManagerBehaviour game = new GameObject("GameManager").AddComponent<GameManagerBehaviour>();
        game.enabled = false;
        GameObject pushCell = new GameObject("PushCell", typeof(SpriteRenderer), typeof(PushBlockGridRenderBehaviour));
        GameObject enemyCell = new GameObject("EnemyCell", typeof(SpriteRenderer), typeof(EnemyGridRenderBehaviour));
        pushCell.transform.position = FieldInfo.GetWorldPositionFromGridPosition(3, 4);
        enemyCell.transform.position = FieldInfo.GetWorldPositionFromGridPosition(6, 7);
        // The layers are first filled crosswise: the moving-object layer under the enemy cell and
        // the enemy layer under the push cell. Both renderers staying off shows that each one
        // reads only its own layer at its own cell.
        game.SetGridOnMovingObjectLayer(6, 7, 1);
        game.SetGridOnEnemyLayer(3, 4, 1);
        TestGame.Play("wait 1");
        Assert.False(pushCell.GetComponent<SpriteRenderer>().enabled);
        Assert.False(enemyCell.GetComponent<SpriteRenderer>().enabled);

        // Now each cell's own layer holds a value, 2 for the push cell and 1 for the enemy cell,
        // so both renderers must turn on.
        game.SetGridOnMovingObjectLayer(3, 4, 2);
        game.SetGridOnEnemyLayer(6, 7, 1);
        TestGame.Play("wait 1");
        Assert.True(pushCell.GetComponent<SpriteRenderer>().enabled);
        Assert.True(enemyCell.GetComponent<SpriteRenderer>().enabled);
    }

    // The element moves to the end of its parent's children, drawn above its siblings.
    [Fact]
    public void FirstSiblingGUIComesToTheFront()
    {
        TestGame.Fresh();
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        // Front is created before Back, so it starts as child 0; after one frame it must be child
        // 1, the last.
        GameObject front = Scenes.Child(canvas, "Front", typeof(FirstSiblingGUIBehaviour));
        Scenes.Child(canvas, "Back");
        TestGame.Play("wait 1");
        Assert.Same(front.transform, canvas.transform.GetChild(1));
    }

    // The button's image and number from the progress; only an unlocked stage starts.
    [Fact]
    public void StageSelectButtonShowsProgressAndStartsUnlockedStages()
    {
        TestGame.Fresh();
        // With clearedStage 1, the checks below expect stage 0 to show as cleared, stage 1 as
        // current and stage 2 as locked.
        ConfigManager.Instance.config.clearedStage = 1;
        TestGame.Start("StageSelect");
        GameObject canvas = GameObject.Find("Canvas");
        for (int stage = 0; stage < 3; stage++)
        {
            GameObject go = Scenes.Child(canvas, "SelectButton" + stage, typeof(Image), typeof(Button));
            StageSelectButtonBehaviour button = go.AddComponent<StageSelectButtonBehaviour>();
            button.stageNo = stage;
            // The sprites are given in the order current, cleared, locked; the checks find each
            // one by its art name, not by its index.
            button.baseImageSprite = new[] { Scenes.Art("current"), Scenes.Art("cleared"), Scenes.Art("locked") };
            // OnClick is wired as a persistent listener, as a prefab's button would be, so the
            // click steps below reach the behaviour.
            go.GetComponent<Button>().onClick.AddPersistentListener(button, "OnClick");
            Scenes.Child(go, "StageNumber", typeof(Text));
        }
        TestGame.Play("wait 40");
        Assert.Contains("sprite cleared", TestGame.Shown("SelectButton0"));
        Assert.Contains("sprite current", TestGame.Shown("SelectButton1"));
        Assert.Contains("sprite locked", TestGame.Shown("SelectButton2"));

        // Clicking the locked stage must load no scene. Only the click on stage 1 loads
        // NormalMode, and it records 1 as GameParameter.StageNo.
        TestGame.Play("click SelectButton2", "wait 40");
        Assert.DoesNotContain("[scene] NormalMode", TestGame.Log);
        TestGame.Play("click SelectButton1", "wait 40");
        Assert.Contains("[scene] NormalMode", TestGame.Log);
        Assert.Equal(1, GameParameter.StageNo);
    }
}
