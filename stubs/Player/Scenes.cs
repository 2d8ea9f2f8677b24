/*
 * The scenes that the player stand-in builds, in place of Unity's scene files: only the objects
 * and the inspector fields that the scripts read. Art is blank placeholders (sprites and clips
 * named after their field); the animation events that the scripts wait for come with the prefabs.
 * Buttons are wired as the inspector wires them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    const string StageFile = "Stage/stage";

    public static void Build(string name)
    {
        switch (name)
        {
            case "Title": Title(); break;
            case "StageSelect": StageSelect(); break;
            case "NormalMode": NormalMode(); break;
            case "StartEvent": StartEvent(); break;
            case "Game_000": Game(); break;
            case "ClearEvent": ClearEvent(); break;
            case "Option": Option(); break;
            default: Debug.Log("no scene named " + name); break;
        }
    }

    static void Title()
    {
        new GameObject("Main Camera").AddComponent<TitleCameraBehaviour>();
    }

    static void StageSelect()
    {
        AddEventSystem();
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        StageSelectCanvasBehaviour select = canvas.AddComponent<StageSelectCanvasBehaviour>();
        select.fadeInCanvalPrefab = FadeIn();
        select.fadeOutCanvalPrefab = FadeOut();
        select.StageSelectButtonPrefab = StageButton("StageSelectButtonPrefab");
        select.StageSelectButtonClearedPrefab = StageButton("StageSelectButtonClearedPrefab");
        select.StageSelectButtonNotClearedPrefab = StageButton("StageSelectButtonNotClearedPrefab");
        select.m_ToTitleButton = AddButton(canvas, "ToTitleButton", select, "OnTitle");
    }

    static GameObject StageButton(string field)
    {
        GameObject button = Prefab(field, typeof(Button), typeof(StageButtonBehaviour));
        button.GetComponent<Button>().onClick.AddPersistentListener(button.GetComponent<StageButtonBehaviour>(), "OnClick");
        Child(button, "StageNumber", typeof(Text));
        return button;
    }

    static void NormalMode()
    {
        GameObject manager = new GameObject("StageInfoManager");
        GameObject pauseDialog = PauseDialog();
        GameObject tutorialDialog = Prefab("tutorialDialogPrefab", typeof(PauseDialogBehaviour));
        AddButton(tutorialDialog, "CloseButton", tutorialDialog.GetComponent<PauseDialogBehaviour>(), "OnClose");
        GameObject startDialog = EventDialog("startDialogPrefab");
        GameObject clearedDialog = EventDialog("clearedDialogPrefab");
        for (int i = 0; i < GlobalDefine.max_stage; i++)
        {
            NormalModeInfoBehaviour info = Child(manager, i.ToString(), typeof(NormalModeInfoBehaviour)).GetComponent<NormalModeInfoBehaviour>();
            info.PauseDialogPrefab = pauseDialog;
            info.tutorialDialogPrefab = tutorialDialog;
            info.startDialogPrefab = startDialog;
            info.clearedDialogPrefab = clearedDialog;
            info.stageFile = StageFile;
        }
        ModeManagerBehaviour mode = new GameObject("ModeManager").AddComponent<ModeManagerBehaviour>();
        mode.stageInfoManager = manager.AddComponent<StageInfoManagerBehaviour>();
    }

    static GameObject PauseDialog()
    {
        GameObject dialog = Prefab("PauseDialogPrefab", typeof(PauseDialogBehaviour));
        PauseDialogBehaviour pause = dialog.GetComponent<PauseDialogBehaviour>();
        pause.YesNoDialogPrefab = YesNoDialog();
        AddButton(dialog, "CloseButton", pause, "OnClose");
        AddButton(dialog, "RetryButton", pause, "OnRetry");
        AddButton(dialog, "RetireButton", pause, "OnRetire");
        AddButton(dialog, "ExitButton", pause, "OnExit");
        return dialog;
    }

    // A start or cleared dialog: its AudioClipHolder's clip is the event's music.
    static GameObject EventDialog(string field)
    {
        GameObject dialog = Prefab(field, typeof(AudioClipHolder));
        dialog.GetComponent<AudioClipHolder>().audioClip = Clip(field + ".audioClip");
        return dialog;
    }

    static void StartEvent()
    {
        AddSoundManager();
        StartEventBehaviour start = new GameObject("StartEvent").AddComponent<StartEventBehaviour>();
        start.FadeInCanvasPrefab = FadeIn();
        start.FadeOutCanvasPrefab = FadeOut();
    }

    static void ClearEvent()
    {
        AddSoundManager();
        ClearEventBehaviour clear = new GameObject("ClearEvent").AddComponent<ClearEventBehaviour>();
        clear.FadeInCanvasPrefab = FadeIn();
        clear.FadeOutCanvasPrefab = FadeOut();
    }

    static void Option()
    {
        AddEventSystem();
        GameObject canvas = new GameObject("OptionDialog", typeof(RectTransform));
        OptionDialogBehaviour option = canvas.AddComponent<OptionDialogBehaviour>();
        option.BGMVolumeSlider = AddSlider(canvas, "BGMVolumeSlider", option, "OnChangeBGMVolume");
        option.SEVolumeSlider = AddSlider(canvas, "SEVolumeSlider", option, "OnChangeSEVolume");
        option.InitializeButton = AddButton(canvas, "InitializeButton", option, "OnInitializedConfig");
        option.YesNoDialogPrefab = YesNoDialog();
        AddButton(canvas, "OKButton", option, "OnOK");
        AddButton(canvas, "CancelButton", option, "OnCancel");

        GameObject language = Child(canvas, "LanguageDropdown", typeof(Image), typeof(Dropdown));
        language.GetComponent<Image>().sprite = Art("LanguageDropdown");
        Dropdown dropdown = language.GetComponent<Dropdown>();
        dropdown.captionText = Child(language, "Label", typeof(Text)).GetComponent<Text>();
        dropdown.onValueChanged.AddPersistentListener(language.AddComponent<LanguageDropdownBehaviour>(), "OnChangeLanguage");
    }

    // The cursor that follows the selection.
    public static GameObject AddPadCursor()
    {
        GameObject cursor = new GameObject("PadCursorCanvas", typeof(RectTransform), typeof(Image), typeof(CommonCursorBehaviour), typeof(PadDialogBehaviour));
        cursor.GetComponent<Image>().sprite = Art("PadCursorCanvas");
        return cursor;
    }

    static Slider AddSlider(GameObject parent, string name, Component target, string method)
    {
        Slider slider = Child(parent, name, typeof(Image), typeof(Slider)).GetComponent<Slider>();
        slider.GetComponent<Image>().sprite = Art(name);
        slider.onValueChanged.AddPersistentListener(target, method);
        return slider;
    }

    static void Game()
    {
        AddEventSystem();
        AddSoundManager();
        new GameObject("Main Camera").AddComponent<GameMainCameraBehaviour>();
        GameObject cursor = AddPadCursor();

        GameObject go = new GameObject("GameManager", typeof(AudioSource));
        GameManagerBehaviour manager = go.AddComponent<GameManagerBehaviour>();
        manager.PadCursorCanvas = cursor;
        manager.SETreasure = Clip("SETreasure");
        manager.SEOpenDoor = Clip("SEOpenDoor");
        manager.SEClear = Clip("SEClear");
        manager.SEMiss = Clip("SEMiss");
        manager.BGM = Clip("BGM");

        Block(go, FieldInfo.GRID_BLOCK_000, "block");
        Block(go, FieldInfo.GRID_LADDER_000, "ladder");
        for (int i = 0; i < FieldInfo.colorBlockCount; i++)
        {
            Block(go, FieldInfo.GRID_COLOR_000 + i, "colorBlock" + i).AddComponent<ColorBlockBehaviour>().colorIndex = i;
        }
        Block(go, FieldInfo.GRID_PUSHED_BLOCK, "pushBlock").AddComponent<PushBlockBehaviour>();
        DoorBehaviour door = Block(go, FieldInfo.GRID_DOOR_000, "doorSprites0").AddComponent<DoorBehaviour>();
        door.doorSprites = new List<Sprite> { Art("doorSprites0"), Art("doorSprites1") };
        door.effectPrefab = Effect("effectPrefab");
        Block(go, FieldInfo.GRID_TREASURE_000, "treasure").AddComponent<TreasureBehaviour>();

        GameObject player = Prefab("playerPrefab", typeof(SpriteRenderer), typeof(Animator), typeof(CircleCollider2D), typeof(AudioSource));
        player.GetComponent<CircleCollider2D>().radius = 12;
        PlayerBehaviour playerBehaviour = player.AddComponent<PlayerBehaviour>();
        playerBehaviour.SEMagic = Clip("SEMagic");
        playerBehaviour.SEPushBlock = Clip("SEPushBlock");
        playerBehaviour.MagicEffectPrefab = Effect("MagicEffectPrefab");
        manager.playerPrefab = player;

        GameObject enemy = Prefab("enemyPrefab", typeof(SpriteRenderer), typeof(Animator), typeof(CircleCollider2D), typeof(EnemyBehaviour));
        enemy.layer = LayerMask.NameToLayer("Enemy");
        enemy.GetComponent<CircleCollider2D>().radius = 12;
        manager.enemyPrefab = enemy;

        manager.fadeInCanvasPrefab = FadeIn();
        manager.fadeOutCanvasPrefab = FadeOut();
        manager.startEffectPrefab = Animated("startEffectPrefab", typeof(StartEffectBehaviour), 1.0f, "OnStartGame", 1.5f, "OnFinishAnimation");
        manager.stageClearEffectPrefab = Animated("stageClearEffectPrefab", typeof(StageClearEffectBehaviour), 1.0f, "OnFinishAnimation");
        manager.failedEffectPrefab = Animated("failedEffectPrefab", typeof(FailedEffectBehaviour), 2.0f, "OnFinishAnimation");
        manager.yesNoDialogPrefab = YesNoDialog();
    }

    // A block prefab: a child of the game manager named by its grid value.
    static GameObject Block(GameObject manager, int grid, string sprite)
    {
        GameObject block = Child(manager, grid.ToString(), typeof(SpriteRenderer));
        block.GetComponent<SpriteRenderer>().sprite = Art(sprite);
        return block;
    }

    static GameObject Effect(string field)
    {
        GameObject effect = Prefab(field, typeof(SpriteRenderer), typeof(ParticleSystem), typeof(ParticleDestroyer));
        // Unity's ParticleSystem.duration has no setter, and scripts change the duration through
        // the main module instead. This stub lets the builder set it, so an effect's IsAlive turns
        // false once 0.5 seconds of frames have passed.
        effect.GetComponent<ParticleSystem>().duration = 0.5f;
        return effect;
    }

    // A prefab whose animation sends the given messages (time, message, time, message, ...).
    static GameObject Animated(string field, Type behaviour, params object[] events)
    {
        GameObject prefab = Prefab(field, typeof(Animator), behaviour);
        for (int i = 0; i < events.Length; i += 2)
        {
            // Unity's Animator has no AddEvent, because animation events belong to the
            // AnimationClip, in its asset or through AnimationClip.AddEvent. Here they sit on the
            // Animator, and each pair of arguments becomes one event: the start effect gets
            // OnStartGame at 1.0 and OnFinishAnimation at 1.5.
            prefab.GetComponent<Animator>().AddEvent((float)events[i], (string)events[i + 1]);
        }
        return prefab;
    }

    // The fades take 1 second at speed 1; the scripts set their speed from fadeSecond.
    static GameObject FadeIn()
    {
        return Animated("FadeInCanvasPrefab", typeof(FadeInCanvasBehaviourScript), 1.0f, "OnFinishFade");
    }

    static GameObject FadeOut()
    {
        return Animated("FadeOutCanvasPrefab", typeof(FadeOutCanvasBehaviourScript), 1.0f, "OnEndFadeOut");
    }

    public static GameObject YesNoDialog()
    {
        GameObject dialog = Prefab("YesNoDialogPrefab", typeof(YesNoDialogBehaviour));
        YesNoDialogBehaviour yesNo = dialog.GetComponent<YesNoDialogBehaviour>();
        yesNo.m_Text = Child(dialog, "Message", typeof(Text)).GetComponent<Text>();
        AddButton(dialog, "YesButton", yesNo, "OnYesClick");
        AddButton(dialog, "NoButton", yesNo, "OnNoClick");
        return dialog;
    }

    public static void AddEventSystem()
    {
        new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
    }

    // The first one is kept across loads; later ones drop out by CheckInstance.
    static void AddSoundManager()
    {
        GameObject go = new GameObject("SoundManager");
        SoundManagerBehaviour sound = go.AddComponent<SoundManagerBehaviour>();
        sound.m_BGMPlayer = new SoundManagerBehaviour.AudioPlayer[2];
        for (int i = 0; i < sound.m_BGMPlayer.Length; i++)
        {
            sound.m_BGMPlayer[i] = new SoundManagerBehaviour.AudioPlayer();
            sound.m_BGMPlayer[i].m_AudioSource = go.AddComponent<AudioSource>();
        }
    }

    // A button that calls target's method when clicked.
    public static Button AddButton(GameObject parent, string name, Component target, string method)
    {
        Button button = Child(parent, name, typeof(Button)).GetComponent<Button>();
        button.gameObject.AddComponent<Image>().sprite = Art(name);
        // Unity's UnityEvent has no public method that adds a persistent listener by a method
        // name. Such listeners are stored by the inspector or by the editor-only UnityEventTools.
        button.onClick.AddPersistentListener(target, method);
        return button;
    }

    // A prefab drawn with a placeholder sprite named after its field: an Image for UI prefabs, a
    // SpriteRenderer otherwise.
    public static GameObject Prefab(string field, params Type[] components)
    {
        bool drawn = Array.IndexOf(components, typeof(SpriteRenderer)) >= 0;
        GameObject prefab = EngineHost.NewPrefab(field, drawn ? components : Append(components, typeof(RectTransform), typeof(Image)));
        if (drawn)
        {
            prefab.GetComponent<SpriteRenderer>().sprite = Art(field);
        }
        else
        {
            prefab.GetComponent<Image>().sprite = Art(field);
        }
        return prefab;
    }

    static Type[] Append(Type[] types, params Type[] more)
    {
        Type[] all = new Type[types.Length + more.Length];
        more.CopyTo(all, 0);
        types.CopyTo(all, more.Length);
        return all;
    }

    // A child made in place, so that its behaviours wake only where the parent is in the scene.
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name, parent.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
        child.transform.SetParent(parent.transform, false);
        foreach (Type type in components)
        {
            child.AddComponent(type);
        }
        return child;
    }

    public static Sprite Art(string name)
    {
        // Unity gives Sprite no public constructor, so real sprites come from assets or
        // Sprite.Create. This bare object carries only its name.
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    static AudioClip Clip(string name)
    {
        // Unity's AudioClip is likewise made by AudioClip.Create or loaded as an asset, not with
        // new. Here only the name is set, and it is what the AudioSource stub writes to the log.
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }
}
