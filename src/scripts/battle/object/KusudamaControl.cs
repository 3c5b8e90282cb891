using UnityEngine;

public class KusudamaControl : MonoBehaviour {
	public GameObject mainObj;
	public GameObject coinPos;
	public Animator mainAnim;
	public AnimationClip[] animList;

	public void KusudamaEnd(){
		FieldMainControl.self.KusudamaEnd();
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
