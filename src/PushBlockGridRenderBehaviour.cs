/*
 * Shows its sprite only while the manager's moving-object layer holds a non-zero value at the cell
 * this object occupied at Start, such as a push block resting or falling there.
 */
using UnityEngine;

public class PushBlockGridRenderBehaviour : MonoBehaviour
{
    private int m_xGrid;
    private int m_yGrid;
    private SpriteRenderer m_Render;

    // Use this for initialization
    void Start()
    {
        m_Render = this.GetComponent<SpriteRenderer>();
        Pair<int, int> cur = FieldInfo.GetGridPositionFromWorldPosition( transform.position.x,  transform.position.y);
        m_xGrid = cur.First;
        m_yGrid = cur.Second;
	}

    void Update()
    {
        m_Render.enabled = ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGridOnMovingObjectLayer( m_xGrid, m_yGrid ) == 0 ) ? false : true;
    }
}
