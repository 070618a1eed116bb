/*
 * On Awake, applies the configured sorting layer name and order to this object's Renderer.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {

	//レイヤー
	public int sortingOrder;
	//layer名でレイヤーが変更できます
	public string sortingLayerName = "Effect";

	void Awake(){
		GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		GetComponent<Renderer>().sortingOrder = sortingOrder;
	}
}
