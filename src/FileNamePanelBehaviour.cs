/*
 * One entry in a file dialog's list. It shows a file's name and, when clicked, sends that name
 * through ExecuteEvents to every IFileDialog component on Dialog.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FileNamePanelBehaviour : MonoBehaviour
{
	public Text m_Text;
	public GameObject Dialog;
	private string m_Path;
	// Use this for initialization
	void Start ()
	{
	}

	public void SetFilePath(string path)
	{
		// Only the file name is kept; the dialog joins it with its own directory later.
		m_Path = Path.GetFileName(path);
		m_Text.text = m_Path;	
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void OnClick()
	{
		ExecuteEvents.Execute<IFileDialog>(Dialog, null, (target, dummy) => target.SelectFile(m_Path));
	}
}
