/*
 * Shows the sprite only while the enemy layer marks its cell as occupied; the cell is computed
 * once in Start, so later movement does not change which cell is watched.
 */
using UnityEngine;

public class EnemyGridRenderBehaviour : MonoBehaviour {

    int m_xGrid;
    int m_yGrid;

    SpriteRenderer m_Render;
    void Start() {
        m_Render = GetComponent<SpriteRenderer>();
        var gridPosition = FieldInfo.GetGridPositionFromWorldPosition(transform.position.x, transform.position.y);
        m_xGrid = gridPosition.First;
        m_yGrid = gridPosition.Second;
    }

    // Update is called once per frame
    void Update() {
        m_Render.enabled = GameManagerBehaviour.Instance.GetGridOnEnemyLayer(m_xGrid, m_yGrid) != 0;
    }
}
