/*
 * Receives the path of a file picked in a file dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public interface IFileDialog : IEventSystemHandler
{
	void SelectFile(string path);
}
