/// <summary>
/// Holds the game mode, current stage number and stage data file name in static members. NextStage
/// advances the stage up to 50 and saves the config when the new number reaches or exceeds
/// clearedStage.
/// </summary>
public static class GameParameter {
	/// <summary>
	/// ゲームモード
	/// </summary>
	public enum GameMode {
		Normal,
		Tutorial,
		Edit
	}

	/// <summary>
	/// プレイ、編集モード
	/// </summary>
	public static GameMode gameMode {
		get;
		set;
	}

	// ステージ番号
	private static int _stageNo;
	public static int StageNo {
		get { return _stageNo; }
		set { _stageNo = value; }
	}

	// ステージデータファイル名
	private static string _stageDataFilename;
	public static string stageDataFilename {
		get { return _stageDataFilename; }
		set { _stageDataFilename = value; }
	}

	public static void NextStage(){
		if (StageNo >= 50) {
			return;
		}
		StageNo++;
		// クリアステージ更新
		if (ConfigManager.Instance.config.clearedStage <= StageNo) {
			// セーブしとく
			ConfigManager.Instance.config.clearedStage = StageNo;
			ConfigManager.Instance.SaveConfig ();
		}
	}

}
