using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// パッド操作用ダイアログ
/// </summary>
public class PadDialogBehaviour : MonoBehaviour {

    /// <summary>
    /// 前回選択していたもの
    /// </summary>
    Selectable m_CurrentSelected;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // マウスクリックされると、currentSelectedGameObjectがnullになってしまうので退避
        GameObject go = EventSystem.current.currentSelectedGameObject;
        if (go == null && m_CurrentSelected != null && m_CurrentSelected.isActiveAndEnabled)
        {
            m_CurrentSelected.Select();
        }

        go = EventSystem.current.currentSelectedGameObject;
        if (go != null)
        {
            m_CurrentSelected = go.GetComponent<Selectable>();
        }

	}
}
