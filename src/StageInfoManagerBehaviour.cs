/*
 * Indexes child objects by the stage number parsed from their names and hides them all at Start;
 * GetStageInfo(3) returns the child named "3".
 */
using UnityEngine;
using System.Collections.Generic;

public class StageInfoManagerBehaviour : MonoBehaviour
{
	private Dictionary < int, GameObject > stageInfoMap = new Dictionary< int, GameObject >();

	// Use this for initialization
	void Start ()
	{
		Transform t = transform;
		for(int i=0; i<t.childCount; i++){
			Transform child = t.GetChild (i);
			stageInfoMap[ int.Parse(child.name) ] = child.gameObject;
			child.gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public GameObject GetStageInfo(int stage){
		return stageInfoMap [stage];
	}
}
