/*
 * The same press-and-release button as the gem menu entries, plus a FixedUpdate that writes the
 * remaining time of the skill chosen by sendMCnt into levelText. Values 3 and 4 are the only ones
 * handled, and other counts leave the text untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuUIDiaSkillBase : MonoBehaviour {

	public Image mainImage;
	public Text titleText;
	public Text levelText;
	public Text infoText;

	public Image btnImage;
	public bool btnFlag;
	public bool btnPush;

	public GameObject CoinIcon;
	public Text priceText;
	public Text updText;
	public int sendMCnt;

	public string sendMProc = string.Empty;
	public string sendPopupProc = string.Empty;
	
	public void BtnClick(){
		if (!btnFlag) {
			return;
		}
		btnPush = true;
		btnImage.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
	}

	public void BtnUp(){
		if (!btnPush) {
			return;
		}
		if (sendMProc != string.Empty) {
			SEControl.self.FrontSEPlay(0);
			btnPush = false;
			MainGameControl.self.SendMessage (sendMProc, sendMCnt);
		}
		btnImage.gameObject.transform.localScale = Vector3.one;
	}

	public void BtnOff(){
		btnPush = false;
		btnImage.gameObject.transform.localScale = Vector3.one;
	}
	
	public void BgClick(){
		if (sendPopupProc != string.Empty) {
			MainGameControl.self.SendMessage(sendPopupProc, sendMCnt);
		}
	}

	void FixedUpdate(){
		if (sendMCnt == 3) {
			// Skill 3 holds seconds left, floored for display: 12.7 shows as 12.
			if (MainGameControl.self.playerMainData.gemskill3time > 0) {
				int time = (int)Math.Floor (MainGameControl.self.playerMainData.gemskill3time);
				levelText.text = "残り" + time.ToString () + "秒";
			} else {
				levelText.text = string.Empty;
			}
		} else if (sendMCnt == 4) {
			if (MainGameControl.self.playerMainData.gemskill4time > 0) {
				// Skill 4 holds an end time in Unix seconds, so the remaining time is that value
				// minus the current UTC time.
				double timetmp = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);
				double time = MainGameControl.self.playerMainData.gemskill4time - timetmp;
				// Hours, minutes and seconds from the remaining seconds: 3725 gives 01:02:05.
				string timerText = string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(time / 60 / 60), Math.Floor((time / 60) % 60), time % 60);
				levelText.text = "残り" + timerText + "";
				// While skill 4 runs, the button is disabled and dimmed. It is re-enabled and
				// restored to white once the stored time is 0 or less.
				btnFlag = false;
				btnImage.color = new Color (0.3f, 0.3f, 0.3f);
			} else {
				if(!btnFlag){
					btnFlag = true;
					btnImage.color = new Color (1f, 1f, 1f);
				}
				levelText.text = string.Empty;
			}
		}
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
	}

}
