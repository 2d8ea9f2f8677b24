using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class StageClearEffectBehaviour : MonoBehaviour {
	public UnityEvent m_FinishEvent;

	public StageClearEffectBehaviour() {
	}

	public void AddFinishEvent( UnityAction ev ){
		m_FinishEvent.AddListener (ev);
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void OnFinishAnimation(){
		m_FinishEvent.Invoke ();
		Destroy (gameObject);
	}
}
