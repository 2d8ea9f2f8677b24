using UnityEngine;

/// <summary>
/// タイトルのカメラ動作
/// </summary>
public class TitleCameraBehaviour : MonoBehaviour {

    private float m_Angle;

	// Use this for initialization
	void Start () {
        m_Angle = 0;
	}
	
	// Update is called once per frame
	void Update () {

        m_Angle += 360.0f/60.0f*Time.deltaTime;

        if(m_Angle>360.0f)
        {
            m_Angle -= 360.0f;
        }
        // カメラを回転させる
        transform.rotation = Quaternion.Euler(0,m_Angle,0);
	}
}
