/*
 * Builds the scrollable trophy list. Each call with a trophy index reads that trophy's saved stage
 * and progress, looks up its next level's goal, and fills one panel. A panel is created once per
 * trophy type and cached in PanelObj. New panels stack downward by adding to totalheight. Call
 * ResetUIBoard before a rebuild and SetUIBoardsizeDelta after the panels are placed, so the scroll
 * content fits them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TopAchievement : MonoBehaviour {
	
	public Text DiaNum;
	public GameObject ScrollMainBoard;
	public GameObject ScrollPrefab;
	public Sprite[] BtnSprite;
	public float totalheight;
	
	public Dictionary<string, GameObject> PanelObj = new Dictionary<string, GameObject>();

	public void CloseProc(){
		TopUIMain.self.CloseTopUI();
	}

	/// <summary>
	/// The master data is keyed by index plus one and then by level, where level is the saved stage
	/// plus one. If that level is missing, the trophy is maxed and the current level is shown
	/// instead. Example: stage 5 with no level 6 entry gives getlevel 5 and sets MaxCheckFlag.
	/// </summary>
	public void PutTrophyUIBase(int i){
		int getlevel = SavableSingleton<SaveData>.Instance.TData[i].stage + 1;
		MainGameControl.TrophyMasterData tmdata;
		bool MaxCheckFlag = false;
		if(MainGameControl.self.trophyMasterData[(i+1)].ContainsKey(getlevel)){
			tmdata = MainGameControl.self.trophyMasterData[(i+1)][(getlevel)];
		}else{
			MaxCheckFlag = true;
			getlevel--;
			tmdata = MainGameControl.self.trophyMasterData[(i+1)][(getlevel)];
		}
		
		bool CompFlag = false;
		long nownum = 0;
		BigCalNum Bnownum = new BigCalNum(0, 0);
		// BCN types compare the saved BCNnum/BCNcnt pair, as a BigCalNum, against goal. Other
		// types compare longnum against longgoal.
		if(MainGameControl.self.CalTypeCheck(tmdata.type) == "BCN"){
			Bnownum = new BigCalNum(SavableSingleton<SaveData>.Instance.TData[i].BCNnum,
			                        SavableSingleton<SaveData>.Instance.TData[i].BCNcnt);
			if(tmdata.goal <= Bnownum) CompFlag = true;
		}else{
			nownum = SavableSingleton<SaveData>.Instance.TData[i].longnum;
			if(tmdata.longgoal <= nownum) CompFlag = true;
		}
		
		GameObject selectObj;
		if(!PanelObj.ContainsKey("tro"+tmdata.type)){
			// Each new panel sits 5 units below the previous one, then totalheight drops by the
			// panel's height. Example: starting at 0 with a panel 100 high, the panel goes at -5
			// and totalheight becomes -105.
			totalheight += -5;
			selectObj = (GameObject)Instantiate(ScrollPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
			selectObj.GetComponent<RectTransform>().SetParent(ScrollMainBoard.transform);
			selectObj.transform.localScale = Vector3.one;
			selectObj.GetComponent<RectTransform>().localPosition = new Vector3(5, totalheight, 0f);
			PanelObj["tro"+tmdata.type] = selectObj;
			totalheight += selectObj.GetComponent<RectTransform>().sizeDelta.y*(-1);
		}else{
			selectObj = PanelObj["tro"+tmdata.type];
		}
		
		TopUIAchievementBase AchivementScript = selectObj.GetComponent<TopUIAchievementBase>();
		
		AchivementScript.mainImage.sprite = ImageDataBank.self.AchievementImg[i];
		
		int starno = 0;
		// Lights one star per completed stage, up to the five star slots.
		for(;starno < 5;starno++){
			if(starno < SavableSingleton<SaveData>.Instance.TData[i].stage){
				AchivementScript.starObj[starno].SetActive(true);
			}else{
				AchivementScript.starObj[starno].SetActive(false);
			}
		}
		// At stage 5 or more this swaps to the cleared backgrounds. The activeSelf check stops the
		// swap repeating when the panel is refreshed.
		if(SavableSingleton<SaveData>.Instance.TData[i].stage >= 5 && !AchivementScript.bg_clear[0].activeSelf){
			for(int idx = 0; idx < AchivementScript.bg_base.Length; idx++)
				AchivementScript.bg_base[idx].SetActive(false);
			for(int idx = 0; idx < AchivementScript.bg_clear.Length; idx++)
				AchivementScript.bg_clear[idx].SetActive(true);
		}
		
		AchivementScript.titleText.text  = tmdata.name;
		if(MainGameControl.self.CalTypeCheck(tmdata.type) == "BCN"){
			AchivementScript.dataText.text  = BigCalNum.ConvertString(Bnownum) +" / "+ BigCalNum.ConvertString(tmdata.goal);
		}else{
			AchivementScript.dataText.text  = BigCalNum.ConvertLongString(nownum) +" / "+ BigCalNum.ConvertLongString(tmdata.longgoal);
		}
		AchivementScript.priceText.text = tmdata.reward.ToString();
		// Sprite 0 means in progress, 1 means claimable and 2 means fully completed. Only the
		// claimable case arms the button with GetTrophyProc and the trophy type.
		if(CompFlag){
			if(MaxCheckFlag){
				AchivementScript.btnImage.sprite = BtnSprite[(2)];
				AchivementScript.btnText.text    = "コンプ済";
				AchivementScript.btnFlag         = false;
			}else{
				AchivementScript.btnImage.sprite = BtnSprite[(1)];
				AchivementScript.btnFlag         = true;
				AchivementScript.sendMProc       = "GetTrophyProc";
				AchivementScript.sendMCnt        = tmdata.type;
			}
		}else{
			AchivementScript.btnImage.sprite = BtnSprite[(0)];
			AchivementScript.btnFlag         = false;
		}
	}

	public  void    ResetUIBoard(){
		// Destroy is deferred until the end of the frame, so childCount stays fixed while this
		// loop runs.
		for(int i = 0; i < (ScrollMainBoard.transform.childCount); i++){
			Destroy(ScrollMainBoard.transform.GetChild(i).gameObject);
		}
		ScrollMainBoard.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 280);
		ScrollMainBoard.transform.localPosition = Vector3.zero;
		PanelObj = new Dictionary<string, GameObject>();
		totalheight = 0;
	}
	
	public  void    SetUIBoardsizeDelta(){
		// The content height is the stacked height plus a 15-unit margin. Example: a totalheight
		// of -105 gives 120.
		ScrollMainBoard.GetComponent<RectTransform>().sizeDelta = new Vector2(0, ((totalheight+-15)*-1));
	}
	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {

	}
}
