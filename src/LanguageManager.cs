/*
 * Loads one message table per language at construction and answers lookups from the table picked
 * by the applied config's language. The list index is the language number, so Japanese is 0 and
 * English 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageManager
{
	public static LanguageManager Instance = new LanguageManager();
	private List< MessageTable > m_MessageTable = new List< MessageTable >();

	public LanguageManager(){
		Initialize ();
	}

	private void Initialize(){
		m_MessageTable.Clear ();
		string[] tableName = new string[]{
			"Language/japanese",
			"Language/English"
		};
		foreach (string name in tableName) {
			MessageTable table = new MessageTable ();
			table.Load (name);
			m_MessageTable.Add (table);
		}
	}

	public string GetMessage(string src){
		return m_MessageTable [ConfigManager.Instance.config.language].GetMessage (src);
	}

	/// <summary>
	/// Refreshes every active MultiLanguageTextBehaviour in the scene after a language change.
	/// </summary>
	public void UpdateAllMultiLanguageText(){
		MultiLanguageTextBehaviour[] targetComponents = GameObject.FindObjectsOfType<MultiLanguageTextBehaviour> ();
		foreach (MultiLanguageTextBehaviour component in targetComponents) {
			component.UpdateText ();
		}
	}
}
