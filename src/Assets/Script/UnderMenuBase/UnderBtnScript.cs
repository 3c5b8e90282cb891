/*
 * Each fixed step adds a "New" badge over a menu button while MainGameControl reports a purchase
 * check as true. Key 1 pairs with btnObj[0], and key 2 pairs with btnObj[1]. newObj holds at most
 * one badge per key. Nothing here removes a badge when the check turns false.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnderBtnScript : MonoBehaviour {

	public GameObject[] btnObj;
	public Dictionary<int,GameObject> newObj = new Dictionary<int, GameObject>();

	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {

		GameObject obj;

		Vector3 pos = Vector3.zero;

		if(MainGameControl.self.PlayerUIBuyCheck == true){//New制御

			// Unity's == on a destroyed object is true, so a badge destroyed elsewhere is created
			// again on the next step.
			if(newObj.ContainsKey(1) == false || newObj[1] == null){

				obj = (GameObject)Instantiate (UnderMenuMain.self.NewObj, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, 0)));
				obj.GetComponent<RectTransform>().SetParent(this.gameObject.transform);

				pos = btnObj[0].transform.localPosition;
				// Offsets the badge to the button's upper left, so a button at (100,0) puts the
				// badge at (63,30).
				pos.x -= 37;
				pos.y += 30;

				// Scale and position are set after parenting so the badge lands in the parent's
				// local space.
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = pos;

				obj.GetComponent<NewUIBase>().type = 1;
				
				newObj[1] = obj;
			}
		}

		if(MainGameControl.self.HeroUIBuyCheck == true){//New制御
			
			if(newObj.ContainsKey(2) == false || newObj[2] == null){
				
				obj = (GameObject)Instantiate (UnderMenuMain.self.NewObj, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, 0)));
				obj.GetComponent<RectTransform>().SetParent(this.gameObject.transform);
				
				pos = btnObj[1].transform.localPosition;
				pos.x -= 37;
				pos.y += 30;
				
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = pos;

				obj.GetComponent<NewUIBase>().type = 2;
				
				newObj[2] = obj;
			}
		}
	}
}
