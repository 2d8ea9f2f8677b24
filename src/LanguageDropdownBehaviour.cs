/*
 * Fills the attached dropdown with localized language names and writes the selection into the
 * pending config's language. The option order, Japanese then English, must match the table order
 * in LanguageManager, since the selected index is stored directly as the language number.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LanguageDropdownBehaviour : MonoBehaviour {
	public Dropdown m_LanguageDropdown;

	// Use this for initialization
	void Start () {
		m_LanguageDropdown = GetComponent< Dropdown>();
		string[] texts = new string[]{
			"sOptionLanguageJapanese",
			"sOptionLanguageEnglish"
		};
		foreach (string text in texts) {
			Dropdown.OptionData data = new Dropdown.OptionData ();
			data.text = LanguageManager.Instance.GetMessage (text);
			m_LanguageDropdown.options.Add (data);
		}
		m_LanguageDropdown.value = ConfigManager.Instance.configBuffer.language;
		m_LanguageDropdown.captionText.text = m_LanguageDropdown.options [m_LanguageDropdown.value].text;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnChangeLanguage(int index){
		ConfigManager.Instance.configBuffer.language = m_LanguageDropdown.value;
		m_LanguageDropdown.captionText.text = m_LanguageDropdown.options [m_LanguageDropdown.value].text;
	}
}
