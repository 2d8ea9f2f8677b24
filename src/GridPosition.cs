// グリッドを補正するための情報用の構造体
public class GridPosition {
	const int min_offset = -16;
	const int max_offset = 16;

	private int grid;
	private int offset;

	public GridPosition(){
		grid = 0;
		offset = 0;
	}
	/// <summary>
	/// Sets only the grid cell; both constructors start the offset at zero.
	/// </summary>
	public GridPosition(int pos){
		grid = pos;
		offset = 0;
	}
};
