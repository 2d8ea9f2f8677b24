using UnityEngine;
using UnityEngine.EventSystems;

public class ModeManagerBehaviour : MonoBehaviour
{
	public StageInfoManagerBehaviour stageInfoManager;

	void Start ()
	{
		GameObject originStageInfo = stageInfoManager.GetStageInfo (GameParameter.StageNo);
		GameObject stageIndo = (GameObject)Instantiate (originStageInfo, Vector3.zero, Quaternion.identity);
		stageIndo.name = "StageInfo";
		stageIndo.SetActive (true);
		ExecuteEvents.Execute<IModeInfo> (stageIndo, null, delegate (IModeInfo target, BaseEventData dummy) {
			target.OnExitModeManageScene ();
		});
		DontDestroyOnLoad (stageIndo);
	}

	void Update ()
	{
				
	}
}
