/*
 * Turns taps, automatic attacks and skills into damage sent to the wave controller, and estimates
 * a displayed total DPS. Each of these hits is also recorded with an age in dmgcontrol and a value
 * in dmgcal. Update ages these entries in 0.2-second ticks, decays and expires them, and shows
 * their sum plus HeroDPS. Hero attacks go straight to the wave and are not recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainDMGControl : MonoBehaviour
{
	public WaveControl waveCtrl;

	float caltime = 0f;
	/// <summary>
	/// Parallel lists: entry j of dmgcontrol is the age in seconds of the hit whose damage is entry
	/// j of dmgcal.
	/// </summary>
	List<float> dmgcontrol = new List<float> ();
	List<BigCalNum> dmgcal = new List<BigCalNum> ();
	BigCalNum MyDPS = new BigCalNum (1, 0);//始めは1
	BigCalNum HeroDPS = new BigCalNum (0, 0);
	public bool AttackFlag = true;
	float HeroAtkWait = 2.0f;

	void Start ()
	{
	}

	void FixedUpdate ()
	{
		MainUI.self.SetMyDPS (MyDPS);
		MainUI.self.SetHeroDPS (HeroDPS);
	}

	public BigCalNum GetMyDPS ()
	{
		return MyDPS;
	}

	public void SetMyDPS (BigCalNum dps)
	{
		MyDPS = dps;
	}

	public void SetHeroAllDPS (BigCalNum total)
	{
		HeroDPS = total;
	}

	public float GetHeroWaitTime ()
	{
		return HeroAtkWait;
	}

	public void SetHeroAttack (int charaID, float waitcnt, GameObject effectObj = null)
	{
		// For example, a waitcnt of 0.5 becomes 1, while a waitcnt of 3 deals three times the
		// hero's current DPS.
		if (waitcnt < 1.0f) {
			waitcnt = 1.0f;
		}

		BigCalNum dmg = MainGameControl.self.GetHeroNowDPS (charaID) * waitcnt;
        SEControl.self.SubCharSEPlay(charaID-1);
		waveCtrl.Attack ("hero", dmg, false, effectObj);
	}

	public void Skill1Attack ()
	{
		BigCalNum dmg = (BigCalNum)MainGameControl.self.playerSkillData [1].cal.Clone ();
		bool cri = true;
		
		dmgcontrol.Add (0.0f);
		dmgcal.Add (dmg);

		waveCtrl.Attack ("skill", dmg, cri, null);
	}

	public void GemSkill1Attack ()
	{

		BigCalNum dmg = (BigCalNum)waveCtrl.maxhp.Clone ();
		bool cri = true;
		
		dmgcontrol.Add (0.0f);
		dmgcal.Add (dmg);
		
		waveCtrl.Attack ("skill", dmg, cri, null);
	}

	public void AutoAttack ()
	{
		if (MainGameControl.self.PRESTAGEEFFECT) {
			return;
		}

		BigCalNum dmg = MyDPS;
		bool cri = false;

		if(waveCtrl.enemytype==2 || waveCtrl.enemytype == 3){
			dmg *= (1.0f + MainGameControl.self.gameCalParaData.BossDamageUp);
		}

		dmgcontrol.Add (0.0f);
		dmgcal.Add (dmg);

		waveCtrl.Attack("skill", dmg, cri,null);
	}

	public void TouchAttack (string type = "def")
	{
		if (!AttackFlag) {
			return;
		}

		// Gem-triggered taps skip the all-attack gate, the tap trophy and statistics, and the tap
		// effect.
		if (type != "gem") {
			if (!MainGameControl.self.ALLATTACKFLAG) {
				return;
			}
			
			MainGameControl.self.SetTrophyData (8, 1);
			MainGameControl.self.SetStatisticsData ("tap", 1);
			
			MainUI.self.PutTapEffect (Input.mousePosition);
		}

		if(MainGameControl.self.playerSkillData[6].usetime>0){
			waveCtrl.Skill6Func();
		}
		
		bool cri = false;
		BigCalNum dmg = MyDPS;
		float qrt = 5.0f;
		// Critical chance in percent, starting from 5 and adding bonuses.
		qrt += MainGameControl.self.gameCalParaData.CriticalUp + MainGameControl.self.artifactCalParaData.CriticalUp;

		if (MainGameControl.self.playerSkillData [3].usetime > 0) {
			// Skill 3 raises the chance by its value taken as a percentage of the chance; for
			// example, a chance of 10 with a value of 50 gives 10 + 10*0.5 = 15.
			double skill3 = BigCalNum.ConvertBCNLong(MainGameControl.self.playerSkillData [3].cal)*0.01;
			qrt += qrt*(float)skill3;
		}

		if (Random.Range (0.0f, 100.0f) <= qrt) {

			cri = true;
			dmg *= (4.0f + MainGameControl.self.gameCalParaData.CriticalDamageUp + MainGameControl.self.artifactCalParaData.CriticalDamageUp);
			MainGameControl.self.SetTrophyData (14, 1);
			MainGameControl.self.SetStatisticsData ("critical", 1);
		}

		// Enemy types 2 and 3 get the boss bonus, applied after any critical multiplier.
		if(waveCtrl.enemytype==2 || waveCtrl.enemytype == 3){
			dmg *= (1.0f + MainGameControl.self.gameCalParaData.BossDamageUp);
		}

		dmgcontrol.Add (0.0f);
		dmgcal.Add (dmg);

		waveCtrl.Attack("player", dmg, cri,null);

	}

	void Update ()
	{

		BigCalNum DPSCnt = new BigCalNum (0, 0);

		foreach (Touch touch in Input.touches) {
			// Touches that begin over a UI element do not attack.
			if (touch.phase == TouchPhase.Began && 
					!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject (touch.fingerId)) {
				TouchAttack ("def");
			}
		}

		caltime += 1.0f * Time.deltaTime;
		float ctrlTime = 0.2f;

		if (caltime >= ctrlTime) {
			caltime = 0.0f;
			for (int i = dmgcontrol.Count,j=0;j<i;j++) {
				dmgcontrol [j] += 0.2f;//有効時間加算

				// Decay starts on the second tick, because the first tick brings the age to 0.2,
				// which is not above 0.2. A hit of 100 counts as 100, then 23, then 5.29, then
				// about 1.22, and is dropped once its age reaches 1.0.
				if (dmgcontrol [j] > 0.2f) {
					dmgcal [j] = dmgcal [j] * 0.23f;
				}
				
				if (dmgcontrol [j] >= 1.0f) {
					// Decrementing j and i revisits the element that shifted into this slot and
					// shortens the loop bound to match.
					dmgcontrol.RemoveAt (j);
					dmgcal.RemoveAt (j);
					j = j-1;
					i = i-1;
				} else if (dmgcal [j] <= new BigCalNum (0, 0)) {
					dmgcontrol.RemoveAt (j);
					dmgcal.RemoveAt (j);
					j = j-1;
					i = i-1;
				} else {
					DPSCnt += dmgcal [j];
				}
				
			}

			DPSCnt += HeroDPS;

			MainUI.self.SetTotalDPS (DPSCnt);

		}


	}
}
