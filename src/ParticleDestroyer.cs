using UnityEngine;

public class ParticleDestroyer : MonoBehaviour {
	private ParticleSystem m_ParticleSystem;
	// Use this for initialization
	void Start () {
		m_ParticleSystem = this.GetComponent<ParticleSystem> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!m_ParticleSystem.IsAlive ()) {
			Destroy (gameObject);
		}
	}
}
