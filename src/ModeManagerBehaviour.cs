/*
 * At start, clones the stage info object for GameParameter.StageNo as an active "StageInfo", calls
 * OnExitModeManageScene on its IModeInfo handlers, and keeps it alive across scene loads.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ModeManagerBehaviour : MonoBehaviour
{
	public StageInfoManagerBehaviour stageInfoManager;

	void Start ()
	{
		GameObject originStageInfo = stageInfoManager.GetStageInfo (GameParameter.StageNo);
		GameObject stageInfo = (GameObject)Instantiate (originStageInfo, Vector3.zero, Quaternion.identity);
		stageInfo.name = "StageInfo";
		stageInfo.SetActive (true);
		ExecuteEvents.Execute<IModeInfo> (stageInfo, null, delegate (IModeInfo target, BaseEventData dummy) {
			target.OnExitModeManageScene ();
		});
		DontDestroyOnLoad (stageInfo);
	}

	void Update ()
	{
				
	}
}
