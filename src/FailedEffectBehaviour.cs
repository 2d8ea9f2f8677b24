/*
 * Drops the object under constant gravity to y = 0, then bounces it back up at half its speed on
 * each contact, notifying the game manager on the first contact only.
 */
using UnityEngine;

public class FailedEffectBehaviour : MonoBehaviour {
    float ySpeed;
    float yAcc;
	Animator m_Animator;
    bool bTouchDown;
    public UnityEngine.Events.UnityEvent m_Event;

	// Use this for initialization
	void Start () {
        ySpeed = -100.0f;
        // Downward acceleration of 640 units per second squared, added to ySpeed each frame scaled
        // by deltaTime.
        yAcc = -10.0f * 64;
        bTouchDown = false;
	}
	
	// Update is called once per frame
	void Update () {
        var vPosition = transform.position;

        vPosition.y += ySpeed * Time.deltaTime;
        ySpeed += yAcc * Time.deltaTime;

        if (vPosition.y <= 0.0f) {
            vPosition.y = 0.0f;
            if (!bTouchDown) {
                bTouchDown = true;
                GameManagerBehaviour.Instance.OnFinishFailed();
            }
            // For example, a contact at -300 units/s leaves at 150 upward.
            ySpeed = -ySpeed * 0.5f;
        }

        transform.position = vPosition;
    }

    public void OnFinishAnimation() {
        Destroy(gameObject);
    }
}
