/*
 * Runs one stage. Start builds the field from the stage info's map grid, spawns enemies, push
 * blocks, static blocks and the player, and then starts a fade-in. After that, control passes
 * through callbacks. The fade-in end shows the start effect and an optional tutorial dialog. The
 * start end plays BGM and enters Normal, where the Pause button opens a pause dialog. The clear
 * and failure callbacks end in the stage info's OnClear, OnRetry or OnRetire. Other objects read
 * and edit the field through grid helpers that combine the static layer, the moving-object layer,
 * the enemy layer and the currently hidden color block.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class GameManagerBehaviour : SingletonMonoBehaviour<GameManagerBehaviour> {

	/// <summary>
	/// Static so other objects can read it through IsPaused without a reference. It is set true
	/// when a pause, tutorial or retry dialog opens, and false when the pause or tutorial dialog
	/// closes.
	/// </summary>
	static bool s_bPause = false;
	/// <summary>
	/// True from Start until the start effect finishes, then false during play, and true again once
	/// the stage is cleared or failed.
	/// </summary>
	static bool s_bInStage = false;

	enum State {
		FadeIn,
		Start,
		Normal,
		Pause,
		Miss,
		Clear,
		FadeOut,
	}
	/// <summary>
	/// Only Start, Normal and Pause do per-frame work in Update; the other states wait for event
	/// callbacks to move on.
	/// </summary>
	State m_State;

	//-------------------
	public GameObject playerPrefab = null;
	public GameObject enemyPrefab = null;
	public GameObject pauseDialogPrefab = null;
	public GameObject debugPushBlockGridPrefab = null;
	public GameObject debugEnemyGridPrefab = null;
	public GameObject fadeInCanvasPrefab = null;
	public GameObject fadeOutCanvasPrefab = null;
	public GameObject startEffectPrefab = null;
	public GameObject stageClearEffectPrefab = null;
	public GameObject failedEffectPrefab = null;
	public GameObject yesNoDialogPrefab = null;

	public AudioClip SETreasure;
	public AudioClip SEOpenDoor;
	public AudioClip SEClear;
	public AudioClip SEMiss;
	public AudioClip BGM;
	AudioSource m_AudioSource;

	public GameObject PadCursorCanvas;

	/// <summary>
	/// Keyed by grid code. Each child of this object must have a name that parses as an int, which
	/// becomes its key; the children are deactivated and used only as templates for Instantiate.
	/// </summary>
	Dictionary<int, GameObject> BlockPrefabDictionary = new Dictionary<int, GameObject> ();
	/// <summary>
	/// Position i holds the block whose index is i+1, because 0 on the moving-object layer means an
	/// empty cell.
	/// </summary>
	List <PushBlockBehaviour> PushBlockList = new List<PushBlockBehaviour> ();
	FieldInfo fieldInfo = new FieldInfo();

	/// <summary>
	/// -1 means no color is hidden. Otherwise it is the offset from GRID_COLOR_000 of the hidden
	/// color, whose cells become passable and cannot be stood on.
	/// </summary>
	public int hiddenColorBlockIndex = 0;
	/// <summary>
	/// Counted in Start and decremented by ObtainTreasure; reaching 0 plays the door-open sound.
	/// </summary>
	public int treasureCount = 0;

	GameObject m_Player;

	IModeInfo stageInfo;
	
	// 現在、地面に直立していると確定しているプレイヤーのグリッド位置
	Pair<int,int> playerGridPosition;

	public static bool IsPaused(){
		return s_bPause;
	}
	public static bool IsInStage(){
		return s_bInStage;
	}
	// Use this for initialization
	void Start () {
		m_AudioSource = this.GetComponent<AudioSource> ();

		ConfigManager.Instance.config.ApplyCurrent ();

		// Falls back to an object named SampleStageInfo when no StageInfo object exists.
		GameObject stageInfoObject = GameObject.Find ("StageInfo");
		if (stageInfoObject == null) {
			Debug.Log ("not found StageInfo");

			stageInfoObject = GameObject.Find ("SampleStageInfo");
			if (stageInfoObject == null) {
				Debug.Log ("not found SampleStageInfo");
			}
		} 

		stageInfo = stageInfoObject.GetComponent<IModeInfo>();

		Transform parent = this.transform;

		// ブロックと描画オブジェクトの対応づけ
		for( int i = 0; i < parent.childCount; ++i ) {
			Transform child = parent.GetChild(i);

			// int.Parse throws FormatException for a child name that is not a number.
			BlockPrefabDictionary[int.Parse(child.name)] = child.gameObject;
			child.gameObject.SetActive (false);
		}

		// ステージ外を壁に設定しておく
		for (int x = -1; x <= FieldInfo.width; ++x) {
			fieldInfo.SetGrid (x, -1, FieldInfo.GRID_BLOCK_000);
			fieldInfo.SetGrid (x, FieldInfo.height, FieldInfo.GRID_BLOCK_000);
		}
		for (int y = -1; y <= FieldInfo.height; ++y) {
			fieldInfo.SetGrid (-1, y, FieldInfo.GRID_BLOCK_000);
			fieldInfo.SetGrid (FieldInfo.width, y, FieldInfo.GRID_BLOCK_000);
		}

		// ステージ情報の読み込み
		int[,] mapGrid = stageInfo.GetMapGrid ();

		// フィールド情報の初期化
		for (int x = 0; x < FieldInfo.width; ++x) {
			for (int y = 0; y < FieldInfo.height; ++y) {
				fieldInfo.SetGrid (x, y, mapGrid [x, y]);
			}
		}
		treasureCount = 0;

		// プレイヤーの位置
		int playerX = -1;
		int playerY = -1;

		// オブジェクトの生成
		for (int y = 0; y < FieldInfo.height; ++y) {
			for (int x = 0; x < FieldInfo.width; ++x) {
				int grid = fieldInfo.GetGrid (x, y);

				if (grid == FieldInfo.GRID_PLAYER) {
					// プレイヤー
					playerX = x;
					playerY = y;
					fieldInfo.SetGrid (x, y, FieldInfo.GRID_NONE);
				} else if (grid == FieldInfo.GRID_ENEMY_000) {
					// 敵
					fieldInfo.SetGrid (x, y, FieldInfo.GRID_NONE);
					Vector3 worldPosition = FieldInfo.GetWorldPositionFromGridPosition(x,y);
					GameObject enemy = Instantiate (enemyPrefab, worldPosition, Quaternion.identity)as GameObject;
					enemy.SetActive (true);
					// Sends CorrectWorldPosition through the IMapObject event interface so the new
					// object aligns itself to its cell.
					ExecuteEvents.Execute<IMapObject> (enemy, null, delegate(IMapObject target, BaseEventData dummy) {
						target.CorrectWorldPosition();
					} );
				} else if (grid == FieldInfo.GRID_PUSHED_BLOCK) {
					// 移動ブロック
					Vector3 worldPosition = FieldInfo.GetWorldPositionFromGridPosition(x,y);
					GameObject createObject = Instantiate (BlockPrefabDictionary [grid], worldPosition, Quaternion.identity)as GameObject;
					createObject.SetActive (true);
					ExecuteEvents.Execute<IMapObject> (createObject, null, delegate(IMapObject target, BaseEventData dummy) {
						target.CorrectWorldPosition();
					} );
					PushBlockBehaviour pushBlock = createObject.GetComponent<PushBlockBehaviour>();
					PushBlockList.Add (pushBlock);
					// The count taken after Add gives a one-based index: the first block gets 1
					// and sits at PushBlockList[0]. IsBlockEnablePush and PushBlock subtract 1 to
					// get back to the list position.
					int pushBlockIndex = PushBlockList.Count;
					pushBlock.SetBlockIndex(pushBlockIndex);
					fieldInfo.SetGrid (x, y, FieldInfo.GRID_NONE);
					// Any nonzero value on the moving-object layer marks a cell occupied by that
					// push block.
					SetGridOnMovingObjectLayer(x,y,pushBlockIndex);
				} else if (BlockPrefabDictionary.ContainsKey(grid)) {

					// Static blocks, including treasure, stay on the static layer; only their
					// visuals are spawned here.
					if (grid == FieldInfo.GRID_TREASURE_000) {
						treasureCount++;
					}
					GameObject prefab = BlockPrefabDictionary [grid];
					Vector3 worldPosition = FieldInfo.GetWorldPositionFromGridPosition(x,y);

					// z軸はプレイヤー基準にしたいので、1にしてみた
					worldPosition.z = 1.0f;

					GameObject block = Instantiate (prefab, worldPosition, Quaternion.identity)as GameObject;
					block.SetActive (true);
				} else {
					// 透明なブロックだったり
				}
			}
		}
		// プレイヤーがいない可能性？
		if (playerX == -1 || playerY == -1) {
			Debug.Log ("Not Exist Player");
		} else {
			Vector3 worldPosition = FieldInfo.GetWorldPositionFromGridPosition(playerX,playerY);
			m_Player = (GameObject)Instantiate (playerPrefab, worldPosition, Quaternion.identity);
			ExecuteEvents.Execute<IMapObject> (m_Player, null, delegate(IMapObject target, BaseEventData x) {
				target.CorrectWorldPosition();
			} );
		}

		// Starts with every color block visible.
		hiddenColorBlockIndex = -1;

		m_State = State.FadeIn;
		s_bPause = false;
		s_bInStage = true;

		// The fade lasts 0.5 seconds, and OnFinishFadeIn takes over when it ends.
		GameObject fadeCanvas = Instantiate (fadeInCanvasPrefab, Vector3.zero, Quaternion.identity)as GameObject;

		FadeInCanvasBehaviourScript fadeScript = fadeCanvas.GetComponent<FadeInCanvasBehaviourScript> ();
		fadeScript.fadeSecond = 0.5f;
		fadeScript.SetEventFinishFade (OnFinishFadeIn);
	}
	
	// Update is called once per frame
	void Update () {
		switch (m_State) {
		case State.FadeIn:
			break;

		case State.Start:
			StateStart ();
			break;
		case State.Normal:
			StateNormal ();
			break;

		case State.Pause:
			StatePause ();
			break;

		case State.Miss:
			break;

		case State.Clear:
			break;

		case State.FadeOut:
			break;
		}
	}

	public int GetGrid(int x, int y){
		return fieldInfo.GetGrid (x, y);
	}
	public void SetGrid(int x, int y, int g){
		fieldInfo.SetGrid (x, y, g);
	}
	public void SetGridOnMovingObjectLayer(int x, int y, int g){
		fieldInfo.SetGridOnMovingObjectLayer (x, y, g);
	}
	public int GetGridOnMovingObjectLayer(int x, int y){
		return fieldInfo.GetGridOnMovingObjectLayer (x, y);
	}
	/// <summary>
	/// Like the other Vector3 overloads, it converts world x and y to a grid cell first.
	/// </summary>
	public int GetGridOnMovingObjectLayer(Vector3 vPosition){
		Pair<int, int> gridPosition = FieldInfo.GetGridPositionFromWorldPosition (vPosition.x, vPosition.y);
		return fieldInfo.GetGridOnMovingObjectLayer (gridPosition.First, gridPosition.Second);
	}
	public void SetGridOnEnemyLayer(int x, int y, int g){
		fieldInfo.SetGridOnEnemyLayer (x, y, g);
	}
	public int GetGridOnEnemyLayer(int x, int y){
		return fieldInfo.GetGridOnEnemyLayer (x, y);
	}
	public int GetGridOnEnemyLayer(Vector3 vPosition){
		Pair<int, int> gridPosition = FieldInfo.GetGridPositionFromWorldPosition (vPosition.x, vPosition.y);
		return fieldInfo.GetGridOnEnemyLayer (gridPosition.First, gridPosition.Second);
	}
	/// <summary>
	/// A cell can be stood on if it holds a push block. Empty, treasure and door cells cannot be
	/// stood on, and neither can the hidden color. Everything else, including ladders and visible
	/// color blocks, can. For example, with hiddenColorBlockIndex 2, a GRID_COLOR_000+2 cell
	/// returns false.
	/// </summary>
	public bool IsEnableRidingBlock(int x, int y){
		if (GetGridOnMovingObjectLayer (x, y) != 0) {
			return true;
		}

		int grid = GetGrid (x, y);
		switch (grid) {
		case FieldInfo.GRID_NONE:
		case FieldInfo.GRID_TREASURE_000:
		case FieldInfo.GRID_DOOR_000:
			return false;
		}

		// 隠れているブロックか
		if (hiddenColorBlockIndex > -1) {
			if (grid == FieldInfo.GRID_COLOR_000 + hiddenColorBlockIndex) {
				return false;
			}
		}
		return true;
	}
	public bool IsEnableRidingBlock(Vector3 vPosition){
		Pair<int, int> gridPosition = FieldInfo.GetGridPositionFromWorldPosition (vPosition.x, vPosition.y);
		return IsEnableRidingBlock (gridPosition.First, gridPosition.Second);
	}
	/// <summary>
	/// An enemy in the cell also counts as something to stand on.
	/// </summary>
	public bool IsEnableRidingBlockWithEnemy(int x, int y){
		if (GetGridOnEnemyLayer (x, y) != 0) {
			return true;
		}
		return IsEnableRidingBlock(x, y);
	}
	public bool IsEnableRidingBlockWithEnemy(Vector3 vPosition){
		Pair<int, int> gridPosition = FieldInfo.GetGridPositionFromWorldPosition (vPosition.x, vPosition.y);
		return IsEnableRidingBlockWithEnemy (gridPosition.First, gridPosition.Second);
	}
	/// <summary>
	/// A push block stops movement. Empty, treasure, door, ladder and hidden-color cells can be
	/// entered, and every other code blocks. Ladders are the only code that is both passable and
	/// standable.
	/// </summary>
	public bool IsEnableMoving(int x, int y){
		if (GetGridOnMovingObjectLayer (x, y) != 0) {
			return false;
		}

		int grid = GetGrid (x, y);
		switch (grid) {
		case FieldInfo.GRID_NONE:
		case FieldInfo.GRID_TREASURE_000:
		case FieldInfo.GRID_DOOR_000:
		case FieldInfo.GRID_LADDER_000:
			return true;
		}
		// 隠れているブロックか
		if (hiddenColorBlockIndex > -1) {
			if (grid == FieldInfo.GRID_COLOR_000 + hiddenColorBlockIndex) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// An enemy in the cell blocks movement.
	/// </summary>
	public bool IsEnableMovingWithEnemy(int x, int y){
		if (GetGridOnEnemyLayer (x, y) != 0) {
			return false;
		}
		return IsEnableMoving( x, y);
	}
	public bool IsEnableMoving(Vector3 vPosition){
		Pair<int, int> gridPosition = FieldInfo.GetGridPositionFromWorldPosition (vPosition.x, vPosition.y);
		return IsEnableMoving (gridPosition.First, gridPosition.Second);
	}
	public bool IsEnableMovingWithEnemy(Vector3 vPosition){
		Pair<int, int> gridPosition = FieldInfo.GetGridPositionFromWorldPosition (vPosition.x, vPosition.y);
		return IsEnableMovingWithEnemy (gridPosition.First, gridPosition.Second);
	}
	/// <summary>
	/// Requires a diggable block at (x, y), and the cell at y-1 must have no push block and be
	/// empty or the hidden color.
	/// </summary>
	public bool IsEnableDiggable(int x, int y){
		int grid = GetGrid (x, y);
		if (!FieldInfo.IsDiggableBlock (grid)) {
			return false; //	壊れないブロック
		}
		if (GetGridOnMovingObjectLayer(x,y-1) != 0){
			return false;	// 上にオブジェクトがいる
		}
			
		grid = GetGrid (x, y-1);
		if (grid == FieldInfo.GRID_NONE) {
			return true; //	壊す先が穴なら壊せる
		}
		if (hiddenColorBlockIndex > -1) {
			if (grid == FieldInfo.GRID_COLOR_000 + hiddenColorBlockIndex) {
				return true;
			}
		}
		return false;
	}
	public bool IsEnableDiggable(Vector3 vPosition){
		Pair<int, int> gridPosition = FieldInfo.GetGridPositionFromWorldPosition (vPosition.x, vPosition.y);
		return IsEnableDiggable (gridPosition.First, gridPosition.Second);
	}
	/// <summary>
	/// True only for a diggable block that is not currently hidden.
	/// </summary>
	public bool IsDeathPoint(int x, int y){
		int grid = GetGrid (x, y);
		if (!FieldInfo.IsDiggableBlock (grid)) {
			return false;
		}
		if (hiddenColorBlockIndex > -1) {
			if (grid == FieldInfo.GRID_COLOR_000 + hiddenColorBlockIndex) {
				return false;
			}
		}
		return true;
	}
	// 引数は表示グリッドのインデックス（3,4,5,...)
	public void ChangeHidingBlock(int g){
		g -= FieldInfo.GRID_COLOR_000;	// 隠すグリッドのインデックス（0,1,2,...)
		if (hiddenColorBlockIndex == g) {
			hiddenColorBlockIndex = -1;
		} else {
			hiddenColorBlockIndex = g;
		}
	}
	/// <summary>
	/// Only a treasure cell changes. Because the cell is cleared, a second call on the same cell
	/// does not count it twice.
	/// </summary>
	public void ObtainTreasure(int x, int y){
		int grid = GetGrid (x, y);
		if (grid == FieldInfo.GRID_TREASURE_000) {
			SetGrid (x, y, FieldInfo.GRID_NONE);
			treasureCount--;
			m_AudioSource.PlayOneShot (SETreasure);
			if (treasureCount == 0) {
				m_AudioSource.PlayOneShot(SEOpenDoor);
			}
		} 
	}
	public bool IsExistTreasure(){
		return treasureCount > 0;
	}

	public void OutputMovingObjectLayer(){
		fieldInfo.OutputMovingObjectLayer ();
	}

	// 0 の場合は、押せない
	public bool IsBlockEnablePush(int block, int x){
		if (block < 1) {
			return false;
		}
		block--;
		return PushBlockList[block].IsEnablePush(x);
	}
	public void PushBlock(int block, int x){
		if (block < 1) {
			return;
		}
		block--;
		PushBlockList [block].Push (x);
	}

	/// <summary>
	/// Only ladder cells can be held on to.
	/// </summary>
	public bool CanGetCaught(int x, int y){	// 引っ掛かれる部分
		int grid = GetGrid(x, y);
		if (grid == FieldInfo.GRID_LADDER_000) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stores the grid cell of the given world position for GetPlayerGridPosition.
	/// </summary>
	public void SetPlayerPosition(Vector3 position){
		playerGridPosition = FieldInfo.GetGridPositionFromWorldPosition (position.x, position.y);
	}
	public Pair<int,int> GetPlayerGridPosition(){
		return playerGridPosition;
	}

	// ==================================
	// イベントハンドラ
	// ==================================

	// ポーズ画面メニュー
	void OnClosePauseDialog(PauseDialogBehaviour.ClosedState state){
		s_bPause = false;
		m_State = State.Normal;
		Time.timeScale = 1.0f;

		switch (state) {
		case PauseDialogBehaviour.ClosedState.Close:
			SingletonGameObjectBehaviour<SoundManagerBehaviour>.Instance.UnpauseBGM();
			break;
		case PauseDialogBehaviour.ClosedState.Retry:
			Destroy(PadCursorCanvas);
			SingletonGameObjectBehaviour<SoundManagerBehaviour>.Instance.StopBGM();
			stageInfo.OnRetry ();
			break;
		case PauseDialogBehaviour.ClosedState.Retire:
			Destroy(PadCursorCanvas);
			SingletonGameObjectBehaviour<SoundManagerBehaviour>.Instance.StopBGM();
			stageInfo.OnRetire ();
			break;
		case PauseDialogBehaviour.ClosedState.ExitGame:
			Destroy(PadCursorCanvas);
			SingletonGameObjectBehaviour<SoundManagerBehaviour>.Instance.StopBGM();
			Application.Quit ();
			break;
		}
	}

	// フェードインイベント
	public void OnFinishFadeIn(){
		GameObject startEffect = Instantiate (startEffectPrefab, Vector3.zero, Quaternion.identity)as GameObject;
		StartEffectBehaviour startEffectScript = startEffect.GetComponent<StartEffectBehaviour>();
		startEffectScript.SetGameStartEvent (OnFinishStart);

		PlayerBehaviour playerScript = m_Player.GetComponent<PlayerBehaviour>();
		playerScript.OnFinishFadeIn ();


		// 最初にダイアログ表示（チュートリアル用）
		#pragma warning disable 0219	// 変数は代入されているが値が使用されていません
		GameObject tutorialPrefab = stageInfo.GetTutorialDialog ();
		if (tutorialPrefab != null) {
			m_State = State.Pause;
			s_bPause = true;
			Time.timeScale = 0.0f;

			GameObject dialogObject = Instantiate (tutorialPrefab, Vector3.zero, Quaternion.identity)as GameObject;
			PauseDialogBehaviour dialogScript = dialogObject.GetComponent<PauseDialogBehaviour> ();
			dialogScript.SetCloseEvent (OnCloseTutorialDialog);
		}
		#pragma warning restore 0219
	}



	/// <summary>
	/// Restores time but leaves m_State as Pause; OnFinishStart is what sets Normal.
	/// </summary>
	void OnCloseTutorialDialog(PauseDialogBehaviour.ClosedState state){
		s_bPause = false;
		Time.timeScale = 1.0f;
	}

	// ゲームスタートイベント
	public void OnFinishStart(){
		s_bInStage = false;
		m_State = State.Normal;

		SingletonGameObjectBehaviour<SoundManagerBehaviour>.Instance.PlayBGM (BGM);

		PlayerBehaviour playerScript = m_Player.GetComponent<PlayerBehaviour>();
		playerScript.OnStartStage();
	}

	// クリアイベント
	public void OnStageClear(){
		s_bInStage = true;

		GameObject stageClearEffect = Instantiate (stageClearEffectPrefab, Vector3.zero, Quaternion.identity)as GameObject;
		StageClearEffectBehaviour stageClearEffectscript = stageClearEffect.GetComponent<StageClearEffectBehaviour>();
		stageClearEffectscript.AddFinishEvent (OnFinishStageClearEffect);

		SingletonGameObjectBehaviour<SoundManagerBehaviour>.Instance.StopBGM();
		m_AudioSource.PlayOneShot (SEClear);

		m_State = State.Clear;
	}

	void OnFinishStageClearEffect(){
		GameObject fadeCanvas = Instantiate (fadeOutCanvasPrefab, Vector3.zero, Quaternion.identity)as GameObject;
		FadeOutCanvasBehaviourScript fadeScript = fadeCanvas.GetComponent<FadeOutCanvasBehaviourScript> ();
		fadeScript.SetEventFinishFade (OnFinishFadeOutStageClear);
		fadeScript.fadeSecond = 0.5f;
	}
	void OnFinishFadeOutStageClear(){
		SingletonGameObjectBehaviour<SoundManagerBehaviour>.Instance.StopBGM();
		stageInfo.OnClear ();
	}

	/// <summary>
	/// Enters Miss, where Update does nothing. OnFinishFailed then shows the retry prompt.
	/// </summary>
	public void OnFailed(){
		Instantiate (failedEffectPrefab, new Vector3(0,300,0), Quaternion.identity);

		s_bInStage = true;
		m_State = State.Miss;

		SingletonGameObjectBehaviour<SoundManagerBehaviour>.Instance.StopBGM();
		m_AudioSource.PlayOneShot (SEMiss);
	}

	/// <summary>
	/// The yes/no dialog defaults to Yes. Yes leads to a retry and No to a retirement, through
	/// OnCloseDialogOnRetry. Time.timeScale is left unchanged here.
	/// </summary>
	public void OnFinishFailed(){
		GameObject dialogObject = Instantiate (yesNoDialogPrefab, Vector3.zero, Quaternion.identity)as GameObject;

		YesNoDialogBehaviour dialogScript = dialogObject.GetComponent<YesNoDialogBehaviour>();
		dialogScript.SetMessage (LanguageManager.Instance.GetMessage ("sRetryMessage"));
		dialogScript.SetEvent (OnCloseDialogOnRetry);
		dialogScript.SetDefaultYes ();

		s_bPause = true;
	}

	void OnCloseDialogOnRetry(YesNoDialogBehaviour.Result result){
		SingletonGameObjectBehaviour<SoundManagerBehaviour>.Instance.StopBGM();
		if (result == YesNoDialogBehaviour.Result.Yes) {
			Destroy(PadCursorCanvas);
			stageInfo.OnRetry ();
		} else {
			Destroy(PadCursorCanvas);
			stageInfo.OnRetire ();
		}
	}

	// ポーズ画面オープン
	void OpenPauseDialog(GameObject prefab){
		m_State = State.Pause;
		s_bPause = true;
		Time.timeScale = 0.0f;

		GameObject dialogObject = Instantiate (prefab, Vector3.zero, Quaternion.identity)as GameObject;
		PauseDialogBehaviour dialogScript = dialogObject.GetComponent<PauseDialogBehaviour> ();
		dialogScript.SetCloseEvent (OnClosePauseDialog);

		SingletonGameObjectBehaviour<SoundManagerBehaviour>.Instance.PauseBGM();
	}

	void StateStart(){
		// PlayerBehaviour方がやってるので省略
	}

	/// <summary>
	/// The Pause button is polled only in Normal, so it is ignored in every other state.
	/// </summary>
	void StateNormal(){
		// ポーズ画面オープン 
		if (Input.GetButtonDown("Pause")) {
			OpenPauseDialog (stageInfo.GetPauseDialog());
		}
	}

	void StatePause(){
		// ポーズ画面オープンは、OpenPauseDialogで、クローズイベントはOnClosePauseDialog
	}
}
