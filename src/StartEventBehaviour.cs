/*
 * Runs the pre-stage screen. Start locates the StageInfo object (or SampleStageInfo instead),
 * creates the mode's start dialog, plays its BGM if the dialog carries an AudioClipHolder with a
 * clip, and starts a fade-in. From there a state machine moves from FadeIn to Wait to FadeOut: the
 * fade-in callback enters Wait, a trigger of either dig key starts the fade-out, and the fade-out
 * callback stops the BGM and loads "Game_000".
 */
using UnityEngine;

/// <summary>
/// スタート時のイベント動作
/// </summary>
public class StartEventBehaviour : MonoBehaviour {

    // ステージ情報
    IModeInfo stageInfo;                            //モード情報の取得

    public GameObject FadeInCanvasPrefab;           //フェードインの開始
    public GameObject FadeOutCanvasPrefab;          //フェードアウトの設定

    // 内部変数

    enum State : int
    {
        FadeIn,         //フェードイン中
        Wait,           //入力待ち
        FadeOut,        //フェードアウト中
    }

    private State m_State;
    private VirtualInputDevice m_InputDevice = new VirtualInputDevice();    

	// Use this for initialization
	void Start ()
	{
        // ステージ情報の取得
        GameObject stageInfoObj = GameObject.Find("StageInfo");
        if(stageInfoObj==null)
        {
            // ステージ情報が見つからなかったとき(デバッグモードの時)はサンプルステージが再生されるように

            Debug.Log("not found StageInfo");
            // When no StageInfo object exists, the sample stage info is used in its place.
            stageInfoObj = GameObject.Find("SampleStageInfo");

            if (stageInfoObj==null)
            {
                Debug.Log("not found SampleStageInfo");

            }
        }

        // データの設定
        stageInfo = stageInfoObj.GetComponent<IModeInfo>();
        

        //ダイアログプレハブの生成
        GameObject dialogObj = Instantiate(stageInfo.GetStartDialog(), Vector3.zero, Quaternion.identity) as GameObject;



        //  曲情報の取得
        AudioClipHolder clipHolder = dialogObj.GetComponent<AudioClipHolder>();

        //　曲情報が設定されていたら、曲を設定
        if (clipHolder)
        {
            AudioClip clip = clipHolder.audioClip;
            if (clip)
            {
                // Also cycles to the sound manager's next BGM player.
                SoundManagerBehaviour.Instance.PlayBGM(clip);
            }
        }

        //フェードイン開始
        GameObject obj = Instantiate(FadeInCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        FadeInCanvasBehaviourScript fadeInBehaviour = obj.GetComponent<FadeInCanvasBehaviourScript>();
        fadeInBehaviour.fadeSecond = 0.5f;
        fadeInBehaviour.SetEventFinishFade(OnFinishFadeIn);

        // 状態の初期化
        m_State = State.FadeIn;
	}
	
	// Update is called once per frame
	void Update () {

        // The virtual input device is updated every frame in every state, before the switch reads
        // it.
        m_InputDevice.Update();

        switch (m_State)
        {
            case State.FadeIn:

                break;
            case State.Wait:
                StateWait();
                break;
            
            case State.FadeOut:
                break;

        }
	}

    //フェードイン終了
    private void OnFinishFadeIn()
    {
        m_State = State.Wait;
    }

    //フェードアウト終了
    private void OnFinishFadeOut()
    {
        SoundManagerBehaviour.Instance.StopBGM();
        Application.LoadLevel("Game_000");
    }


    private void StateWait()
    {
        // Aショット　or Pause が操作されたら　ステージ開始
        uint t = m_InputDevice.GetTriggeredBits();
        // Either dig key being triggered is enough; the mask tests both bits at once.
        if ((t & (VirtualKeyCode.bit_DigRight | VirtualKeyCode.bit_DigLeft))!=0)
        {
            //フェードアウト開始
            m_State = State.FadeOut;
            GameObject obj = Instantiate(FadeOutCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            FadeOutCanvasBehaviourScript fadeOutBehaviour = obj.GetComponent<FadeOutCanvasBehaviourScript>();
            // When the fade-out finishes, OnFinishFadeOut stops the BGM before the next scene
            // loads.
            fadeOutBehaviour.SetEventFinishFade(OnFinishFadeOut);
            fadeOutBehaviour.fadeSecond = 0.5f;
        }
    }

}
