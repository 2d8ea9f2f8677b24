/*
 * Tests a box whose top-left corner is position+offset and which extends size.x right and size.y
 * down. IsOnMoveMapObject reports any overlapping 2D collider in layerMask, and OnDrawGizmos draws
 * the same box around its centre.
 */
using UnityEngine;

public class MapCollisionCheckerBehaviour : MonoBehaviour {
	public Vector2 offset;
	public Vector2 size;
	public LayerMask layerMask;
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnDrawGizmos() {
		Gizmos.color = new Color (1f, 0f, 0f, 0.5f);
		Vector3 pos = transform.position;
		pos.x += offset.x + size.x / 2f;
		pos.y += offset.y - size.y / 2f;
		Gizmos.DrawWireCube (pos, size);
	}

	public bool IsOnMoveMapObject(){
		Vector2 pos1 = new Vector2 (transform.position.x + offset.x, transform.position.y + offset.y);
		Vector2 pos2 = new Vector2 (pos1.x+size.x, pos1.y-size.y);
		Collider2D col = Physics2D.OverlapArea (pos1, pos2, layerMask);
		return col != null;
	}
}
