/*
 * Builds the stage-select screen: it lays out GlobalDefine.max_stage buttons in rows of ten,
 * choosing a prefab for each by clear state, and wires explicit pad navigation. Left and right
 * wrap within a row, and up and down go to the title button. All controls stay disabled until the
 * fade-in finishes. Buttons reach this object through its singleton Instance: OnGameStart fades
 * out and loads "NormalMode", OnTitle fades out and loads "Title", and OnSelectedStageButton
 * retargets the title button's navigation to the selected column.
 */
using UnityEngine;
using System.Collections.Generic;      // List
using UnityEngine.UI;

/// <summary>
/// ステージ選択の動作
/// </summary>
public class StageSelectCanvasBehaviour : SingletonMonoBehaviour<StageSelectCanvasBehaviour>
{
    /// <summary>
    /// Static, so it survives scene loads; Start copies GameParameter.StageNo into it, and it must
    /// be a valid index (0 to max_stage - 1) for the final Select.
    /// </summary>
    public static int selectedStage;            // 前回選択していたステージ

    public GameObject fadeOutCanvalPrefab;		// フェードアウトプレハブ
    public GameObject fadeInCanvalPrefab;		// フェードインプレハブ

    public GameObject StageSelectButtonPrefab;      //選択ボタンプレハブ
    public GameObject StageSelectButtonClearedPrefab;      //選択ボタンプレハブ
    public GameObject StageSelectButtonNotClearedPrefab;   //未クリアステージのボタンプレハブ

    private Selectable[] m_StageSelectButtons;
    public Button m_ToTitleButton;              // タイトルに戻るボタン

