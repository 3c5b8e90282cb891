using UnityEngine;

public class EffectAutoHideDummy : MonoBehaviour {
	public GameObject targetObj;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	 public  void DestroyMe() {
	}

}
