using UnityEngine;
using System.Xml;               // XmlDocument
using System.Xml.Serialization; // XmlSerialize

/// <summary>
/// テストシーン用の初期化
/// </summary>
public class TestInitializerBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
