/*
 * Moves this UI element to the end of its parent's children when it starts, so it is drawn above
 * its siblings.
 */
using UnityEngine;

public class FirstSiblingGUIBehaviour : MonoBehaviour
{
	void Start ()
	{
	    GetComponent<RectTransform>().SetAsLastSibling();
	}
}
