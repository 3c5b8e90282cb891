/*
 * Plays a one-shot cut-in animation on a copy of a prefab, then destroys that copy. StartCutIn
 * starts a coroutine that sweeps a shadow across the screen twice. Between the sweeps it darkens
 * the main image and brightens it again through the SetCTColor callback. It then enlarges the main
 * image, scales the mask up and fades the image out through SetCTAlpha. iTween calls these
 * callbacks by method name, so renaming them breaks the tweens without a compile error.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CutInScript : MonoBehaviour{

	public GameObject MaskObj;
	public GameObject MainCTObj;
	public GameObject ShadowObj;

	/// <summary>
	/// The mask's local scale as read when the coroutine starts. The final zoom targets 2.5 times
	/// this value.
	/// </summary>
	private Vector3 scale;

	//CutIn設定
	public void SetUpCutIn(){


	}

	/// <summary>
	/// The waits add up to about 0.06 + 0.4 + 0.01 + 0.05 + 0.4 + 0.05 = 0.97 s before the object
	/// removes itself.
	/// </summary>
	private IEnumerator CutInCoroutine() {


		scale = MaskObj.transform.localScale;

		ShadowObj.transform.localPosition = new Vector3(-300f,0f,0f);
		MainCTObj.transform.localPosition = new Vector3(-600f, 0f, 0f);

		float time1 = 0.12f;
		iTween.MoveTo(ShadowObj, iTween.Hash("easetype", "linear", "position", new Vector3(600f, 0f, 0f), "time", time1, "islocal", true));
		yield return new WaitForSeconds (time1*0.5f);

		//　リーザロッテカットイン用
		MainCTObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		// The darkening from 1 to 0.1 waits 0.3 s and then runs for 0.1 s, so it ends just as the
		// following 0.4 s wait does.
		iTween.ValueTo(MainCTObj, iTween.Hash("easetype", "linear", "from", 1.0f, "to", 0.1f, "time", 0.1f, "delay", 0.3f,
		                                       "onupdatetarget", this.gameObject, "onupdate", "SetCTColor"));

		yield return new WaitForSeconds (0.4f);


		ShadowObj.transform.localPosition = new Vector3(-300f, 0f, 0f);
		float time2 = 0.12f;
		iTween.MoveTo(ShadowObj, iTween.Hash("easetype", "linear", "position", new Vector3(600f, 0f, 0f), "time", time2, "islocal", true));
		yield return new WaitForSeconds (0.01f);

		//　リーザロッテカットイン用
		iTween.ValueTo(MainCTObj, iTween.Hash("easetype", "linear", "from", 0.1f, "to", 1.0f, "time", 0.01f,
		                                      "onupdatetarget", this.gameObject, "onupdate", "SetCTColor"));

		// 0.12 * 0.5 - 0.01 = 0.05 s. Together with the 0.01 s wait above, the main image changes
		// at the shadow's midpoint, as in the first pass.
		yield return new WaitForSeconds ((time2*0.5f)-0.01f);

		MainCTObj.transform.localPosition = new Vector3(10f, 20f, 0f);
		MainCTObj.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

		
		yield return new WaitForSeconds (0.4f);

		float time3 = 0.05f;
		iTween.ScaleTo(MaskObj, iTween.Hash("easetype", "easeInQuad", "scale", scale * 2.5f, "time", time3));
		
		//　リーザロッテカットイン用
		iTween.ValueTo(MainCTObj, iTween.Hash("easetype", "easeInQuad", "from", 1.0f, "to", 0f, "time", time3,
		                                      "onupdatetarget", this.gameObject, "onupdate", "SetCTAlpha"));

		yield return new WaitForSeconds (time3);


		// Each play destroys its own object, so every cut-in needs a fresh instance, which is what
		// FrontUI.PutCutIn creates.
		Destroy (this.gameObject);

	}

	//　リーザロッテカットイン用
	public void SetCTColor (float value){
		// Setting r, g and b to the same value keeps alpha. A value of 1 leaves the sprite's
		// colours as they are, and 0.1 makes it nearly black.
		Color c = MainCTObj.GetComponent<Image>().color;
		c.r = value;
		c.g = value;
		c.b = value;
		MainCTObj.GetComponent<Image>().color = c;
	}

	public void SetCTAlpha (float value){
		Color c = MainCTObj.GetComponent<Image>().color;
		c.a = value;
		MainCTObj.GetComponent<Image>().color = c;
	}

	public void StartCutIn(){
		// The coroutine is started by its name string, so that string must match the method name.
		StartCoroutine ("CutInCoroutine");
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
