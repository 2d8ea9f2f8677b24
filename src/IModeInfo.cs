/*
 * Lets a mode handle scene exit, clear, retire and retry events. It also supplies its dialog
 * objects and an int[,] map grid.
 */
using UnityEngine;
using UnityEngine.EventSystems;


// EditSceneManageから渡される情報を取得するインターフェース
public interface IModeInfo : IEventSystemHandler
{
	// シーンが終了するときに呼ばれる
	void	OnExitModeManageScene();

	// 完成ボタンを押した
	void OnClear();

	// リタイアボタンを押した
	void OnRetire();

	// リトライボタンを押した
	void OnRetry();

	//クリアしたときの処理が終わったときに呼ばれる
	void OnFinishClearEvent();

	GameObject GetTutorialDialog();

	GameObject GetPauseDialog();

	GameObject	GetStartDialog();

	GameObject	GetClearedDialog();

	int[,] 	GetMapGrid();
}
