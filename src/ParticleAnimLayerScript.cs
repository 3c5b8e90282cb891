/*
 * Puts the listed particle and trail renderers on one sorting layer when the object wakes, and
 * lets callers later set a shared sorting order for them.
 */
using UnityEngine;

public class ParticleAnimLayerScript : MonoBehaviour {
	public GameObject[] PSList;
	public TrailRenderer[] TRList;
	/// <summary>
	/// Read only in Awake, so a later change does not move renderers.
	/// </summary>
	public string layerName = "Effect";
	
	void Awake() {
		for(int i=0; i<PSList.Length; ++i){
			PSList[i].GetComponent<Renderer>().sortingLayerName = layerName;
		}	
		for(int i=0; i<TRList.Length; ++i){
			TRList[i].sortingLayerName = layerName;
		}	
	}
	
	public void ChangeLayer(int sortingOrder)
	{
		for(int i=0; i<PSList.Length; ++i){
			// Every listed renderer gets the same order, so these effects draw at one depth within
			// the layer.
			PSList[i].GetComponent<Renderer>().sortingOrder = sortingOrder;
		}
		for(int i=0; i<TRList.Length; ++i){
			TRList[i].sortingOrder = sortingOrder;
		}
	}
}
