using UnityEngine;
using UnityEngine.UI;

public class InputCheckText : MonoBehaviour {
	public KeyCode keyCode;

	Text text;
	// Use this for initialization
	void Start () {
		text = this.GetComponent<Text> ();
		text.text = keyCode.ToString ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (keyCode)) {
			text.color = new Color (1f, 1f, 1f, 1f);
		} else {
			text.color = new Color (0.5f, 0.5f, 0.5f, 1f);
		}
	}
}
