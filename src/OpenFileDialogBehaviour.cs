/*
 * An in-game open-file dialog. Start works out the required extension from the search pattern and
 * fills the list with one panel per matching file. Clicking a panel calls SelectFile and typing
 * calls OnChangePath, and both set m_Path. OK accepts m_Path only when it is non-empty, has no
 * invalid file-name characters and names an existing file; it then reports the combined path
 * through the close event and destroys the dialog. Cancel reports an empty path instead.
 * SetDirectory must be called before the first frame, because Start builds the list only once.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OpenFileDialogBehaviour : MonoBehaviour, IFileDialog
{
	public GameObject FileNamePanelPrefab;
	public GameObject YesNoDialogPrefab;
	public GameObject MessageDialogPrefab;
	public Transform m_FileListContent;
	public InputField m_InputField;
	public Button m_CancelButton;
	public string m_Path;
	private string m_Extension;
	public string m_Directory = ".";
	public string m_SearchPattern = "*.*";
	public enum Result
	{
		Ok,
		Cancel
	}
	[System.Serializable]
	public class CloseEvent:UnityEvent<Result, string>{};
	private CloseEvent m_CloseEvent = new CloseEvent();

	private static char[] invalidChars = Path.GetInvalidFileNameChars();


	// Use this for initialization
	void Start ()
	{
		// For "*.*" this gives ".*", which means any extension is accepted; for "*.txt" it gives
		// ".txt".
		m_Extension = System.IO.Path.GetExtension(m_SearchPattern);
		UpdateFileList();
		m_CancelButton.Select();
	}

	public void SetCloseEvent(UnityAction<OpenFileDialogBehaviour.Result, string> ev)
	{
		m_CloseEvent.AddListener(ev);
	}


	public void SetDirectory(string d)
	{
		SetDirectory(d, "*.*");
	}
	public void SetDirectory(string d, string pattern)
	{
		m_Directory = d;
		m_SearchPattern = pattern;
	}
	// Update is called once per frame
	void Update ()
	{
	}

	void UpdateFileList()
	{
		// remove all
		foreach (Transform child in m_FileListContent) {
			// Destroy takes effect at the end of the frame, so the old panels are still children
			// while the new ones are added.
			GameObject.Destroy(child.gameObject);
		}

		//create file panel
		string[] files = System.IO.Directory.GetFiles(m_Directory, m_SearchPattern);
		foreach (string name in files) {
			
			GameObject panel =  Instantiate(FileNamePanelPrefab) as GameObject;
			panel.GetComponent<RectTransform>().SetParent(m_FileListContent, false);
			FileNamePanelBehaviour script = panel.GetComponent<FileNamePanelBehaviour>();
			script.SetFilePath(name);
			script.Dialog = gameObject;

		}
	}

	void CloseSelectedFile()
	{
		string filePath = Path.Combine(m_Directory, m_Path);
		m_CloseEvent.Invoke(Result.Ok, filePath);
		Destroy(gameObject);
	}
	
	public void OnClickOK()
	{
		if (m_Path == string.Empty) {
			return;
		}

		// The invalid characters include '/', so a name containing a path is rejected and only a
		// bare file name passes.
		if (m_Path.IndexOfAny(invalidChars) >= 0) {
			
				GameObject dialog = (GameObject)Instantiate(MessageDialogPrefab, new Vector3(0,0,0), Quaternion.identity);
				MessageDialogBehaviour dscript = dialog.GetComponent<MessageDialogBehaviour>();
				dscript.SetMessage(
					m_Path +
					LanguageManager.Instance.GetMessage("sInvaliedFileName")
						);
			return;
		}

		if (m_Extension != ".*") {
			if (!System.IO.Path.HasExtension(m_Path)) {
				// With the pattern "*.txt", a typed "save" becomes "save.txt"; a name that already
				// has any extension is kept as it is.
				m_Path = System.IO.Path.ChangeExtension(m_Path, m_Extension);
			}
		}
		string filePath = Path.Combine(m_Directory, m_Path);
		// This dialog accepts only files that already exist. Otherwise it shows a not-found
		// message and stays open.
		if (File.Exists(filePath)) {
			CloseSelectedFile();
			return;
		} else {

			GameObject dialog = (GameObject)Instantiate(MessageDialogPrefab, new Vector3(0,0,0), Quaternion.identity);
			MessageDialogBehaviour dscript = dialog.GetComponent<MessageDialogBehaviour>();
			dscript.SetMessage(
				m_Path +
				LanguageManager.Instance.GetMessage("sNotFoundFile")
					);
			return;
		}

	}

	public void OnClickCancel()
	{
		m_CloseEvent.Invoke(Result.Cancel, string.Empty);
		Destroy(gameObject);
	}

	public void SelectFile(string path)
	{
		m_Path = path;
		m_InputField.text = Path.GetFileName(path);
	}

	public void OnChangePath(string path)
	{
		// The argument is not used; m_Path is taken from the input field's current text.
		m_Path = m_InputField.text;
	}
}
