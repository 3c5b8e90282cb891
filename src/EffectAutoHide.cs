using UnityEngine;

public class EffectAutoHide : MonoBehaviour {
	public GameObject targetObj;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	 public  void DestroyMe() {
		if(targetObj != null){
		    if(targetObj.activeSelf){
			    targetObj.SetActive(false);
			}
		}else{
		    if(this.gameObject.activeSelf){
			    this.gameObject.SetActive(false);
			}
		}
	}

}
