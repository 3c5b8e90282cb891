/*
 * Treats the OK button as a press then release. A press while btnFlag is set marks the button
 * pushed and enlarges it. Only a release after such a press grants the stored reward at pos,
 * clears type and value, and closes the top UI. Btn1Off cancels the press and restores the scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopFairyBase : MonoBehaviour {
	
	public Image mainImage;
	public Text rewardText;
	public Image btnOKImage;
	public bool btnFlag;
	public bool btnPush;
	public Text btnOKText;
	public int sendMCnt;
	public string sendMProc = string.Empty;

	public string type;
	public string value;
	public Vector3 pos;

	public void Btn1Click(){
		if(!btnFlag) return;
		btnPush = true;
		btnOKImage.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
	}
	public void Btn1Up(){
		if(!btnPush) return;
		btnPush = false;
		FieldMainControl.self.BentoRewardGet(pos, type, value);
		AdfurikunControl.self.VideoWindowView = false;
		type = string.Empty;
		value = string.Empty;
		CloseProc();
		btnOKImage.gameObject.transform.localScale = Vector3.one;
	}
	public void Btn1Off(){
		btnPush = false;
		btnOKImage.gameObject.transform.localScale = Vector3.one;
	}
	
	public void CloseProc(){
		TopUIMain.self.CloseTopUI();
	}
	
	// Use this for initialization
	private void Start () {

	}
	
	// Update is called once per frame
	private void Update () {
		
	}
}
