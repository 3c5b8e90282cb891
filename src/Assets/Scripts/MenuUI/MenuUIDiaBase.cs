/*
 * A single menu button that scales up on press and, on release, plays sound effect 0 and sends
 * sendMProc with sendMCnt to MainGameControl. BgClick sends sendPopupProc with the same count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUIDiaBase : MonoBehaviour {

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
		// With sendMProc empty, a release only restores the scale, and btnPush stays set.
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

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
