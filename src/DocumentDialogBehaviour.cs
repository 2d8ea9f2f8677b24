/*
 * Shows a help dialog whose title and body text are looked up through LanguageManager, and a
 * toggle that stores whether this dialog should open again. The config flag is read once in Start
 * and written once in OnClose. OnClose is reached from the close button or from the cancel or
 * "Pause" button in Update. OnClose runs the registered listeners and then destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public enum InfoDialogIndex
{
	Edit,
	EditSelect,
}

public class DocumentDialogBehaviour : MonoBehaviour
{
	private string cancelButtonName;

	private UnityEvent	m_CloseEvent = new UnityEvent();
	public	Button		CloseButton;
	public	Toggle		NextToggle;
	public	InfoDialogIndex	OpenDialogIndex;
	public	string			TitleLabel;
	public	string			DocumentString;
	public	Text			labelText;
	public	Text			DocumentText;

	void Start()
	{
		labelText.text		= LanguageManager.Instance.GetMessage(TitleLabel);
		DocumentText.text	= LanguageManager.Instance.GetMessage(DocumentString);
		CloseButton.Select();
		cancelButtonName = EventSystem.current.GetComponent<StandaloneInputModule>().cancelButton;
		// A ticked toggle means the flag is false, so the dialog is not to be opened next time.
		NextToggle.isOn = !ConfigManager.Instance.config.IsOpenDialog(OpenDialogIndex);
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
		// This writes back the inverse of the toggle, matching how Start set it up.
		ConfigManager.Instance.config.SetOpenDialogFlag(OpenDialogIndex, !NextToggle.isOn);
		m_CloseEvent.Invoke();
		Destroy(gameObject);
	}

	public void OnChangeShownDialogToggle(bool bCheck)
	{
	}
}
