/*
 * Runs the pause menu as a small state machine driven from Update. Pressing the cancel or Pause
 * button closes it, while the Retry, Retire and Exit buttons first open a yes/no confirmation.
 * While a confirmation is open, every Selectable in the menu is made non-interactable and the
 * state is Dialog, so Update ignores cancel input. A No answer restores the controls and reselects
 * the button that opened the confirmation. Results reach the outside only through m_CloseEvent,
 * which is invoked with a ClosedState, in most cases just before the menu destroys itself.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/*
 * ポーズダイアログ
 * 
 * ポーズ画面の動作
 * 　外との連携はコールバックによる
 * 
 */
public class PauseDialogBehaviour : MonoBehaviour 
{
	//閉じた時のコールバック
	[System.Serializable]
	public class CloseEvent:UnityEvent<ClosedState>{}

	/// <summary>
	/// Value handed to close listeners: Close is 0, and Retry, Retire and ExitGame follow as 1, 2
	/// and 3.
	/// </summary>
	public enum ClosedState : int
	{
		Close=0,
		Retry,
		Retire,
		ExitGame,
	};

	//処理状態
	enum State : int
	{
		Opened,
		Normal,
		Dialog,
		Closed,
	};

	public GameObject YesNoDialogPrefab;    //yes/no選択ダイアログ
	public CloseEvent m_CloseEvent = null;	//ポーズメニューの終了コールバック


	//ダイアログの処理状態
	private State m_State;
	private int m_Count;
	
	private string cancelButtonName;	//キャンセルボタンの名前
	
	// Use this for initialization
	void Start () {
		
		m_State = State.Opened;
		
		// Gives pad focus to whatever scene object is named CloseButton; the name is searched
		// across the whole scene, not only under this menu.
		EventSystem.current.SetSelectedGameObject (GameObject.Find("CloseButton"));
		// Keeps the axis name the EventSystem's StandaloneInputModule uses for cancel, so Update
		// reacts to the same button the UI does.
		cancelButtonName = EventSystem.current.GetComponent<StandaloneInputModule> ().cancelButton;	//キャンセルボタンの名前を取得

	}
	
	// Update is called once per frame
	void Update () {
	
		switch (m_State) {
		case State.Opened:
			// m_Count starts at zero, so the first Opened frame takes it to -1 and switches to
			// Normal; cancel and Pause are only read from the next frame on.
			m_Count--;
			if (m_Count <= 0) {
				m_State = State.Normal;
			}                        
			break;
		case State.Normal:
			if (Input.GetButtonDown (cancelButtonName) || Input.GetButtonDown ("Pause")) {
				//キャンセルボタンが押されたとき、メニューを閉じる
				OnClose ();
			}
			break;
		case State.Dialog:
			//ダイアログを開いている時は動作しない
			break;
		case State.Closed:
			m_Count--;
			if(m_Count<=0){
				Destroy(this.gameObject);
			}
			break;
		}


	}

    /// <summary>
    /// yes/noダイアログの表示
    /// </summary>
    private void OpenYesNoDialog(string mes, YesNoDialogBehaviour.YesNoDialogEvent ev)
    {
        GameObject dialogObject = Instantiate(YesNoDialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        YesNoDialogBehaviour dialogBehaviour = dialogObject.GetComponent<YesNoDialogBehaviour>();
        dialogBehaviour.SetMessage(mes);
        dialogBehaviour.SetEvent(ev);

        // With the state at Dialog, Update skips input until a result callback either sets Normal
        // again or destroys the menu.
        m_State = State.Dialog;
    }
    public void SetCloseEvent(UnityAction<ClosedState> ev)
    {
        m_CloseEvent.AddListener(ev);
    }
	
	public void OnClose()
	{
		//閉じる
		m_CloseEvent.Invoke(ClosedState.Close);
		Destroy(this.gameObject);
	}

	public void OnRetry()
	{
        // Locks the menu's buttons first, so the player cannot click another pause option while
        // the confirmation is up.
        DisableAllControl();
        // やり直しの確認
        OpenYesNoDialog(LanguageManager.Instance.GetMessage("sPauseRetryMessage"), OnCloseDialogOnRetry);

    }
    private void OnCloseDialogOnRetry(YesNoDialogBehaviour.Result result)
    {
        if (result == YesNoDialogBehaviour.Result.Yes)
        {
            //やり直し確定の処理呼び出し
            m_CloseEvent.Invoke(ClosedState.Retry);

            Destroy(this.gameObject);
        }
        else
        {
            // On No, the controls come back and focus returns to the object named RetryButton, so
            // the pad resumes on the button that was pressed.
            EnableAllControl();
            m_State = State.Normal;
            EventSystem.current.SetSelectedGameObject(GameObject.Find("RetryButton"));
        }
    }
        
	public void OnRetire()
	{
        DisableAllControl();

		// ステージのリタイヤ
        OpenYesNoDialog(LanguageManager.Instance.GetMessage("sPauseRetireMessage"), OnCloseDialogOnRetire);
    }

    private void OnCloseDialogOnRetire(YesNoDialogBehaviour.Result result)
    {
        if (result == YesNoDialogBehaviour.Result.Yes)
        {
            //リタイヤ確定の処理呼び出し
            m_CloseEvent.Invoke(ClosedState.Retire);

            Destroy(this.gameObject);
            
            return;
        }

        EnableAllControl();
        m_State = State.Normal;
        EventSystem.current.SetSelectedGameObject(GameObject.Find("RetireButton"));
    }

    //ゲームを終了する
    public void OnExit()
	{
        DisableAllControl();

		//ゲームの終了
		OpenYesNoDialog(LanguageManager.Instance.GetMessage("sPauseExitMessage"),OnCloseDialogOnExit);
    }

    //ゲームを終了する
    private void OnCloseDialogOnExit (YesNoDialogBehaviour.Result result)
    {
        if (result == YesNoDialogBehaviour.Result.Yes)
        {
            //ゲーム終了
            m_CloseEvent.Invoke(ClosedState.ExitGame);
            // Unlike Retry and Retire, a Yes here does not destroy the menu; it returns with the
            // controls still disabled and the state still Dialog.
            return;
        }

        EnableAllControl();
        m_State = State.Normal;
        EventSystem.current.SetSelectedGameObject(GameObject.Find("ExitButton"));

    }

    // すべてのコントロールを操作不可に
    private void DisableAllControl()
    {
        // Gathers the active Selectables on this object and its children, which are the pause
        // buttons that DisableAllControl and EnableAllControl toggle as a group.
        Selectable[] ss = GetComponentsInChildren<Selectable>();
        foreach(Selectable s in ss)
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


}
