/*
 * Front-layer UI singleton that plays cut-in effects. Boss and mini-boss cut-ins restart by
 * toggling objects that already exist in the scene. PutCutIn clones a template into a group and
 * starts its CutInScript. The new-stage and stage cut-ins run coroutines that sequence iTween
 * tweens. iTween calls the alpha and touch-blocking callbacks by name, and the stage cut-in saves
 * all game data partway through.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu("ExScripts/Main/FrontUI")]

public class FrontUI : MonoBehaviour{

	/// <summary>
	/// Assigned in Awake, so other scripts can only use it after this component has awoken. A
	/// second instance would replace it.
	/// </summary>
	public static FrontUI self;

	public GameObject MiniBossCutIn;
	public GameObject BossCutIn;

	public GameObject WhiteOutBg;
	public GameObject StageCTbg1;
	public GameObject StageCTbg2;
	public GameObject StageCTtext1;
	public GameObject StageCTtext2;

	public GameObject PrestageWhite;
	public GameObject PrestageHit;
	public GameObject CutInGroup;
	public GameObject CutInBase;

	public GameObject StageClearCutIn;
	public UnityEngine.UI.Text StageText;


	void Awake(){
		self = this;
	}
	
	//ここからミニボスカットイン---------------------------------------
	public void MiniBossCutInPlay(){
		// Deactivating an object that is already active and then activating it again fires its
		// enable logic a second time, so the cut-in restarts instead of carrying on mid-play.
		if (MiniBossCutIn.activeSelf){
			MiniBossCutIn.SetActive(false);
		}
		MiniBossCutIn.SetActive(true);
	}
	
	//ここからBOSSカットイン---------------------------------------
	public void BossCutInPlay(){
		if (BossCutIn.activeSelf){
			BossCutIn.SetActive(false);
		}
		BossCutIn.SetActive(true);
	}
	
	//ここからカットイン---------------------------------------
	public void PutCutIn(){
		// The template's own local position, applied to the copy after parenting so that the copy
		// sits where the template sits in the group.
		Vector3 pos = CutInBase.transform.localPosition;
		// The copy is created at the world origin, and SetParent keeps world position by default.
		// That is why its local position and scale are set again afterwards.
		GameObject CInstance = (GameObject)Instantiate(CutInBase, new Vector3(0f,0f,0f),Quaternion.Euler (new Vector3(0,0,0)));
		CInstance.transform.SetParent(CutInGroup.transform);
		CInstance.transform.localPosition = pos;
		CInstance.transform.localScale = Vector3.one;
		
		// Each copy destroys itself when its animation ends, so repeated calls stack separate
		// copies.
		CInstance.GetComponent<CutInScript>().StartCutIn ();
	}
	
	
	public void NewStageCutInStart(string name){
		StageText.text = name;
		StartCoroutine ("NewStageCutInCoroutine");//カットインを開始させます
	
	}

	private IEnumerator NewStageCutInCoroutine() {
		StageClearCutIn.SetActive(true);
		// StageClearCutIn is left active here. The background for the current stage reloads 1.5 s
		// after it appears.
		yield return new WaitForSeconds (1.5f);

		//背景変更
		MainGameControl.self.LoadStageBGData(MainGameControl.self.stageMainData.stage.ToString());
		
	}






	
	public void StageCutInStart(string name){
		StageCTtext1.GetComponent<UnityEngine.UI.Text>().text = name;
		StartCoroutine ("StageCutInCoroutine");//カットインを開始させます(キー入力禁止時間できる)
	}
	/// <summary>
	/// These two are iTween onstart callbacks. The white overlay starts catching touches when the
	/// fade-in starts and releases them when the fade-out starts.
	/// </summary>
	public void WhiteOutTouchTrue(){
		WhiteOutBg.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
	}
	public void WhiteOutTouchFalse(){
		WhiteOutBg.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
	}
	
	public void SetWhiteOutBgAlpha (float value){
		Color c = WhiteOutBg.GetComponent<UnityEngine.UI.Image>().color;
		c.a = value;
		WhiteOutBg.GetComponent<UnityEngine.UI.Image>().color = c;
	}
	/// <summary>
	/// Both texts take the first text's colour with the new alpha. Only the first text's outline
	/// fades, at half that alpha.
	/// </summary>
	public void SetCTTextAlpha (float value){
		Color c = StageCTtext1.GetComponent<UnityEngine.UI.Text>().color;
		c.a = value;
		StageCTtext1.GetComponent<UnityEngine.UI.Text>().color = c;
		StageCTtext2.GetComponent<UnityEngine.UI.Text>().color = c;
		c = StageCTtext1.GetComponent<UnityEngine.UI.Outline>().effectColor;
		c.a = value * 0.5f;
		StageCTtext1.GetComponent<UnityEngine.UI.Outline>().effectColor = c;
		
	}


	/// <summary>
	/// Timeline: the white fades in from 0 s to 0.7 s. The bars slide in at 0.5 s. The text fades
	/// in at 0.7 s, when the screen is fully white. The text fades out and the bars slide away at
	/// 1.7 s. The white fades out from 1.9 s to 2.6 s.
	/// </summary>
	private IEnumerator StageCutInCoroutine() {
		iTween.ValueTo (WhiteOutBg, iTween.Hash ("easetype", "easeInQuad", "from", 0f, "to", 1.0f, "time", 0.7f, 
		                                         "onupdatetarget", this.gameObject, "onupdate", "SetWhiteOutBgAlpha",
		                                         "onstarttarget", this.gameObject, "onstart", "WhiteOutTouchTrue"));
		yield return new WaitForSeconds(0.5f);	
		
		Vector3 newPos;
		newPos = StageCTbg1.transform.localPosition;
		// Both bars target this one vector, built from StageCTbg1's position, so StageCTbg2 also
		// takes StageCTbg1's y and z.
		newPos.x = 0;
		iTween.MoveTo (StageCTbg1, iTween.Hash ("easetype", "easeOutCubic", "position", newPos, "time", 0.3f, "islocal", true));
		iTween.MoveTo (StageCTbg2, iTween.Hash ("easetype", "easeOutCubic", "position", newPos, "time", 0.3f, "islocal", true));	
		yield return new WaitForSeconds(0.2f);
		
		iTween.ValueTo (StageCTtext1, iTween.Hash ("easetype", "easeInQuad", "from", 0f, "to", 1.0f, "time", 0.1f, 
		                                           "onupdatetarget", this.gameObject, "onupdate", "SetCTTextAlpha"));	
		// The save runs while the screen is fully white and touches are blocked.
		MainGameControl.self.AllSave();
		yield return new WaitForSeconds(1.00f);


		
		iTween.ValueTo (StageCTtext1, iTween.Hash ("easetype", "easeInQuad", "from", 1.0f, "to", 0f, "time", 0.2f, 
		                                           "onupdatetarget", this.gameObject, "onupdate", "SetCTTextAlpha"));

		newPos = StageCTbg1.transform.localPosition;
		// The bars leave in opposite directions, to -700 and 700.
		newPos.x = -700;
		iTween.MoveTo (StageCTbg1, iTween.Hash ("easetype", "easeOutCubic", "position", newPos, "time", 0.4f, "islocal", true));

		newPos = StageCTbg2.transform.localPosition;
		newPos.x = 700;
		iTween.MoveTo (StageCTbg2, iTween.Hash ("easetype", "easeOutCubic", "position", newPos, "time", 0.4f, "islocal", true));	
		
		
		yield return new WaitForSeconds(0.2f);	
		iTween.ValueTo (WhiteOutBg, iTween.Hash ("easetype", "easeInQuad", "from", 1.0f, "to", 0f, "time", 0.7f, 
		                                         "onupdatetarget", this.gameObject, "onupdate", "SetWhiteOutBgAlpha",
		                                         "onstarttarget", this.gameObject, "onstart", "WhiteOutTouchFalse"));
		
		
	}

	
	// Use this for initialization
	void Start (){

	}
	// Update is called once per frame
	void Update (){

	}
}
