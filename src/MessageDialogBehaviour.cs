/*
 * Shows a single message with an OK button. The caller sets the text with SetMessage and registers
 * listeners with AddListener. The OK button, the cancel button or "Pause" all lead to OnClose.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// 確認ダイアログ
public class MessageDialogBehaviour : MonoBehaviour
{

	private UnityEvent	m_CloseEvent = new UnityEvent();

	public	Text		m_Text;
	private string cancelButtonName;
	public Button m_OKButton;
	void Start()
	{
		EventSystem.current.SetSelectedGameObject(GameObject.Find("OKButton"));
		// The cancel axis name comes from the current StandaloneInputModule, so it follows
		// whatever input the scene uses.
		cancelButtonName = EventSystem.current.GetComponent<StandaloneInputModule>().cancelButton;
		m_OKButton.Select();
	}

	// メッセージ表示
	public void SetMessage(string mes)
	{
		m_Text.text = mes;
	}

	// ダイアログが閉じたときのイベントを登録する
	public void AddListener(UnityAction ev)
	{
		m_CloseEvent.AddListener(ev);
	}

	// Update is called once per frame
	void Update()
	{
		// ポーズボタンならダイアログを閉じる
		if (Input.GetButtonDown(cancelButtonName) || Input.GetButtonDown("Pause"))
		{
			OnClose();
		}
	}
	// ダイアログを閉じるボタンを押した
	public void OnClose()
	{
		// Listeners run before Destroy, while the dialog object still exists.
		m_CloseEvent.Invoke();
		Destroy(gameObject);
	}
}
