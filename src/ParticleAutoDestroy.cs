using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour {
 
	public ParticleSystem PSmain;

	public GameObject targetObj;

	public GameObject[] SubPS;

	// Use this for initialization
	void Awake () {

		GetComponent<Renderer>().sortingLayerName = "Effect";
		for(int i = 0;i < SubPS.Length;++i){
			SubPS[i].GetComponent<Renderer>().sortingLayerName = "Effect";
		}
		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if(!PSmain.isPlaying){

			if(targetObj == null){
				Destroy(this.gameObject);
			}else{
				Destroy(targetObj);
			}

		}

	}
}
