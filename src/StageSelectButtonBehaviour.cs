/*
 * Drives a stage-select button that labels itself and picks its look from the saved progress. At
 * Start it shows stageNo + 1 padded to three digits and chooses one of three base sprites by
 * comparing stageNo with the cleared-stage count. A click starts the stage only when it is
 * unlocked, and selecting the button reports its stage to the stage-select canvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;


//ステージ選択の動作スクリプト
using UnityEngine.UI;

public class StageSelectButtonBehaviour : MonoBehaviour, IEventSystemHandler, ISelectHandler
{
    public int stageNo;                         // ステージ番号
    public Sprite[] baseImageSprite;
    
    private Text stageNoText;                   
    private Image baseImage;

    // Use this for initialization
    void Start () {
        //見た目を更新
        stageNoText = transform.FindChild("StageNumber").GetComponent<Text>();
        baseImage = GetComponent<Image>();

        //ステージ番号の設定
        stageNoText.text = string.Format("{0:000}",stageNo + 1);
            
        
        // クリア状態の表示
        int clearedStage = ConfigManager.Instance.config.clearedStage;
        // baseImageSprite needs at least three entries: [1] for cleared stages, [0] for the next
        // playable one, and [2] for locked ones. With clearedStage 3, stages 0 to 2 get [1], stage
        // 3 gets [0], and stage 4 and above get [2].
        if (stageNo < clearedStage)
        {
            baseImage.sprite = baseImageSprite[1];
        }
        else if(stageNo==clearedStage)
        {
            baseImage.sprite = baseImageSprite[0];
        }
        else
        {
            baseImage.sprite = baseImageSprite[2];
        }

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    // クリックされたら
    public void OnClick()
    {
        // 開始できるステージなら
        if(stageNo<=ConfigManager.Instance.config.clearedStage)
        {
            // The stage number is passed to the next scene through GameParameter.StageNo before
            // the fade-out begins.
            GameParameter.StageNo = stageNo;
            SingletonMonoBehaviour<StageSelectCanvasBehaviour>.Instance.OnGameStart();
        }
    }

    // 選択された時
    public void OnSelect(BaseEventData eventData)
    {
        SingletonMonoBehaviour<StageSelectCanvasBehaviour>.Instance.OnSelectedStageButton(stageNo);
    }
}
