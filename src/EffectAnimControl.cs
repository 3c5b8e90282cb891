using UnityEngine;

public class EffectAnimControl : MonoBehaviour {

	public Animator animMain;
	public SpriteRenderer[] spriteMain;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
