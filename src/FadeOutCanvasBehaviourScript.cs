/*
 * The fade-out counterpart of the fade-in canvas: fadeSecond sets the animator speed in Start, and
 * OnEndFadeOut notifies the listeners. This canvas is not destroyed, so it stays in place after
 * the fade ends.
 */
using UnityEngine;
using UnityEngine.Events;

public class FadeOutCanvasBehaviourScript : MonoBehaviour
{
	public UnityEvent FinishEvent;
	public float fadeSecond = 1.0f;
	private Animator m_Animator;
	
    void Start()
    {
        m_Animator = GetComponent<Animator>();
		m_Animator.speed = 1.0f / fadeSecond;
    }

	public void SetEventFinishFade(UnityAction ev)
	{
		FinishEvent.AddListener(ev);
	}

    void Update()
    {
        
    }

	public void OnEndFadeOut()
	{
			FinishEvent.Invoke();
	}
}
