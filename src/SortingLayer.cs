/*
 * Applies a serialized sorting layer name and order to every Renderer on its GameObject. Awake and
 * OnValidate feed the stored values through the properties, whose setters push them to the
 * renderers. Changes therefore take effect in play, and also in the editor through
 * ExecuteInEditMode.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour {
	
	[SortingLayerAttribute]
	[SerializeField] private string layerName = "Default";
	[SerializeField] private int orderInLayer = 0;
	Renderer _renderer;
	
	
	// Use this for initialization
	void Awake () {
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}
	
	void OnValidate()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	public string LayerName
	{
		get { return layerName;}
		set { layerName = value; 
			foreach(Renderer rend in GetComponents<Renderer>())
			{
				rend.sortingLayerName = layerName;
			}
		}
	}
	
	public int OrderInLayer
	{
		get { return orderInLayer;}
		set { orderInLayer = value; 
			foreach(Renderer rend in GetComponents<Renderer>())
			{
				rend.sortingOrder = orderInLayer;
			}
		}
	}
}
internal class SortingLayerAttribute : PropertyAttribute {}
