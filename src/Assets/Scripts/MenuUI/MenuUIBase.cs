/*
 * Drives one menu row with a main button and optional x10 and x100 buttons: pressing a button
 * enlarges its image, and releasing it plays sound effect 1 and sends the method named by
 * sendMProc to MainGameControl with that button's count. Update times the main button: holding it
 * past 0.2 s or tapping it quickly five times reveals the extra buttons. viewPlusBtnTimer then
 * keeps them visible for 2 s after the last reveal or use, and they hide once it runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUIBase : MonoBehaviour {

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

	public GameObject btn10;
	public Image btnImage10;
	public bool btnFlag10;
	public bool btnPush10;
	public Text priceText10;

	public GameObject btn100;
	public Image btnImage100;
	public bool btnFlag100;
	public bool btnPush100;
	public Text priceText100;

	public int sendMCnt;
	public int sendMCnt10;
	public int sendMCnt100;
	public bool viewBtn10;
	public bool viewBtn100;

	public float pushTimer;

	/// <summary>
	/// Method name sent on release. While it is empty, no release sends anything.
	/// </summary>
	public string sendMProc = string.Empty;
	public string sendPopupProc = string.Empty;

	public float viewPlusBtnTimer;
	private float viewPlusBtnTimerMax = 2f;

	/// <summary>
	/// pushCnt counts quick taps, and pushCntTime is the window for them. Each counted tap
	/// subtracts 0.2 s, floored at 0, and Update adds elapsed time. Both reset once the window
	/// passes 1.5 s.
	/// </summary>
	private int pushCnt;
	private float pushCntTime;

	public void BtnClick(){
		if (!btnFlag) {
			return;
		}
		btnPush = true;
		pushTimer = 0;
		btnImage.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
	}

	public void BtnUp(){
		if (!btnPush) {
			return;
		}

		if (sendMProc != string.Empty) {			
			SEControl.self.FrontSEPlay(1);
			btnPush = false;
			pushTimer = 0;
			MainGameControl.self.SendMessage (sendMProc, sendMCnt);
			pushCnt += 1;
			pushCntTime -= 0.2f;
			if( pushCntTime < 0f){ pushCntTime = 0; }
		}
		btnImage.gameObject.transform.localScale = Vector3.one;
	}

	public void BtnOff(){
		btnPush = false;
		pushTimer = 0f;
		btnImage.gameObject.transform.localScale = Vector3.one;
	}

	public void BtnClick10(){
		if (!btnFlag10) {
			return;
		}
		btnPush10 = true;
		btnImage10.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
	}

	public void BtnUp10(){
		if (!btnPush10) {
			return;
		}
		
		if (sendMProc != string.Empty) {	
			SEControl.self.FrontSEPlay(1);
			btnPush10 = false;
			MainGameControl.self.SendMessage (sendMProc, sendMCnt10);
			// Each bulk purchase restarts the 2 s visibility of the extra buttons.
			viewPlusBtnTimer = viewPlusBtnTimerMax;
			// Bulk taps feed the rapid-tap counter only when the x100 button is enabled.
			if(btnFlag100){
				pushCnt += 1;
				pushCntTime -= 0.2f;
				if( pushCntTime < 0f){ pushCntTime = 0; }
            }
		}
		btnImage10.gameObject.transform.localScale = Vector3.one;
	}
	
	public void BtnOff10(){
		btnPush10 = false;
		btnImage10.gameObject.transform.localScale = Vector3.one;
	}

	public void BtnClick100(){
		if (!btnFlag100) {
			return;
		}
		btnPush100 = true;
		btnImage100.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
	}
	
	public void BtnUp100(){
		if (!btnPush100) {
			return;
		}
		
		if (sendMProc != string.Empty) {	
			SEControl.self.FrontSEPlay(1);
			btnPush100 = false;
			MainGameControl.self.SendMessage (sendMProc, sendMCnt100);
			viewPlusBtnTimer = viewPlusBtnTimerMax;
        }
		btnImage100.gameObject.transform.localScale = Vector3.one;
	}
	
	public void BtnOff100(){
		btnPush100 = false;
		btnImage100.gameObject.transform.localScale = Vector3.one;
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
		// Runs only when the x10 button is enabled and assigned. Five counted taps before the
		// window lapses reveal the extra buttons.
		if(btnFlag10 && btnImage10 != null && pushCnt > 0){
			pushCntTime += 1f * Time.deltaTime;
			if(pushCnt >= 5){
				viewPlusBtnTimer = viewPlusBtnTimerMax;
				if(viewBtn10 && btn10 != null)
					btn10.SetActive(true);
				if(viewBtn100 && btn100 != null)
					btn100.SetActive(true);
			}
			if(pushCntTime > 1.5f){
				pushCnt = 0;
				pushCntTime = 0;
			}
		}
		if (btnPush) {
			pushTimer += 1 * Time.deltaTime;
			// A press held past 0.2 s is a long press. Clearing btnPush makes the later BtnUp
			// return without sending, and the extra buttons are shown instead.
			if (pushTimer > 0.2f) {
				btnPush = false;
				pushTimer = 0;
				btnImage.gameObject.transform.localScale = Vector3.one;
				viewPlusBtnTimer = viewPlusBtnTimerMax;
				if(viewBtn10 && btn10 != null)
					btn10.SetActive(true);
				if(viewBtn100 && btn100 != null)
					btn100.SetActive(true);
			}
		}
		// -10 means already hidden. The timer counts down while it is at least 0. Once it drops to
		// 0 or below, the buttons are hidden once and the timer is parked at -10. Starting from
		// the default 0, the first frame hides them.
		if (viewPlusBtnTimer <= 0 && viewPlusBtnTimer > -10) {
			if(btn10 != null)
				btn10.SetActive(false);
			if(btn100 != null)
				btn100.SetActive(false);
			viewPlusBtnTimer = -10f;
		}else if(viewPlusBtnTimer >= 0){
			viewPlusBtnTimer -= 1 * Time.deltaTime;
		}
	}

}
