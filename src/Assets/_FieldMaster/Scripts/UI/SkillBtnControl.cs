/*
 * Drives one player skill button every frame from the shared skill data of MainGameControl. While
 * the skill is active it counts usetime down and fills the gauge in orange. When the skill ends,
 * it calls SkillUseEnd once for player-used skills. It then shows the cooldown stored as a Unix
 * end time in playerMainData's field skillNtime, and restores the button when that time has
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillBtnControl : MonoBehaviour {

	public Image btnimg;
	public Text timetext;
	public Image gageimg;
	public Image backimg;

	/// <summary>
	/// Key into playerSkillData; it also picks the skill{no}time field, so skill 2 uses skill2time.
	/// </summary>
	public int skillno;

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {

		if(MainGameControl.self.playerSkillData[skillno].usetime > 0){
			timetext.text = TimeCalToText(MainGameControl.self.playerSkillData[skillno].usetime);
			// Counting down by deltaTime makes usetime drop by about one per real second; 15 left
			// of a 30 s skill fills half the gauge.
			MainGameControl.self.playerSkillData[skillno].usetime -= 1f*Time.deltaTime;
			btnimg.color = new Color(0.5f, 0.5f, 0.5f);
			gageimg.color = new Color(1f, 0.51f, 0f);
	    	double cntfill = MainGameControl.self.playerSkillData[skillno].usetime
		 	                  /(double)MainGameControl.self.playerSkillData[skillno].time;
	    	gageimg.fillAmount = (float)cntfill;
		}else{
			if(MainGameControl.self.playerSkillData[skillno].usemode == "player"){
				SkillMainControl.self.SkillUseEnd(skillno);
				// Clearing usemode makes SkillUseEnd run only on the first frame after the skill
				// ends.
				MainGameControl.self.playerSkillData[skillno].usemode = string.Empty;
			}else{
				MainGameControl.self.playerSkillData[skillno].usemode = string.Empty;
			}

			double time = (double)MainGameControl.self.playerMainData
                                .GetType().GetField("skill"+ skillno +"time").GetValue(MainGameControl.self.playerMainData);
			if(time > 0){
				double nowtime  = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);
				double alltime  = time -nowtime;
				// When the cooldown has passed, the stored end time is reset to 0 and the frame
				// ends; the button is restored on the next frame.
				if(alltime <= 0){
					MainGameControl.self.playerMainData.GetType()
                                   .GetField("skill"+ skillno +"time").SetValue(MainGameControl.self.playerMainData, 0);
					return;
				}

				timetext.text = TimeCalToText(alltime);
				MainGameControl.self.playerMainData.GetType()
                               .GetField("skill"+ skillno +"time").SetValue(MainGameControl.self.playerMainData, time);
				btnimg.color = new Color(0.5f, 0.5f, 0.5f);
				gageimg.color = new Color(1f, 1f, 1f);
				// cooltime is in minutes, hence × 60: with 150 s left of a 5-minute cooldown the
				// gauge is at 0.5.
				double cntfill = alltime/(MainGameControl.self.playerSkillData[skillno].cooltime*60);
				gageimg.fillAmount = (float)cntfill;
			}else{
				btnimg.color = new Color(1f, 1f, 1f);
				gageimg.color = new Color(1f, 1f, 1f);
				timetext.text = string.Empty;
				gageimg.fillAmount = 1;
			}
		}
	}

	/// <summary>
	/// Formats seconds as mm:ss, dropping fractions; minutes are not capped at 60, so 125.7 gives
	/// "02:05" and 3700 gives "61:40".
	/// </summary>
	private string TimeCalToText(double time){
		double tmin = System.Math.Floor(time/60);
		time -= tmin*60;
		return string.Format("{0:d2}:{1:d2}",(int)(tmin),(int)(time));
	}

}
