/*
 * Drives a stage-select button. At Start it writes stageNo + 1 into the child "StageNumber" text.
 * A click starts the stage only when stageNo is at most the cleared-stage count from the config:
 * it stores the number in GameParameter.StageNo and asks the stage-select canvas to fade out.
 * Selecting the button reports its stage so the canvas can update navigation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//ステージボタンの動作スクリプト


public class StageButtonBehaviour : MonoBehaviour , ISelectHandler , IEventSystemHandler
{
    public int stageNo;                 // ステージ番号

    private Text stageNoText;

    // Use this for initialization
    void Start () {
        //見た目を更新
        stageNoText = transform.FindChild("StageNumber").GetComponent<Text>();
        // Shows a 1-based number padded to three digits, so stageNo 4 displays as "005".
        stageNoText.text = string.Format("{0:000}",stageNo + 1);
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
            GameParameter.StageNo = stageNo;
            SingletonMonoBehaviour<StageSelectCanvasBehaviour>.Instance.OnGameStart();  //ステージ選択処理に通知
        }
    }

    // 選択された時
    public void OnSelect(BaseEventData eventData)
    {
        SingletonMonoBehaviour<StageSelectCanvasBehaviour>.Instance.OnSelectedStageButton(stageNo);
    }

}
