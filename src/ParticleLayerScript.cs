using UnityEngine;

public class ParticleLayerScript : MonoBehaviour {
	public GameObject[] PSList;
	public string layerName = "Effect";
	
	void Awake() {
		for(int i=0; i<PSList.Length; ++i){
			PSList[i].GetComponent<Renderer>().sortingLayerName = layerName;
		}	
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
