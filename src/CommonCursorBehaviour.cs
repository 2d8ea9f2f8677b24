/*
 * Draws a highlight image over whichever UI object the EventSystem has selected, copying that
 * object's size, world position and scale every frame. The image is hidden when nothing is
 * selected or the selection is inactive in the hierarchy. A dialog that selects a button when it
 * starts, as the file dialogs do with Cancel, therefore brings the cursor onto that button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CommonCursorBehaviour : MonoBehaviour
{
    Image m_Image;
    // Start is called before the first frame update
    void Start()
    {
        m_Image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        GameObject targetObject = EventSystem.current.currentSelectedGameObject;

        if(targetObject == null)
        {
            m_Image.enabled = false;
        }else{

            if(targetObject.activeInHierarchy)
            {
                m_Image.enabled = true;
                RectTransform rt = targetObject.GetComponent<RectTransform>();
                GetComponent<RectTransform>().sizeDelta = rt.sizeDelta;
                transform.position = targetObject.transform.position;
                transform.localScale = targetObject.transform.localScale;
            }else{
                m_Image.enabled = false;
            }
            
        }
    }

    void OnApplicationQuit()
    {
        //editor上から終了した場合に、カーソルスプライトが存在しつづけるので削除する。
        Destroy(gameObject);
    }
}
