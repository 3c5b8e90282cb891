/*
 * Drives the player's six numbered skills in battle. It shows or hides each skill button from the
 * skill's level and remaining run time, starts a skill on request, and turns its on-screen objects
 * off once the run time is used up. Per-skill values live on MainGameControl.self. Levels and
 * cooldown end times are read and written by reflection on playerMainData fields named skill{n}Lv
 * and skill{n}time. Run time, duration and base cooldown sit in playerSkillData, keyed 1 to 6.
 * SkillDrawCheck runs every FixedUpdate and tears down skills 2 to 6 when usetime is zero or less;
 * skill 1 ends through its own SKill1 callbacks instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillMainControl : MonoBehaviour {
	/// <summary>
	/// Single instance, set in Awake so other scripts can reach this component; a later Awake
	/// replaces it.
	/// </summary>
	public static SkillMainControl self;
	public PlayerMainControl PlayerScript;
	public HErikaControl ErikaScript;
	public HSakiControl SakiScript;
	public HAzusaControl AzusaScript;
	/// <summary>
	/// One button per skill, where index i shows skill i+1, so playerSkillData needs an entry for
	/// every key from 1 to the array length.
	/// </summary>
	public GameObject[] skillBtn;



	void Awake() {
		self=this;
	}

	/// <summary>
	/// Calls the main damage handler's skill 1 attack; with SKill1DamageEnd and Skill1AnimEnd it
	/// completes the skill 1 run started in SkillUseCheck.
	/// </summary>
	public void SKill1DamageFunc(){
		MainGameControl.self.MainDMG.Skill1Attack();
	}
	/// <summary>
	/// Undoes what SkillUseCheck did for skill 1: shows the player's main object again and
	/// re-enables normal attacks.
	/// </summary>
	public void SKill1DamageEnd(){
		PlayerScript.playerMainObj.SetActive(true);
		MainGameControl.self.MainDMG.AttackFlag=true;
	}

	public void Skill1AnimEnd(){
		// Hides the skill 1 object only after SKill1DamageEnd has shown the main object again, so
		// calling this first leaves the skill visible.
		if(PlayerScript.playerMainObj.activeSelf){
			PlayerScript.skill1Obj.SetActive(false);
		}
	}

	void FixedUpdate () {
		for(int i=0;i<skillBtn.Length;i++){
			// The (int) unbox needs the skill{n}Lv field to be declared int; a field name that
			// does not exist makes GetField return null and the call throw.
			int lv=(int)MainGameControl.self.playerMainData.GetType().GetField("skill"+(i+1)+"Lv").GetValue(MainGameControl.self.playerMainData);
			double endtime=MainGameControl.self.playerSkillData[(i+1)].usetime;
			// A button stays visible while the skill has a level or is still running. For example,
			// level 0 with usetime 4 keeps it shown until usetime drops to 0; it is hidden only
			// when both are zero or less.
			if(skillBtn[i].activeSelf==false){if(lv>0 || endtime>0){skillBtn[i].SetActive(true);}}
			else{
				if(lv<=0 && endtime<=0){skillBtn[i].SetActive(false);}
			}
		}

		SkillDrawCheck();
	}

	public void SkillDrawCheck(){
		// These checks run every FixedUpdate while a skill's usetime is zero or less. The
		// activeSelf tests make each teardown, including the data refresh for skills 4 and 5,
		// happen once rather than every frame.
		if(MainGameControl.self.playerSkillData[2].usetime<=0){
			if(PlayerScript.skill2Obj.activeSelf){PlayerScript.skill2Obj.SetActive(false);}
			if(AzusaScript.skill2Flag){AzusaScript.Skill2DrawFuncEnd();}
		}
		if(MainGameControl.self.playerSkillData[3].usetime<=0){
			if(PlayerScript.skill3Obj.activeSelf){
				PlayerScript.skill3Obj.SetActive(false);
			}
		}
		if(MainGameControl.self.playerSkillData[4].usetime<=0){
			if(PlayerScript.skill4Obj.activeSelf){
				PlayerScript.skill4Obj.SetActive(false);
				// Skills 4 and 5 refresh game data both when they start and when they end, so
				// their effect is recalculated each way.
				MainGameControl.self.RefreshGameData("refresh");
			}
			if(ErikaScript.skill4Flag){ErikaScript.Skill4DrawFuncEnd();}
		}
		if(MainGameControl.self.playerSkillData[5].usetime<=0){
			if(PlayerScript.skill5Obj.activeSelf){
				PlayerScript.skill5Obj.SetActive(false);
				MainGameControl.self.RefreshGameData("refresh");
			}
		}
		if(MainGameControl.self.playerSkillData[6].usetime<=0){
			if(PlayerScript.skill6Obj.activeSelf){
				PlayerScript.skill6Obj.SetActive(false);
			}
		}
	}




	public void SkillUseCheck(int skillno){
		int lv=(int)MainGameControl.self.playerMainData.GetType().GetField("skill"+skillno+"Lv").GetValue(MainGameControl.self.playerMainData);
		// The (double) unbox requires skill{n}time to be a double field. Any positive stored value
		// blocks use, and the method returns with no effect.
		double nexttime=(double)MainGameControl.self.playerMainData.GetType().GetField("skill"+skillno+"time").GetValue(MainGameControl.self.playerMainData);
		if(nexttime>0){return;}

		if(MainGameControl.self.playerSkillData.ContainsKey(skillno)){
			// A skill that is still running (usetime above zero) cannot be restarted. A skillno
			// with no entry does nothing past the cooldown check.
			if(MainGameControl.self.playerSkillData[skillno].usetime>0){return;}

			SEControl.self.FrontSEPlay(2);

			double time=UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);
			// The base cooldown is multiplied by 60, then cut by this skill's artifact fraction.
			// For example, cooltime 5 gives 300; an artifact value of 0.2 removes 60, leaving 240,
			// so skill{n}time becomes now plus 240.
			double cooltime=MainGameControl.self.playerSkillData[skillno].cooltime*60f;
			if(skillno==1){cooltime-=cooltime*MainGameControl.self.artifactCalParaData.skill1Cooltime;}
			else if(skillno==2){cooltime-=cooltime*MainGameControl.self.artifactCalParaData.skill2Cooltime;}
			else if(skillno==3){cooltime-=cooltime*MainGameControl.self.artifactCalParaData.skill3Cooltime;}
			else if(skillno==4){cooltime-=cooltime*MainGameControl.self.artifactCalParaData.skill4Cooltime;}
			else if(skillno==5){cooltime-=cooltime*MainGameControl.self.artifactCalParaData.skill5Cooltime;}
			else if(skillno==6){cooltime-=cooltime*MainGameControl.self.artifactCalParaData.skill6Cooltime;}
			time=time+cooltime;
			MainGameControl.self.playerMainData.GetType().GetField("skill"+skillno+"time").SetValue(MainGameControl.self.playerMainData,time);

			// Run time starts from the skill's base duration and, for skills 2 to 6, grows by the
			// artifact fraction. For example, time 30 with skill3Usetime 0.5 gives usetime 45.
			// Skill 1 gets no extension.
			MainGameControl.self.playerSkillData[skillno].usetime=MainGameControl.self.playerSkillData[skillno].time; 

			if(skillno==2){MainGameControl.self.playerSkillData[skillno].usetime+=MainGameControl.self.playerSkillData[skillno].usetime*MainGameControl.self.artifactCalParaData.skill2Usetime;}
			else if(skillno==3){MainGameControl.self.playerSkillData[skillno].usetime+=MainGameControl.self.playerSkillData[skillno].usetime*MainGameControl.self.artifactCalParaData.skill3Usetime;}
			else if(skillno==4){MainGameControl.self.playerSkillData[skillno].usetime+=MainGameControl.self.playerSkillData[skillno].usetime*MainGameControl.self.artifactCalParaData.skill4Usetime;}
			else if(skillno==5){MainGameControl.self.playerSkillData[skillno].usetime+=MainGameControl.self.playerSkillData[skillno].usetime*MainGameControl.self.artifactCalParaData.skill5Usetime;}
			else if(skillno==6){MainGameControl.self.playerSkillData[skillno].usetime+=MainGameControl.self.playerSkillData[skillno].usetime*MainGameControl.self.artifactCalParaData.skill6Usetime;}


			MainGameControl.self.playerSkillData[skillno].usemode="player";
			// Skill 1 hides the player's main object and blocks normal attacks until
			// SKill1DamageEnd restores both.
			if(skillno==1){
				PlayerScript.playerMainObj.SetActive(false);
				PlayerScript.skill1Obj.SetActive(true);
				MainGameControl.self.MainDMG.AttackFlag=false;
				// Each cut-in is switched off before on, so it goes through a disable and an
				// enable even when it is still active from a previous use.
				CutInEffectControl.self.SakiCutIn.SetActive(false);
				CutInEffectControl.self.SakiCutInUI.SetActive(false);
				CutInEffectControl.self.SakiCutInUI.SetActive(true);
				CutInEffectControl.self.SakiCutIn.SetActive(true);
				MainGameControl.self.SetTrophyData(13,1);
				SakiScript.Skill1DrawFunc();
			}
			else if(skillno==2){
				PlayerScript.skill2Obj.SetActive(true);
				CutInEffectControl.self.AzusaCutIn.SetActive(false);
				CutInEffectControl.self.AzusaCutInUI.SetActive(false);
				CutInEffectControl.self.AzusaCutInUI.SetActive(true);
				CutInEffectControl.self.AzusaCutIn.SetActive(true);
				AzusaScript.Skill2DrawFunc();
			}
			else if(skillno==3){
				PlayerScript.skill3Obj.SetActive(true);
			}
			else if(skillno==4){
				PlayerScript.skill4Obj.SetActive(true);
				CutInEffectControl.self.ErikaCutIn.SetActive(false);
				CutInEffectControl.self.ErikaCutInUI.SetActive(false);
				CutInEffectControl.self.ErikaCutInUI.SetActive(true);
				CutInEffectControl.self.ErikaCutIn.SetActive(true);
				ErikaScript.Skill4DrawFunc();
				MainGameControl.self.RefreshGameData("refresh");
			}
			else if(skillno==5){
				PlayerScript.skill5Obj.SetActive(true);
				MainGameControl.self.RefreshGameData("refresh");
			}
			else if(skillno==6){
				PlayerScript.skill6Obj.SetActive(true);
			}
		}
	}


	/// <summary>
	/// Restarts the cooldown from the current time and overwrites any earlier skill{n}time, using
	/// the same times-60 and artifact reduction as SkillUseCheck. The artifact field is found by
	/// reflection and must be a float for the (float) unbox to succeed. Neither usetime nor any
	/// skill object is touched.
	/// </summary>
	public void SkillUseEnd(int skillno){
		double time=UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);
		double cooltime=MainGameControl.self.playerSkillData[skillno].cooltime*60f;
		cooltime-=cooltime*(float)MainGameControl.self.artifactCalParaData.GetType().GetField("skill"+skillno+"Cooltime").GetValue(MainGameControl.self.artifactCalParaData);
		time=time+cooltime;
		MainGameControl.self.playerMainData.GetType().GetField("skill"+skillno+"time").SetValue(MainGameControl.self.playerMainData,time);
	}



}
