/*
 * Removes the treasure once the grid cell under it no longer holds the treasure value; the cell is
 * found once at Start from the world position.
 */
using UnityEngine;

public class TreasureBehaviour : BaseGameObject {
	
	private int xGrid, yGrid;

	// Use this for initialization
	void Start () {
		Pair<int,int> gridPos = FieldInfo.GetGridPositionFromWorldPosition (transform.position.x, transform.position.y);
		xGrid = gridPos.First;
		yGrid = gridPos.Second;
	}
	
	protected override void DoUpdate(){
		int map = GameManagerBehaviour.Instance.GetGrid (xGrid, yGrid);
		if (map != FieldInfo.GRID_TREASURE_000) {
			Destroy (gameObject);
		}
	}
}
