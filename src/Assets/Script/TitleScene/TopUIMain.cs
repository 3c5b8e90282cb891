/*
 * Switches the title screen's overlay panels so only one is shown at a time, with other scripts
 * reaching it through the static self reference set in Awake. Each view method first calls
 * OpenResetTopUI, which hides every child of TopUIGroup and shows TopUIAllBase. It then prepares
 * that panel's component and activates the panel. CloseTopUI hides the children and the base. A
 * panel that is not a child of TopUIGroup is not hidden by the reset.
 */
using UnityEngine;

public class TopUIMain : MonoBehaviour {

	public static TopUIMain self;
	public GameObject TopUIAllBase;
	public Transform TopUIGroup;

	public GameObject TopSetting;
	public GameObject TopAchievement;
	public GameObject TopCloudSave;
	public GameObject TopCloudSaveA;
	public GameObject TopCloudSaveI;
	public GameObject TopFairy;
	public GameObject TopiOSWait;
	public GameObject TopCredit;
	public GameObject TopHelp;
	public GameObject TopStatistics;

	// Use this for initialization
	void Awake () {
		// Each instance overwrites self in Awake, so callers get whichever instance woke last.
		self = this;
	}
	
	void Start () {}
	void Update () {}


	public void SettingUIView () {
		OpenResetTopUI();
		// The panel is set up while still inactive and only then shown.
		TopSetting.GetComponent<TopSetting>().SetUpFunc();
		TopSetting.SetActive(true);
	}
	public void StatisticsUIView(){
		OpenResetTopUI();
		TopStatistics.GetComponent<TopStatisticsBase>().CreateStatistics();
		TopStatistics.SetActive(true);
	}
	public void HelpUIView () {
		OpenResetTopUI();
		TopHelp.SetActive(true);
	}
	public void CreditUIView () {
		OpenResetTopUI();
		TopCredit.SetActive(true);
	}
	public void TrophyUIView () {
		OpenResetTopUI();
		PutTrophyUI();
		TopAchievement.SetActive(true);
	}
	public void CloudSaveUIView() {
		OpenResetTopUI();
		PutCloudSaveUI();
		TopCloudSave.SetActive(true);
	}
	public void PutCloudSaveUI(){
		TopCloudSave.GetComponent<TopCloudSaveBase>().StartUpFunc();
	}
	public void CloudSaveUIViewA() {
		OpenResetTopUI();
		TopCloudSaveA.GetComponent<ATopCloudSaveBase>().StartUpFunc();
		TopCloudSaveA.SetActive(true);
	}
	public void CloudSaveUIViewI() {
		OpenResetTopUI();
		TopCloudSaveI.GetComponent<ITopCloudSaveBase>().StartUpFunc();
		TopCloudSaveI.SetActive(true);
		// Unlike StartUpFunc, CheckDLData runs after the panel is active.
		TopCloudSaveI.GetComponent<ITopCloudSaveBase>().CheckDLData();
	}
	/// <summary>
	/// With "reset" the board is cleared before the TROPHYMAX entries are laid out and resized
	/// after. Any other type only refreshes the gem count and the entries.
	/// </summary>
	public void PutTrophyUI (string type = "") {
		TopAchievement TopAchievement = this.TopAchievement.GetComponent<TopAchievement>();
		if(type == "reset"){
			TopAchievement.ResetUIBoard();
		}


		//Bポイントの個数
		TopAchievement.DiaNum.text = BigCalNum.ConvertLongString(MainGameControl.self.gem);

		//アイコンのあれ
		for (int i = 0; i < MainGameControl.TROPHYMAX; i++) {
			TopAchievement.PutTrophyUIBase(i);
		}

		if(type == "reset"){
			TopAchievement.SetUIBoardsizeDelta();
		}
	}
	//妖精からのメッセージを取得する表示
	public void PutFairyRewardGetUI(Vector3 pos, string type, string value){
		OpenResetTopUI();


		GameObject obj = TopFairy;

		obj.SetActive(true);
		obj.GetComponent<TopFairyBase>().btnFlag = true;

		obj.GetComponent<TopFairyBase>().sendMProc = string.Empty;
		obj.GetComponent<TopFairyBase>().type = type;
		obj.GetComponent<TopFairyBase>().value = value;
		obj.GetComponent<TopFairyBase>().pos = pos;

		if(type == "coin"){
			// Coin rewards reuse skill image slot 5.
			obj.GetComponent<TopFairyBase>().mainImage.sprite = ImageDataBank.self.PlayerSkillImg[5];	//コインい
			obj.GetComponent<TopFairyBase>().rewardText.text = value + "のバッジを獲得";
		}
		else if(type == "skill"){
			// The icon index is value minus one, while the skill data index is value itself. For
			// example, "3" shows PlayerSkillImg[2] with playerSkillData[3]. A non-numeric value
			// makes int.Parse throw.
			obj.GetComponent<TopFairyBase>().mainImage.sprite = ImageDataBank.self.PlayerSkillImg[int.Parse(value)-1];	//スキルアイコン

			obj.GetComponent<TopFairyBase>().rewardText.text = MainGameControl.self.playerSkillData[int.Parse(value)].info + "\n";
			// The stored time is halved for display, so a time of 20 shows 10 seconds.
			obj.GetComponent<TopFairyBase>().rewardText.text += "効果時間：" + MainGameControl.self.playerSkillData[int.Parse(value)].time*0.5f +"秒";
		}
		else if(type == "gem"){
			obj.GetComponent<TopFairyBase>().mainImage.sprite = ImageDataBank.self.GemStoreImg[0];	//大玉
			obj.GetComponent<TopFairyBase>().rewardText.text = "Bポイントを" + value + "獲得";
		}
	}
	public void PutiOSWaitUI(){
		OpenResetTopUI();
		GameObject obj = TopiOSWait;
		obj.SetActive(true);
	}
	public void AllDelete(){
		GameObject obj;
		// Deactivating a child does not change the child count, so reading it once covers every
		// child.
		int childcnt = TopUIGroup.childCount;
		for(int i=0 ; i<childcnt ; i++){
			obj = TopUIGroup.GetChild(i).gameObject;
			obj.SetActive(false);
		}
	}


	public void CloseTopUI () {
		AllDelete();
		TopUIAllBase.SetActive(false);
	}
	public void OpenResetTopUI () {
		AllDelete();
		TopUIAllBase.SetActive(true);
	}
}
