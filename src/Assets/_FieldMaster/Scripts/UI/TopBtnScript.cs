/*
 * On each physics step, shows btnObj[1] while MainGameControl.self.TrophyGetCheck is set and
 * btnObj[0] otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopBtnScript : MonoBehaviour {
	
	public GameObject[] btnObj;

	public Dictionary<int, GameObject> newObj = new Dictionary<int, GameObject>();

	// Use this for initialization
	private void Start () {
	
	}
	
	private void FixedUpdate () {

		if(MainGameControl.self.TrophyGetCheck){
			if(btnObj[0].activeSelf){
				btnObj[0].SetActive(false);
				btnObj[1].SetActive(true);
			}
		}else{
			if(btnObj[1].activeSelf){
				btnObj[1].SetActive(false);
				btnObj[0].SetActive(true);
			}
		}
	}
}
