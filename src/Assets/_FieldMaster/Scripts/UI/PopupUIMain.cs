/*
 * Shows the game's info popups. Most PutPopUp methods first hide every panel under PopUpGroup and
 * turn on the shared backdrop through OpenResetPopUp. They then activate one panel and fill its
 * component's image, texts and button settings from game data and ImageDataBank sprite arrays.
 * Panels with a button get a message name in sendMProc and, for some, an id in sendMCnt. Revive
 * requests that arrive while the revive panel is open are queued, and ClosePopUp("revive") shows
 * them one at a time; any other close also hides the backdrop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PopupUIMain : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake so other scripts can reach this one instance without a reference.
	/// </summary>
	public static PopupUIMain self;

	//UI
	public GameObject  PopUpAllBase;

	/// <summary>
	/// Every direct child of this transform is hidden by AllDelete, so a panel shows alone only if
	/// it sits under here.
	/// </summary>
	public Transform   PopUpGroup;
	public GameObject  PlayerBase;
	public GameObject  PSkillBase;
	public GameObject  HeroBase;
    public GameObject  HSkillBase;
    public GameObject  ArtifactBase;
	public GameObject  PreStageBase;
	public GameObject  HReviveBase;
	public GameObject  DiaBuyBase;
	public GameObject  PreStageInfoBase;
	public GameObject  DiaSkillBase;
	public GameObject  FairyBase;

	/// <summary>
	/// Set when a half-price revive (off == 1) is shown. Update clears it once the revive panel is
	/// no longer active.
	/// </summary>
	public bool OffReviveFlag;


	private void Awake () {
		self = this;
	}

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {

		// Resets the flag on the first frame after the revive panel has been hidden, by any path.
		if(!HReviveBase.activeSelf && OffReviveFlag){
			OffReviveFlag = false;
		}
	}

	/// <summary>
	/// Shows a hero card; with no hdata the hero counts as not owned, so damage and level read 0
	/// and every listed skill is shown locked.
	/// </summary>
	public void PutPopUpHero(MainGameControl.HeroMasterData hdataM,
	                         Dictionary<int, MainGameControl.HeroSkillMasterData> hsdataM = null,
	                         MainGameControl.HeroData hdata = null){

		OpenResetPopUp();


		GameObject Obj = HeroBase;
		Obj.SetActive(true);
		// Master IDs are 1-based and the sprite arrays are 0-based, hence the -1; hero 1 uses
		// HeroineImg[0].
		Obj.GetComponent<PopHeroBase>().mainImage.sprite = ImageDataBank.self.HeroineImg[(hdataM.heroID-1)];
		Obj.GetComponent<PopHeroBase>().nameText.text    = hdataM.name;
		Obj.GetComponent<PopHeroBase>().infoText.text    = hdataM.info;
		if(hdata == null){
			Obj.GetComponent<PopHeroBase>().dpsText.text   = "DMG:<color=#dd7744>0</color>";
			Obj.GetComponent<PopHeroBase>().levelText.text = "Lv.<color=#44ccee>0</color>";
			Obj.GetComponent<PopHeroBase>().EvoImage.SetActive(false);
		}else{
			Obj.GetComponent<PopHeroBase>().dpsText.text   = "DMG:<color=#dd7744>"+ BigCalNum.ConvertString(hdata.finalDPS) +"</color>";
			Obj.GetComponent<PopHeroBase>().levelText.text = "Lv.<color=#44ccee>"+ hdata.lv.ToString() +"</color>";
			if(hdata.evolution > 0) Obj.GetComponent<PopHeroBase>().EvoImage.SetActive(true);
			else Obj.GetComponent<PopHeroBase>().EvoImage.SetActive(false);
		}

		// Reads the per-hero skill sprite array by field name through reflection; heroID 3 reads
		// the field Heroine3Skill.
		Sprite[] SkillImageArray = (Sprite[])ImageDataBank.self.GetType().GetField("Heroine"+ hdataM.heroID +"Skill")
		                   										.GetValue(ImageDataBank.self);
		for(int i = 0; i < Obj.GetComponent<PopHeroBase>().skillobj.Length; i++){
			int skillno = i + 1;
			// After evolution the first seven slots show the evolved skills keyed 9 and up: slot i
			// = 2 looks up skill 11 instead of 3. Slots from 7 on keep i + 1. The sprite still
			// comes from index i.
			if(hdata != null && i < 7 && hdata.evolution > 0) skillno += 8;
			if(hsdataM == null){
				Obj.GetComponent<PopHeroBase>().skillobj[i].SetActive(false);
				continue;
			}else if(hsdataM.ContainsKey(skillno)){
				Obj.GetComponent<PopHeroBase>().skillobj[i].SetActive(true);
				GameObject tobj = Obj.GetComponent<PopHeroBase>().skillobj[i];

				tobj.GetComponent<PopHSkillBase>().mainImage.sprite = SkillImageArray[i];
				tobj.GetComponent<PopHSkillBase>().nameText.text    = hsdataM[skillno].name;
				tobj.GetComponent<PopHSkillBase>().infoText.text    = hsdataM[skillno].info;

				if(hdata == null){
					tobj.GetComponent<PopHSkillBase>().mainImage.color  = new Color(0.3f, 0.3f, 0.3f);
					tobj.GetComponent<PopHSkillBase>().unlockText.text  = "アンロック\nLv.<color=#44ccee>"+ hsdataM[skillno].unlock.ToString() +"</color>";
				}else if(hsdataM[skillno].skillID <= hdata.skill){
					tobj.GetComponent<PopHSkillBase>().mainImage.color  = new Color(1f, 1f, 1f);
					tobj.GetComponent<PopHSkillBase>().unlockText.text  = string.Empty;
				}else{
					tobj.GetComponent<PopHSkillBase>().mainImage.color  = new Color(0.3f, 0.3f, 0.3f);
					tobj.GetComponent<PopHSkillBase>().unlockText.text  = "アンロック\nLv.<color=#44ccee>"+ hsdataM[skillno].unlock.ToString() +"</color>";
				}
			}else{
			    Obj.GetComponent<PopHeroBase>().skillobj[i].SetActive(false);
			}
		}

	}

	public void PutPopUpPlayer(MainGameControl.PlayerData data){

		OpenResetPopUp();

		GameObject Obj = PlayerBase;
		Obj.SetActive(true);
		Obj.GetComponent<PopPlayerBase>().nameText.text     = data.name;
		Obj.GetComponent<PopPlayerBase>().levelText.text    = "Lv.<color=#44ccee>"+ data.lv.ToString() +"</color>";

	}

	public void PutPopUpPlayerSkill(MainGameControl.PlayerSkillData data){

		OpenResetPopUp();

		GameObject Obj = PSkillBase;
		Obj.SetActive(true);
		Obj.GetComponent<PopPSkillBase>().titleText.text     = data.name;
		Obj.GetComponent<PopPSkillBase>().mainImage.sprite   = ImageDataBank.self.PlayerSkillImg[(data.no-1)];
		if(data.lv <= 0){
	        Obj.GetComponent<PopPSkillBase>().levelText.text = "Lv."+ data.unlock.ToString() +"でアンロック可能";
		}else{
	        Obj.GetComponent<PopPSkillBase>().levelText.text = "Lv.<color=#44ccee>"+ data.lv.ToString() +"</color>";
		}
	    Obj.GetComponent<PopPSkillBase>().infoText.text      = data.info;
	    Obj.GetComponent<PopPSkillBase>().infoText2.text     = "効果時間："+ data.time +"秒";
	    Obj.GetComponent<PopPSkillBase>().infoText2.text    += "\nクールダウン："+ data.cooltime +"分";

	}

	public void PutPopUpArtifact(MainGameControl.ArtifactMasterData dataM, MainGameControl.ArtifactData data){

		OpenResetPopUp();

        GameObject Obj = ArtifactBase;
		Obj.SetActive(true);
		Obj.GetComponent<PopArtifactBase>().nowGemText.text =
			BigCalNum.ConvertLongString(MainGameControl.self.gem);
        Obj.GetComponent<PopArtifactBase>().titleText.text  = dataM.name;
        Obj.GetComponent<PopArtifactBase>().mainImage.sprite = ImageDataBank.self.ArtifactImg[(dataM.artID-1)];
        Obj.GetComponent<PopArtifactBase>().paraText.text   = "Lv.<color=#44ccee>"+ data.lv.ToString() +"</color>\n";
        Obj.GetComponent<PopArtifactBase>().infoText.text   = data.infotext;
        Obj.GetComponent<PopArtifactBase>().getText.text    = 
			BigCalNum.ConvertLongString(data.buyPrice) +"グリットに還元";
        Obj.GetComponent<PopArtifactBase>().priceText.text  = BigCalNum.ConvertLongString(data.breakPrice);
        Obj.GetComponent<PopArtifactBase>().btnFlag         = true;
        Obj.GetComponent<PopArtifactBase>().sendMProc       = "SellArtifact";
        Obj.GetComponent<PopArtifactBase>().sendMCnt        = data.artID;

	}

	/// <summary>
	/// Unlike the other panels, this one does not call OpenResetPopUp, so other open popups and the
	/// backdrop stay as they are. The buy button is enabled only when the master entry's load flag
	/// is set.
	/// </summary>
	public void PutPopUpDiaBuy(MainGameControl.GemMasterData dataM){
		GameObject Obj = DiaBuyBase;
		Obj.SetActive(true);
		Obj.GetComponent<PopDiaBuy>().mainImage.sprite = ImageDataBank.self.GemStoreImg[(dataM.id-1)];
		Obj.GetComponent<PopDiaBuy>().mainText.text    = "Bポイント "+ dataM.getgem;
		Obj.GetComponent<PopDiaBuy>().priceText.text   = dataM.price;
		if(dataM.load) Obj.GetComponent<PopDiaBuy>().btnFlag = true;
		else           Obj.GetComponent<PopDiaBuy>().btnFlag = false;
		Obj.GetComponent<PopDiaBuy>().sendMProc = "RealMoneyBuyGemFunc";
		Obj.GetComponent<PopDiaBuy>().sendMCnt  = dataM.id;
	}

	public void PutPopUpDiaSkill(MainGameControl.GemSkillMasterData dataM){

		OpenResetPopUp();

		GameObject Obj = DiaSkillBase;
		Obj.SetActive(true);
		Obj.GetComponent<PopPSkillBase>().mainImage.sprite   = ImageDataBank.self.GemSkillImg[(dataM.type-1)];
		Obj.GetComponent<PopPSkillBase>().titleText.text     = dataM.name;
	    Obj.GetComponent<PopPSkillBase>().infoText.text      = dataM.pop;

	}

	/// <summary>
	/// Opening this panel clears ALLATTACKFLAG; ClosePopUp("prestage") restores it and clears
	/// PRESTAGEPOPUPFLAG.
	/// </summary>
	public void PutPopUpPreStage(){

		OpenResetPopUp();

		MainGameControl.self.ALLATTACKFLAG = false;
		MainGameControl.self.PRESTAGEPOPUPFLAG = true;
        
        GameObject Obj = PreStageBase;
		Obj.SetActive(true);
		Obj.GetComponent<PopPreStageBase>().mainImage.sprite = ImageDataBank.self.PlayerSkillImg[(6)];
		Obj.GetComponent<PopPreStageBase>().btnFlag          = true;
		Obj.GetComponent<PopPreStageBase>().sendMProc        = "StartPreStagePre";
		Hashtable hash = MainGameControl.self.CalRelicNum();
		Obj.GetComponent<PopPreStageBase>().artinfoText2.text   = hash["stage"] +"\n"+ hash["level"] +"\n"+ hash["fullteam"];
		// The unboxing casts need each of the three entries to be a boxed long, or an
		// InvalidCastException is thrown. With 10, 5 and 2 the total line reads 17.
		long relicnum = (long)(hash["stage"]) + (long)(hash["level"]) + (long)(hash["fullteam"]);
		Obj.GetComponent<PopPreStageBase>().artinfoText2.text  += "\n\n"+ relicnum;

	}

	public void PutPopUpPreStageInfo(){

		OpenResetPopUp();
	    
		GameObject Obj = PreStageInfoBase;
		Obj.SetActive(true);

	}

	/// <summary>
	/// One queued revive request, replayed by ClosePopUp through PutPopUpHeroRevive.
	/// </summary>
	public struct heroReviveData {
		public int heroId;
		public long needgem;
		public int off;
	}

	/// <summary>
	/// FIFO queue: requests are added at the end and ClosePopUp takes index 0.
	/// </summary>
	public List<heroReviveData> heroReviveList = new List<heroReviveData>();

	/// <summary>
	/// Shows how long a dead hero stays out and what an instant revive costs. If the panel is
	/// already showing, the request is only queued and nothing on screen changes.
	/// </summary>
	public void PutPopUpHeroRevive(MainGameControl.HeroMasterData hdataM,
	                               MainGameControl.HeroData hdata,
	                               long needgem,
	                               int off = 0){

		GameObject Obj = HReviveBase;

		if(Obj.activeSelf){
			heroReviveData tdata;
			tdata = new heroReviveData();
			tdata.heroId = hdataM.heroID;
			tdata.needgem = needgem;
			tdata.off = off;
			heroReviveList.Add(tdata);
			return;
		}
		OpenResetPopUp();
		Obj.SetActive(true);
		Obj.GetComponent<PopHeroRevive>().nowGemText.text = BigCalNum.ConvertLongString(MainGameControl.self.gem);
		Obj.GetComponent<PopHeroRevive>().heroId = hdata.heroID;

		Obj.GetComponent<PopHeroRevive>().mainImage.sprite = ImageDataBank.self.HeroineImg[(hdata.heroID-1)];
		if(MainGameControl.self.gem >= hdata.deathgem){
		   Obj.GetComponent<PopHeroRevive>().btnFlag = true;
		   Obj.GetComponent<PopHeroRevive>().sendMProc = "ReviveHero";
		   Obj.GetComponent<PopHeroRevive>().btnText.text = "今すぐ復帰";
		}else{
		   Obj.GetComponent<PopHeroRevive>().btnFlag = true;
		   Obj.GetComponent<PopHeroRevive>().sendMProc = "ReviveHero";
		   Obj.GetComponent<PopHeroRevive>().btnText.text = "今すぐ復帰";
		}
		Obj.GetComponent<PopHeroRevive>().mainText.text = "<color=#44ccee>"+ hdataM.name +"</color>は\n"+ hdataM.deathinfo;
		Obj.GetComponent<PopHeroRevive>().infoText.text = "<color=#44ccee>"+ hdataM.name +"</color>がいないとバッジの獲得量や\nダメージ量が大きく下がります！";
		Obj.GetComponent<PopHeroRevive>().dataText.text =  "<color=#44ccee>DPS </color>";
		Obj.GetComponent<PopHeroRevive>().dataText.text += "<color=#da502b>-"+ BigCalNum.ConvertString(hdata.finalDPS) +"/秒</color>";
		if(hdata.skill > 0){
		// Evolved heroes' skill count includes the seven base skills, so 7 is taken off; an
		// evolved hero with skill 10 reports 3 skills.
		Obj.GetComponent<PopHeroRevive>().dataText.text += "\n<color=#da502b>"+ ((hdata.evolution>0)?(hdata.skill-7):hdata.skill) +"個</color>のスキルが発動しません";
		}
		double nowtime  = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);
		double alltime  = hdata.deathtime -nowtime;
		// The cost is recomputed from the seconds left and written back into hdata, so later reads
		// of hdata.deathgem see the new price.
		hdata.deathgem = MainGameControl.self.DeathGemCal(alltime);
		Obj.GetComponent<PopHeroRevive>().deathgem = hdata.deathgem;
		if(off == 1){
			OffReviveFlag = true;
			// The half-price case rounds up, so 7 becomes Ceiling(3.5) = 4.
			Obj.GetComponent<PopHeroRevive>().deathgem
			   = (long)System.Math.Ceiling(Obj.GetComponent<PopHeroRevive>().deathgem*0.5);
		}
		
		// Splits the seconds left into hours, minutes and seconds: 3725 gives 01:02:05.
		string timetext = string.Format("{0:00}:{1:00}:{2:00}",System.Math.Floor(alltime/60/60),System.Math.Floor((alltime/60%60)),System.Math.Floor(alltime%60));
		Obj.GetComponent<PopHeroRevive>().timerText.text = "<color=#da502b>"+ timetext +"</color>";
		Obj.GetComponent<PopHeroRevive>().timerText.text+= "で<color=#44ccee>"+ hdataM.name +"</color>は復帰します";
		Obj.GetComponent<PopHeroRevive>().priceText.text = BigCalNum.ConvertLongString(Obj.GetComponent<PopHeroRevive>().deathgem);

		if(off == 1)
			Obj.GetComponent<PopHeroRevive>().offImg.SetActive(true);
		else
			Obj.GetComponent<PopHeroRevive>().offImg.SetActive(false);
	}

	/// <summary>
	/// Saves all game data before showing the reward. The type picks the sprite and text; for any
	/// type other than coin, skill or gem, those two keep what they showed last time.
	/// </summary>
	public void PutPopUpFairy(Vector3 pos, string type, string value){

		OpenResetPopUp();

		GameObject Obj = FairyBase;
		Obj.SetActive(true);

		MainGameControl.self.AllSave();

		Obj.GetComponent<PopFairyBase>().btnFlag = true;
		Obj.GetComponent<PopFairyBase>().sendMProc = "ssss";
		Obj.GetComponent<PopFairyBase>().type = type;
		Obj.GetComponent<PopFairyBase>().value = value;
		Obj.GetComponent<PopFairyBase>().pos = pos;
		if(type == "coin"){
		Obj.GetComponent<PopFairyBase>().mainImage.sprite = ImageDataBank.self.PlayerSkillImg[5];
		Obj.GetComponent<PopFairyBase>().rewardText.text = value +"のバッジを獲得";
		}else if(type == "skill"){
		// Here value holds a 1-based player skill number. The shown effect time is half the
		// skill's time, so 30 shows as 15.
		Obj.GetComponent<PopFairyBase>().mainImage.sprite = ImageDataBank.self.PlayerSkillImg[int.Parse(value)-1];
		Obj.GetComponent<PopFairyBase>().rewardText.text = MainGameControl.self.playerSkillData[int.Parse(value)].info
		 	+"\n"+"効果時間："+ (MainGameControl.self.playerSkillData[int.Parse(value)].time*0.5f) +"秒";
		}else if(type == "gem"){
		Obj.GetComponent<PopFairyBase>().mainImage.sprite = ImageDataBank.self.GemStoreImg[0];
		Obj.GetComponent<PopFairyBase>().rewardText.text = "Bポイントを"+value+"獲得";
		}
	}

	public void AllDelete(){

		// The child count is read once before the loop; hiding children does not change it.
		int i = 0; int getnum = PopUpGroup.childCount;
		for(;i<getnum;i++){
			PopUpGroup.GetChild(i).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Every close hides all panels and clears VideoWindowView. With mode "revive" and a waiting
	/// request, the next revive panel is opened instead of hiding the backdrop.
	/// </summary>
	public void ClosePopUp(string mode = ""){
		AllDelete();
		if(mode == "prestage"){
			MainGameControl.self.ALLATTACKFLAG     = true;
			MainGameControl.self.PRESTAGEPOPUPFLAG = false;
		}
		if(mode == "revive" && heroReviveList.Count > 0){
			heroReviveData tdata = heroReviveList[0];
			heroReviveList.RemoveAt(0);
			// The queued hero is looked up again by heroId, so the panel shows that hero's current
			// data rather than data from when it was queued.
			PutPopUpHeroRevive(MainGameControl.self.heroMasterData[tdata.heroId],
			                   MainGameControl.self.heroMainData[tdata.heroId],
			                   tdata.needgem,
			                   tdata.off);
		}else{
			PopUpAllBase.SetActive(false);
		}
		AdfurikunControl.self.VideoWindowView = false;
	}

	/// <summary>
	/// Called first by most PutPopUp methods so only the new panel ends up visible over the
	/// backdrop.
	/// </summary>
	public void OpenResetPopUp(){
		AllDelete();
		PopUpAllBase.SetActive(true);
	}
}
