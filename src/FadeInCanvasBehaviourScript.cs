/*
 * Plays a fade-in animation whose speed is 1 / fadeSecond, so 0.5 seconds runs at speed 2. When
 * OnFinishFade is called, it notifies the listeners and then destroys its own canvas.
 */
using UnityEngine;
using UnityEngine.Events;

public class FadeInCanvasBehaviourScript : MonoBehaviour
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

	public void OnFinishFade()
	{
			FinishEvent.Invoke();
			Destroy(gameObject);
	}
}
