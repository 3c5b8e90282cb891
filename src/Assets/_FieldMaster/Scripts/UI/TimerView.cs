/*
 * Counts waittime down each frame and, once it reaches zero, hides every target object and sets
 * itself to -1.
 */
using UnityEngine;

public class TimerView : MonoBehaviour {

	public GameObject[] target;
	public float waittime = -1;

	// Update is called once per frame
	private void Update () {
		if(waittime >= 0){
			waittime -= Time.deltaTime;
			if(waittime <= 0){
				for(int i = 0; i < target.Length; i++) target[i].SetActive(false);
				waittime = -1;
			}
		}
	}
}
