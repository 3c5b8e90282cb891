/*
 * Forwards a tap to TapOuenAction on the targetObj controller chosen by the type string; any other
 * type does nothing.
 */
using UnityEngine;

public class TapHeroineAction : MonoBehaviour {

	public string type;
	public GameObject targetObj;

	public void HeroineActionFunc() {
		if(type == "erika") {
			targetObj.GetComponent<HErikaControl>().TapOuenAction();
		} else if(type == "azusa") {
			targetObj.GetComponent<HAzusaControl>().TapOuenAction();
		} else if(type == "saki") {
			targetObj.GetComponent<HSakiControl>().TapOuenAction();
		}
	}
}
