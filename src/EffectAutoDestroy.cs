using UnityEngine;

public class EffectAutoDestroy : MonoBehaviour {
	public GameObject targetObj;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	 public  void DestroyMe() {
		if(targetObj != null){
		    Destroy(targetObj);
		}else{
			Destroy(this.gameObject);
		}
	}

}
