/*
 * Drives one achievement row's press-and-release button. BtnClick arms a press only while btnFlag
 * is true and enlarges the button image. BtnUp then sends sendMProc with sendMCnt to
 * MainGameControl. BtnOff cancels the press, and BgClick sends sendPopupProc instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopUIAchievementBase : MonoBehaviour {

	public Image mainImage;
	public Text titleText;
	public Text dataText;
	public GameObject[] starObj;

	public Image btnImage;
	public bool btnFlag;//押せるかどうか
	public bool btnPush;//押したかどうか

	public Text priceText;//ギフト付き
	public Text btnText;

	public GameObject[] bg_base;
	public GameObject[] bg_clear;

	public int sendMCnt;
	public string sendMProc = string.Empty;
	public string sendPopupProc = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void BtnClick(){
		if(btnFlag == false)return;
		btnPush = true;
		btnImage.gameObject.transform.localScale = new Vector3(1.05f,1.05f,1.05f);
	}
	public void BtnUp(){
		// A release with no accepted press before it does nothing.
		if(btnPush == false)return;

		if(sendMProc != string.Empty){
			SEControl.self.FrontSEPlay(1);
			btnPush = false;
			// SendMessage calls the method named by sendMProc on MainGameControl's object, passing
			// sendMCnt.
			MainGameControl.self.SendMessage(sendMProc,sendMCnt);
		}

		btnImage.gameObject.transform.localScale = Vector3.one;
	}
	public void BtnOff(){
		btnPush = false;
		btnImage.gameObject.transform.localScale = Vector3.one;
	}
	public void BgClick(){
		if(sendPopupProc != string.Empty){
			MainGameControl.self.SendMessage(sendPopupProc,sendMCnt);
		}
	}
}
