/*
 * Asks a yes/no question and reports the answer to a single callback given through SetEvent. Start
 * focuses the No button unless SetDefaultYes was called first. Cancel or "Pause" count as No. Each
 * answer destroys the dialog after the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class YesNoDialogBehaviour : MonoBehaviour
{
	public enum Result
	{
		None,
		Yes,
		No
	}

	public delegate void	YesNoDialogEvent(Result result);
	public	Text	m_Text;
	YesNoDialogEvent m_ExitEvent;
	private string cancelButtonName;

	/// <summary>
	/// Start reads this only once, so SetDefaultYes must be called before Start runs to change the
	/// focus.
	/// </summary>
	private bool	bDefaultNoButton = true;
	void Start()
	{
		if(bDefaultNoButton)
		{
			EventSystem.current.SetSelectedGameObject(GameObject.Find("NoButton"));
		}
		else
		{
			EventSystem.current.SetSelectedGameObject(GameObject.Find("YesButton"));
		}
		cancelButtonName = EventSystem.current.GetComponent<StandaloneInputModule>().cancelButton;
	}
	// Update is called once per frame
	void Update()
	{
		// ポーズボタンならダイアログを閉じる
		if (Input.GetButtonDown(cancelButtonName) || Input.GetButtonDown("Pause"))
		{
			// Cancel or pause is treated as No, so the callback still gets a result.
			OnNoClick();
		}
	}
	// メッセージ表示
	public void SetMessage(string mes)
	{
		m_Text.text = mes;
	}

	// 終了時イベント登録
	public void SetEvent(YesNoDialogEvent ev)
	{
		// A later call replaces the earlier callback. With no callback set, the buttons only close
		// the dialog.
		m_ExitEvent = ev;
	}

	// デフォルトを「はい」ボタンにする
	public void SetDefaultYes()
	{
		bDefaultNoButton = false;
	}

	// はいボタンが押された
	public void OnYesClick()
	{
		// 呼び出し元がいたら結果を通知する
		if( m_ExitEvent != null)
		{
			m_ExitEvent( Result.Yes);
		}
		Destroy(gameObject);
	}

	// いいえボタンが押された
	public void OnNoClick()
	{
		// 呼び出し元がいたら結果を通知する
		if( m_ExitEvent != null)
		{
			m_ExitEvent( Result.No);
		}
		Destroy(gameObject);
	}
}
