using UnityEngine;
using UnityEngine.UI;

public class MultiLanguageTextBehaviour : MonoBehaviour {
	private Text m_Text;
	private string sourceText;

	// Use this for initialization
	void Start ()
	{
		m_Text = GetComponent< Text >();
		sourceText = m_Text.text;
		UpdateText ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void UpdateText(){
		m_Text.text = LanguageManager.Instance.GetMessage (sourceText);
	}
}