    // Use this for initialization
    void Start () {

        // 直前に選択していたステージを取得
        selectedStage = GameParameter.StageNo;

        //フェードイン開始
        GameObject obj = Instantiate(fadeInCanvalPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        FadeInCanvasBehaviourScript fadeInBehaviour = obj.GetComponent<FadeInCanvasBehaviourScript>();
        fadeInBehaviour.fadeSecond = 0.5f;
        // Controls are turned back on only from this callback, in OnFinishFadeIn.
        fadeInBehaviour.SetEventFinishFade(OnFinishFadeIn);



      
        m_StageSelectButtons = new Selectable[GlobalDefine.max_stage];
        int clearedStage = ConfigManager.Instance.config.clearedStage;
        for(int i = 0; i < GlobalDefine.max_stage; ++i)
        {
            // Ten buttons per row; for example, i = 23 gives column 3 and row 2, placed at (3*80 -
            // 360, -160) = (-120, -160).
            int x = i % 10;
            int y = i / 10;
            
            // 初期化
            GameObject go;

            // Stages below clearedStage use the cleared prefab, the stage equal to it uses the
            // normal prefab, and later stages use the not-cleared prefab.
            if (i < clearedStage)
            {
                go = Instantiate(StageSelectButtonClearedPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            }else if(i==clearedStage)
            {
                go = Instantiate(StageSelectButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            }else
            {
                go = Instantiate(StageSelectButtonNotClearedPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            }

            // Names the objects Stage0, Stage1 and so on.
            go.name = string.Format("Stage{0}", i);

			//ステージ選択ボタンの取得
            m_StageSelectButtons[i] = go.GetComponent<Selectable>();

			// ステージボタンが生成できたら親子付けと位置を設定する
			RectTransform buttonRect = go.GetComponent<RectTransform>();
			// Passing false keeps the local values, so the localPosition set next is relative to
			// this canvas.
			buttonRect.SetParent(this.transform, false);
			buttonRect.localPosition = new Vector3 (x*80-360, -y * 80, 0); //座標設定

			//ステージ番号の設定
            StageButtonBehaviour behaviour = go.GetComponent<StageButtonBehaviour>();
			// The new button's Start runs later, so stageNo is set before it builds its label and
			// before OnClick checks it.
			behaviour.stageNo = i;
        }


        //スティックの選択状態を決定
        for (int i = 0; i < GlobalDefine.max_stage; ++i)
        {
            int x = i % 10;
            int y = i / 10;

            //左右端は反対側へ回り込み、上下はタイトルに戻るボタンへ
            Navigation navigation = new Navigation();
            navigation.mode = Navigation.Mode.Explicit;

            // Wrap-around indexes i + 9 and i - 9 stay in range only when every row is full, which
            // means max_stage must be a multiple of ten.
            if (x == 0)
            {
                navigation.selectOnLeft = m_StageSelectButtons[i + 9];
            }
            else
            {
                navigation.selectOnLeft = m_StageSelectButtons[i - 1];
            }

            if (x == 9)
            {
                navigation.selectOnRight = m_StageSelectButtons[i - 9];
            }
            else
            {
                navigation.selectOnRight = m_StageSelectButtons[i + 1];
            }
            // Vertical moves from any stage leave the grid for the title button;
            // OnSelectedStageButton sets where the title button leads back to.
            navigation.selectOnUp = m_ToTitleButton;
            navigation.selectOnDown = m_ToTitleButton;

            m_StageSelectButtons[i].navigation = navigation;
        }


        //操作できないように
        DisableAllControl();

        // 直前に選択していたステージを選択
        m_StageSelectButtons[selectedStage].Select();       

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    // すべてのコントロールを操作不可に
    private void DisableAllControl()
    {
        Selectable[] ss = GetComponentsInChildren<Selectable>();
        foreach (Selectable s in ss)
        {
            s.interactable = false;
        }
    }

    // すべてのコントロールを操作可能に
    private void EnableAllControl()
    {
        Selectable[] ss = GetComponentsInChildren<Selectable>();
        foreach (Selectable s in ss)
        {
            s.interactable = true;
        }
    }


    //フェードイン終了
    public void OnFinishFadeIn()
    {
        EnableAllControl();
    }


    // ゲーム開始時のフェードアウト終了
    public void OnFinishFadeOutForStart()
    {
        Application.LoadLevel("NormalMode");
    }

    // ゲーム開始
    public void OnGameStart()
    {
        GameObject gameobj = Instantiate(fadeOutCanvalPrefab, Vector3.zero, Quaternion.identity) as GameObject;

        // フェードアウト開始
        FadeOutCanvasBehaviourScript fadeOutBehaviour = gameobj.GetComponent<FadeOutCanvasBehaviourScript>();
        fadeOutBehaviour.SetEventFinishFade(OnFinishFadeOutForStart);
        fadeOutBehaviour.fadeSecond = 0.5f;
        // Disabling after the fade-out starts keeps a second click from starting another fade.
        DisableAllControl();
    }

    // タイトルにもどる
    public void OnTitle()
    {
        GameObject gameobj = Instantiate(fadeOutCanvalPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        // フェードアウト開始
        FadeOutCanvasBehaviourScript fadeOutBehaviour = gameobj.GetComponent<FadeOutCanvasBehaviourScript>();
        fadeOutBehaviour.SetEventFinishFade(OnFinishFadeOutForTitle);
        fadeOutBehaviour.fadeSecond = 0.5f;
        DisableAllControl();
    }

    //フェードアウト終了
    private void OnFinishFadeOutForTitle()
    {
        Application.LoadLevel("Title");
    }

    // 選択したタイミングで呼び出す
    // タイトルに戻るボタンの上下の移動先を選択中の列に合わせる
    public void OnSelectedStageButton(int stage)
    {
        int x = stage % 10;
        Navigation navigation = new Navigation();
        navigation.mode = Navigation.Mode.Explicit;

        // Up from the title button goes to the bottom row and down goes to the top row of the same
        // column; with 30 stages and column 3, these are buttons 23 and 3.
        navigation.selectOnUp = m_StageSelectButtons[GlobalDefine.max_stage - 10 + x];
        navigation.selectOnDown = m_StageSelectButtons[x];
        m_ToTitleButton.navigation = navigation;


    }
}
