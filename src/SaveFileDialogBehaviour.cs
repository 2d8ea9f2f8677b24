/*
 * An in-game save-file dialog built like the open dialog, with the same file list, name checks and
 * extension handling. The difference is that an existing file brings up an overwrite prompt
 * instead of being required. A new name closes the dialog at once with Ok and the combined path.
 * An existing name closes it only after the YesNo dialog is answered Yes. Cancel reports an empty
 * path, and SetDirectory must be called before Start, because the list is built only there.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SaveFileDialogBehaviour : MonoBehaviour, IFileDialog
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
		// For "*.*" this gives ".*", which means no extension is forced onto the name.
		m_Extension = System.IO.Path.GetExtension(m_SearchPattern);
		UpdateFileList();
		m_CancelButton.Select();
	}

	public void SetCloseEvent(UnityAction<SaveFileDialogBehaviour.Result, string> ev)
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
			// The old panels are destroyed at the end of the frame, after the new ones are added.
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

	void OnCheckFileOverWrite(YesNoDialogBehaviour.Result result)
	{
		// A No answer returns without closing, so the dialog stays open for another name.
		if(result == YesNoDialogBehaviour.Result.Yes)
		{
			CloseSelectedFile();
		}

		return;
	}
	
	public void OnClickOK()
	{
		if (m_Path == string.Empty) {
			return;
		}

		// The invalid characters include '/', so only a bare file name passes.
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
				// With the pattern "*.sav", a typed "slot1" becomes "slot1.sav" before it is
				// joined to m_Directory.
				m_Path = System.IO.Path.ChangeExtension(m_Path, m_Extension);
			}
		}
		string filePath = Path.Combine(m_Directory, m_Path);
		// Nothing is written here; the YesNo dialog decides, and OnCheckFileOverWrite closes the
		// dialog only on Yes.
		if (File.Exists(filePath)) {

			GameObject dialog = (GameObject)Instantiate(YesNoDialogPrefab, new Vector3(0,0,0), Quaternion.identity);
			YesNoDialogBehaviour dscript = dialog.GetComponent<YesNoDialogBehaviour>();
			dscript.SetMessage(
				Path.GetFileName(filePath)+
				LanguageManager.Instance.GetMessage("sCheckOverWriteFile")
			);
			dscript.SetEvent(OnCheckFileOverWrite);
		} else {
			CloseSelectedFile();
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
