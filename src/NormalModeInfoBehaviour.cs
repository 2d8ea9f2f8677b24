/*
 * Holds the settings for a normal-mode stage and picks the next scene on start, clear, retire and
 * retry. OnExitModeManageScene reads the stage grid from a CSV resource into mapGrid, which
 * GetMapGrid later hands out. The dialog getters return the configured prefabs, with the tutorial
 * dialog given only while doShowTutorial is set, so a retry skips it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.IO;

public class NormalModeInfoBehaviour : MonoBehaviour, IModeInfo
{
	public GameObject PauseDialogPrefab;
	public GameObject tutorialDialogPrefab;
	public GameObject startDialogPrefab;
	public GameObject clearedDialogPrefab;
	public bool doShowTutorial;
	public string stageFile;

	private int[,] mapGrid = new int[FieldInfo.width,FieldInfo.height];

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnExitModeManageScene(){
		var textAsset = Resources.Load(stageFile) as TextAsset;
		StringReader reader = new StringReader(textAsset.text);

		int y = 0;
		while(reader.Peek() > -1) {
			string line = reader.ReadLine();

			string[] d = line.Split(',');
			if(line.Length == 0)
			{
				continue;
			}
			// Each row fills at most FieldInfo.width cells; a short row leaves the remaining cells
			// with their old values, and reading stops after FieldInfo.height rows. Blank lines
			// are skipped without using a row.
			for (int x = Math.Min (FieldInfo.width, d.Length), i = 0; i < x; i++) {
				mapGrid [i, y] = Int32.Parse (d [i].Trim ());
			}
			y++;
			if (y >= FieldInfo.height) {
				break;
			}
		}
		doShowTutorial = true;
		if (startDialogPrefab == null) {
			Application.LoadLevel ("Game_000");
		} else {
			Application.LoadLevel ("StartEvent");
		}
	}

	public void OnClear(){
		GameParameter.NextStage ();
		if (clearedDialogPrefab != null) {
			Application.LoadLevel ("ClearEvent");
		} else {
			Destroy (gameObject);
			Application.LoadLevel ("NormalMode");
		}
	}

	public void OnRetire(){
		Destroy (gameObject);
		Application.LoadLevel ("StageSelect");
	}

	public void OnRetry(){
		doShowTutorial = false;
		Application.LoadLevel ("Game_000");
	}

	public void OnFinishClearEvent(){
		Destroy (gameObject);
		// After the last stage, play returns to the title and the stage number resets to 0.
		if (GameParameter.StageNo == GlobalDefine.max_stage) {
			Application.LoadLevel ("Title");
			GameParameter.StageNo = 0;
		} else {
			Application.LoadLevel ("NormalMode");
		}
	}

	public GameObject GetTutorialDialog(){
		if (doShowTutorial) {
			return tutorialDialogPrefab;
		}
		return null;
	}

	public GameObject GetPauseDialog(){
		return PauseDialogPrefab;
	}

	public GameObject GetStartDialog(){
		return startDialogPrefab;
	}

	public GameObject GetClearedDialog(){
		return clearedDialogPrefab;
	}

	public int[,] GetMapGrid(){
		return mapGrid;
	}
}
