/*
 * A speech bubble that runs its whole life from Start. It applies a sorting layer to its
 * renderers, pops open and bobs up and down once, then closes and destroys itself after about 2 s.
 * TriggerFlag is true only while the opening pop runs. If a bubble that is still popping touches
 * one that has settled, it shifts up 7.5 units and bases its bob on the new position, so bubbles
 * that overlap stack up.
 */
using UnityEngine;
using System.Collections;

public class FukidashiMainControl : MonoBehaviour{

	public GameObject[] SortingObj;       //レイヤー設定するオブジェクト群
	public string SortingLName;           //設定するレイヤー名

	private Vector3 defScale;
	private Vector3 defPos;

	public TextMesh textObj;


	public void SetSortingLayer(){

		// Every entry needs a Renderer component, or GetComponent returns null and setting the
		// layer throws.
		for (int i = 0 ; i < SortingObj.Length; ++i){
			SortingObj[i].GetComponent<Renderer>().sortingLayerName = SortingLName;
		}
	}

	private IEnumerator FukidashiCoroutine() {
		defScale = gameObject.transform.localScale;
		defPos = gameObject.transform.localPosition;
		float movey = 1.5f;
		// The bubble starts with zero height and grows from flat. It overshoots to 1.2 times its
		// width and 2 times its height in 0.035 s, then settles back to its default scale in
		// another 0.035 s.
		gameObject.transform.localScale = new Vector3(defScale.x, 0, defScale.z);
		iTween.ScaleTo(gameObject, iTween.Hash("easetype", "easeInQuad", "scale", new Vector3(defScale.x*1.2f, defScale.y*2f, defScale.z), "time", 0.035f));
		yield return new WaitForSeconds (0.035f);
		// When this second pop finishes, the oncomplete callback clears TriggerFlag and marks the
		// bubble as settled.
		iTween.ScaleTo(gameObject, iTween.Hash("easetype", "easeInQuad", "scale", defScale, "time", 0.035f, "oncomplete", "SetTriggerFlagFalse",
		                                           "oncompletetarget", this.gameObject));
		yield return new WaitForSeconds (0.2f);

		// The bob goes up 1.5, down to 1.5 below the base, then back, 0.75 s each. The last move
		// is not waited on, so the close starts while it runs.
		iTween.MoveTo(gameObject, iTween.Hash("easetype", "linear", "y", defPos.y + movey, "time", 0.75f, "islocal", true));
		yield return new WaitForSeconds (0.75f);
		iTween.MoveTo(gameObject, iTween.Hash("easetype", "linear", "y", defPos.y - movey, "time", 0.75f, "islocal", true));
		yield return new WaitForSeconds (0.75f);
		iTween.MoveTo(gameObject, iTween.Hash("easetype", "linear", "y", defPos.y, "time", 0.75f, "islocal", true));

		iTween.ScaleTo(gameObject, iTween.Hash("easetype", "easeInQuad", "scale", new Vector3(defScale.x*1.2f, defScale.y*2f, defScale.z), "time", 0.2f));
		yield return new WaitForSeconds (0.2f);
		iTween.ScaleTo(gameObject, iTween.Hash("easetype", "easeInQuad", "scale", new Vector3(defScale.x, 0, defScale.z), "time", 0.1f));
		yield return new WaitForSeconds (0.1f);
		
		Destroy (this.gameObject);
		
	}

	// Use this for initialization
	void Start (){
		SetSortingLayer();

		StartCoroutine ("FukidashiCoroutine");


	}

	public bool GetTriggerFlag(){
		return TriggerFlag;
	}

	public void SetTriggerFlagFalse(){
		TriggerFlag = false;
	}

	private bool TriggerFlag = true;                                                                                                                                                                                               

	void OnTriggerEnter2D (Collider2D other) {
		// The other collider must carry this component. Only a bubble still popping reacts, and
		// only to one that has settled.
		if (!other.GetComponent<FukidashiMainControl>().GetTriggerFlag()){
			if (TriggerFlag){
				TriggerFlag = false;
				Vector3 newPos = transform.localPosition;
				newPos.y += 7.5f;
				transform.localPosition = newPos;
				// The coroutine reads defPos for each bob move, so moves made after the shift
				// centre on the raised position.
				defPos = transform.localPosition;
			}
		}
	}

	public void SetText(string text){
		textObj.text = text;
	}

	// Update is called once per frame
	void Update (){

	}
}
