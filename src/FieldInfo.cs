/*
 * Holds the tile field: a 20×15 grid of 32-unit cells stored as three integer layers, for terrain,
 * moving objects and enemy markers. Static helpers convert between world positions, with the field
 * centred on the origin and y up, and grid cells, with y growing downward, and measure offsets
 * from cell centres.
 */
using UnityEngine;

public class FieldInfo {
    public const int gridSize = 32;
    public const int width = 20;
    public const int height = 15;

    /// <summary>
    /// Each layer has one padding cell on every side, so coordinates from -1 to width (or height)
    /// are stored.
    /// </summary>
    private const int grid_x_count = width + 2;
    private const int grid_y_count = height + 2;

    // 地形情報
    public const int GRID_NONE = 0;
    public const int GRID_BLOCK_000 = 1;
    public const int GRID_LADDER_000 = 2;
    public const int GRID_COLOR_000 = 3;
    public const int GRID_COLOR_001 = 4;
    public const int GRID_COLOR_002 = 5;
    public const int GRID_COLOR_003 = 6;
    public const int GRID_COLOR_004 = 7;
    public const int GRID_COLOR_005 = 8;
    public const int GRID_ENEMY_000 = 11;
    public const int GRID_PUSHED_BLOCK = 12;
    public const int GRID_DOOR_000 = 13;
    public const int GRID_TREASURE_000 = 14;
    public const int GRID_PLAYER = 15;

    public const int colorBlockCount = 6;

    // レイヤーの数
    public const int layerCount = 7;

    // gridはint[ x , y ]の二次配列
    // 地形情報
    public class LayerInfo {
        /// <summary>
        /// Indexed [x + 1, y + 1], so grid cell (-1, -1) is array element [0, 0].
        /// </summary>
        public int[,] grid = new int[grid_x_count, grid_y_count];
        public LayerInfo() {
            Clear();
        }
        public void Clear() {
            for (var ix = 0; ix < grid_x_count; ++ix) {
                for (var iy = 0; iy < grid_y_count; ++iy) {
                    grid[ix, iy] = 0;
                }
            }
        }
        public int GetGrid(int x, int y) {
            return grid[x + 1, y + 1];
        }
        public void SetGrid(int x, int y, int g) {
            grid[x + 1, y + 1] = g;
        }
    }

    LayerInfo layer = new LayerInfo();
    LayerInfo movingObjectLayer = new LayerInfo();
    LayerInfo enemyLayer = new LayerInfo();

    /// <summary>
    /// Marks row height (x from -1 to width-1) and columns 0 and width (y from -1 to height) as
    /// GRID_BLOCK_000.
    /// </summary>
    public FieldInfo() {
        // 最下段を床にする
        for (var i = -1; i < FieldInfo.width; ++i) {
            layer.SetGrid(i, height, GRID_BLOCK_000);
        }
        // 外周を床にする
        for (var i = -1; i <= FieldInfo.height; ++i) {
            layer.SetGrid(0, i, GRID_BLOCK_000);
            layer.SetGrid(FieldInfo.width, i, GRID_BLOCK_000);
        }
    }

    /// <summary>
    /// Returns the cell's corner, with its top-left in world terms; grid (0, 0) maps to (-320,
    /// 240).
    /// </summary>
    static public Vector3 GetWorldPositionFromGridPosition(int x, int y) {
        return new Vector3(x * FieldInfo.gridSize - FieldInfo.gridSize * FieldInfo.width * 0.5f, -(y * FieldInfo.gridSize - FieldInfo.gridSize * FieldInfo.height * 0.5f), 0.0f);
    }

    static public Pair<int, int> GetGridPositionFromWorldPosition(float x, float y) {
        // Adding one cell before truncating and subtracting it afterward makes positions up to a
        // cell left of or above the field map to -1 instead of 0. For example, x = -330 gives 22,
        // then 0 - 1 = -1.
        var gx = x + FieldInfo.gridSize + FieldInfo.gridSize * FieldInfo.width * 0.5f;
        var gy = -y + FieldInfo.gridSize + FieldInfo.gridSize * FieldInfo.height * 0.5f;
        return new Pair<int, int>((int)(gx / FieldInfo.gridSize) - 1, (int)(gy / FieldInfo.gridSize) - 1);
    }

    /// <summary>
    /// Returns the corner of the containing cell, not its centre.
    /// </summary>
    static public Vector3 SnapGrid(Vector3 vPosition) {
        // 現在位置の取得
        var gridPosition = GetGridPositionFromWorldPosition(vPosition.x, vPosition.y);
        var snaped = GetWorldPositionFromGridPosition(gridPosition.First, gridPosition.Second);
        return snaped;
    }
    public int GetGrid(int x, int y) {
        return layer.GetGrid(x, y);
    }
    public void SetGrid(int x, int y, int g) {
        layer.SetGrid(x, y, g);
    }
    public void SetGridOnMovingObjectLayer(int x, int y, int g) {
        movingObjectLayer.SetGrid(x, y, g);
    }
    public int GetGridOnMovingObjectLayer(int x, int y) {
        return movingObjectLayer.GetGrid(x, y);
    }

    public void SetGridOnEnemyLayer(int x, int y, int g) {
        enemyLayer.SetGrid(x, y, g);
    }
    public int GetGridOnEnemyLayer(int x, int y) {
        return enemyLayer.GetGrid(x, y);
    }
    public static bool IsDiggableBlock(int g) {
        return   (g == FieldInfo.GRID_COLOR_000)
            ||  (g == FieldInfo.GRID_COLOR_001)
            ||  (g == FieldInfo.GRID_COLOR_002)
            ||  (g == FieldInfo.GRID_COLOR_003)
            ||  (g == FieldInfo.GRID_COLOR_004)
            ||  (g == FieldInfo.GRID_COLOR_005);
    }
    /// <summary>
    /// Returns the displacement from the containing cell's centre. For example, (-300, 224) lies in
    /// cell (0, 0) with corner (-320, 240); the raw difference (20, -16) becomes (4, 0), meaning 4
    /// units right of centre and vertically centred.
    /// </summary>
    public static Vector3 GetGridOffset(Vector3 vPosition) {
        var gridPosition = GetGridPositionFromWorldPosition(vPosition.x, vPosition.y);
        var snaped = GetWorldPositionFromGridPosition(gridPosition.First, gridPosition.Second);
        var voffset = vPosition - snaped;
        voffset.x = voffset.x - FieldInfo.gridSize * 0.5f;
        voffset.y = voffset.y + FieldInfo.gridSize * 0.5f;
        return voffset;
    }
    /// <summary>
    /// Logs the moving-object layer without its padding, as one comma-separated line per row.
    /// </summary>
    public void OutputMovingObjectLayer() {
        var str = string.Empty;
        for (var y = 0; y < height; ++y) {
            for (var x = 0; x < width; ++x) {
                str = str + GetGridOnMovingObjectLayer(x, y) + ",";
            }
            str = str + "\n";
        }
        Debug.Log(str);
    }
}
