using UnityEngine;
using UnityEngine.Events;

public class StartEffectBehaviour : MonoBehaviour {
	public UnityEvent m_StartGameEvent;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetGameStartEvent(UnityAction ev){
		m_StartGameEvent.AddListener (ev);
	}

	public void OnStartGame(){
		m_StartGameEvent.Invoke ();
	}

	public void OnFinishAnimation(){
		Destroy (gameObject);
	}
}
