using UnityEngine;

public class EnemyDestroyToHide : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnCollisionEnter2D(Collision2D other) {

		EnemyZakoControl.self.DestroyToHide(other.gameObject);

	}

}
