using UnityEngine;

public class GameMainCameraBehaviour : MonoBehaviour {
    // Use this for initialization
    void Awake() {
        Application.targetFrameRate = 60;
    }
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            GameManagerBehaviour.Instance.OutputMovingObjectLayer();
        }
    }
}
