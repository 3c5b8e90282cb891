/*
 * Drives the main game HUD: other components call its public setters through the static self
 * reference to write DPS, enemy HP, wave, stage, coin, relic and gem values into Text and
 * RectTransform fields wired in the inspector. Damage numbers come from a fixed pool of 25
 * inactive copies built in Start, and a number is dropped when every copy is in use. Up messages
 * use a second pool that grows on demand and stack downward as new ones arrive. The boss methods
 * switch the two boss buttons and the countdown display together. Awake sets self, so callers must
 * run after it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu ("ExScripts/Main/MainUI")]
public class MainUI : MonoBehaviour {
	/// <summary>
	/// Set in Awake; if several instances exist, the last one awakened is the one reached through
	/// this.
	/// </summary>
	public static MainUI self;
	public Camera UICam;
	public GameObject tapEffect;

	public Text TotalDPS;
	public Text MyDPS;
	public Text HeroDPS;

	public Text EnemyName;
	public Text EnemyHP;
	public RectTransform EnemyHPbar;
	public RectTransform EnemyHPbarbase;

	public Text WaveText;

	public Text CoinText;
	public RectTransform CoinTextRect;
	public GameObject CoinImage;

	public Text NowStageNo;
	public Text PrevStageNo;
	public Text NextStageNo;

	public Text NowStageName;
	public Text PrevStageName;
	public Text NextStageName;

	public GameObject RelicObj;
	public Text RelicText;
	public RectTransform RelicTextRect;
	public GameObject RelicImage;

	public GameObject GemObj;
	public Text GemText;
	public RectTransform GemTextRect;
	public GameObject GemImage;

	public GameObject DMGTextParent;
	public GameObject DMGTextObj;
	/// <summary>
	/// Damage text pool, filled in Start; entries are reused by switching them active and inactive,
	/// never destroyed here.
	/// </summary>
	public List<GameObject> dmgTextList = new List<GameObject>();

	public GameObject DropTextParent;
	public GameObject DropTextObj;

	public GameObject BossTime;
	public RectTransform BossTimebar;

	public GameObject BossBtn01;
	public GameObject BossBtn02;

	public Transform UpMessageGroup;
	public GameObject UpMessageObj;
	/// <summary>
	/// Up message pool; SearchUseupText appends a new entry whenever none is inactive.
	/// </summary>
	public List<GameObject> upTextList = new List<GameObject>();

    void Awake()
    {
        self = this;
    }

	// Use this for initialization
	void Start () {
		CreateAlldmgTextObjInstantiate ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PutTapEffect(Vector3 mpos){
		// The main camera's world point is later assigned as localPosition under the effect group,
		// so it is treated as an offset inside that parent.
		Vector3 tpos = Camera.main.ScreenToWorldPoint(mpos);
		tpos.z = 0;
		GameObject eobj = (GameObject)Instantiate(tapEffect, Vector3.zero, Quaternion.Euler( Vector3.zero));
		eobj.transform.SetParent(FieldMainControl.self.EffectGroup.transform);
		// Random.Range with ints excludes the upper bound, so each axis shifts by a whole number
		// from -10 to 10.
		tpos.x += Random.Range (-10,11) * 1;
		tpos.y += Random.Range (-10,11) * 1;
		eobj.transform.localPosition = tpos;
		eobj.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Shows time truncated to one decimal: 7.36 becomes 73.6, floors to 73, then shows "7.3". The
	/// bar uses the enemy HP bar base width as its full length, so time 5 of max 10 on a 400-wide
	/// base gives 200.
	/// </summary>
	public void BossBattleTimeUpdate(float time, float max){
		if (!BossTime.activeSelf) {
			BossTime.SetActive(true);
		}
		float futime = time;
		futime = futime * 10;
		futime = Mathf.Floor(futime);
		futime = futime * 0.1f;
		float MAXBAR = EnemyHPbarbase.sizeDelta.x;
		float per = time / max;
		float domari = MAXBAR * per;
		BossTimebar.sizeDelta = new Vector2(domari, BossTimebar.sizeDelta.y);
		BossTime.GetComponent<Text> ().text = futime.ToString ("f1");
	}

	public void BossBattleStart(){
		BossBtn01.SetActive (false);
		BossBtn02.SetActive (true);
		BossTime.SetActive (true);
	}

	public void BossBattleStop(){
		// Does nothing unless WaveControl reports the wave stage as stopped.
		if (WaveControl.self.stopWaveStage) {
			BossBtn01.SetActive (true);
			BossBtn02.SetActive (false);
			BossTime.SetActive (false);
			BossTimebar.sizeDelta = new Vector2 (0f, BossTimebar.sizeDelta.y);
		}
	}

	public void BossBattleEnd(){
		BossBtn01.SetActive (false);
		BossBtn02.SetActive (false);
		BossTime.SetActive (false);
		BossTimebar.sizeDelta = new Vector2 (0f, BossTimebar.sizeDelta.y);
	}

	public void SetDropText(string coin, Vector3 pos){
		pos.z = 0;
		// Goes through viewport coordinates so the text appears over the same screen spot under
		// the UI camera.
		Vector3 ret = Camera.main.WorldToViewportPoint (pos);
		ret = UICam.ViewportToWorldPoint (ret);
		ret.z = 0;
		// SetParent keeps world scale by default, which can change localScale, so the prefab's
		// local scale is read first and put back afterwards.
		Vector3 scalesave = DropTextObj.transform.localScale;
		GameObject tobj = (GameObject)Instantiate (DropTextObj, Vector3.zero, Quaternion.Euler (Vector3.zero));
		tobj.transform.SetParent (DropTextParent.transform);
		tobj.transform.localScale = scalesave;
		tobj.GetComponent<DropTextScript> ().SetUP (coin, ret);
	}

	public void SetDMGText(BigCalNum dmg, bool cri, string type){
		Vector3 scalesave = DMGTextObj.transform.localScale;
		// SearchUsedmgText already activates the object it returns; when all 25 are active the
		// damage number is skipped.
		GameObject tobj = SearchUsedmgText ();
		if (tobj != null) {
			tobj.transform.localScale = scalesave;
			tobj.GetComponent<DMGTextScript> ().SetUP (BigCalNum.ConvertString(dmg), cri, type);
		}
	}

	public void CreateAlldmgTextObjInstantiate(){
		for (int i=0; i<25; i++) {
			GameObject tobj = (GameObject)Instantiate(DMGTextObj, new Vector3(0,0,0), Quaternion.Euler( Vector3.zero));
			tobj.transform.SetParent (DMGTextParent.transform);
			tobj.SetActive (false);
			dmgTextList.Add (tobj);
		}
	}

	/// <summary>
	/// Returns the first inactive entry in list order after activating it, or null when every entry
	/// is active.
	/// </summary>
	public GameObject SearchUsedmgText(){
		foreach (GameObject obj in dmgTextList) {
			if (!obj.activeSelf) {
				obj.SetActive (true);
				return obj;
			}
		}
		return null;
	}

	public void SetCoin(string coin){
		CoinText.text = coin;
		int length = CoinText.text.Length;
		// Width is 20 per character with a minimum of 30: "5" gives 30, "1234" gives 80, putting
		// the icon at x = -40, half the width to the left.
		float width = length * 20f;
		if (width < 30) {
			width = 30f;
		}
		CoinTextRect.sizeDelta = new Vector2 (width, CoinTextRect.sizeDelta.y);
		Vector3 rets = CoinImage.transform.localPosition;
		rets.x = width * -0.5f;
		CoinImage.transform.localPosition = rets;
	}

	public void SetRelic(string relic){
		RelicText.text = relic;
		int length = relic.Length;
		// Same sizing as SetCoin, but the icon sits at -1.3 times the width below 100 and -1 times
		// from 100: "12" gives 40 and -52, "12345" gives 100 and -100.
		float width = length * 20f;
		if (width < 30) {
			width = 30f;
		}
		RelicTextRect.sizeDelta = new Vector2 (width, RelicTextRect.sizeDelta.y);
		Vector3 rets = RelicImage.transform.localPosition;
		rets.x = width * -1.3f;
		if (width >= 100) {
			rets.x = width * -1f;
		}
		RelicImage.transform.localPosition = rets;
	}

	public void RelicViewCheck(){
		if (!RelicObj.activeSelf) {
			RelicObj.SetActive(true);
		}
		// Sets the TimerView wait back to 3.5 on every call, whether or not the object was already
		// showing.
		RelicObj.GetComponent<TimerView> ().waittime = 3.5f;
	}

	public void SetGem(string gem){
		GemText.text = gem;
		int length = gem.Length;
		float width = length * 20f;
		if (width < 30) {
			width = 30f;
		}
		GemTextRect.sizeDelta = new Vector2 (width, GemTextRect.sizeDelta.y);
		Vector3 rets = GemImage.transform.localPosition;
		rets.x = width * -1.3f;
		if (width >= 100) {
			rets.x = width * -1f;
		}
		GemImage.transform.localPosition = rets;
	}

	public void GemViewCheck(){
		if (!GemObj.activeSelf) {
			GemObj.SetActive(true);
		}
		GemObj.GetComponent<TimerView> ().waittime = 3.5f;
	}

	public void CreateAllupTextObjInstantiate(){
		for (int i=0; i<25; i++) {
			GameObject tobj = (GameObject)Instantiate(UpMessageObj, new Vector3(0,0,0), Quaternion.Euler( Vector3.zero));
			tobj.transform.SetParent (UpMessageGroup);
			tobj.transform.localPosition = Vector3.zero;
			tobj.transform.localScale = Vector3.one;
			tobj.SetActive (false);
			upTextList.Add (tobj);
		}
	}

	/// <summary>
	/// Unlike the damage pool, this leaves the returned object inactive and never returns null;
	/// with no free entry it creates and appends a new one.
	/// </summary>
	public GameObject SearchUseupText(){
		foreach (GameObject obj in upTextList) {
			if (!obj.activeSelf) {
				return obj;
			}
		}
		GameObject tobj = (GameObject)Instantiate(UpMessageObj, new Vector3(0,0,0), Quaternion.Euler( Vector3.zero));
		tobj.transform.SetParent (UpMessageGroup);
		tobj.transform.localPosition = Vector3.zero;
		tobj.transform.localScale = Vector3.one;
		tobj.SetActive (false);
		upTextList.Add (tobj);
		return tobj;
	}

	public void PutUpErrorMessage(string text){
		GameObject tobj = SearchUseupText ();
		tobj.GetComponent<UpMessageText> ().StartUp ();
		tobj.GetComponent<UpMessageText> ().mainText.text = text;
		// The new message is still inactive during this loop, so only messages already showing
		// move down, each by its own background height.
		foreach (GameObject obj in upTextList) {
			if(obj.activeSelf){
				Vector3 mpos = obj.transform.localPosition;
				float upper = -1f * obj.GetComponent<UpMessageText>().backImg.GetComponent<RectTransform>().sizeDelta.y;
				mpos.y += upper; 
				obj.transform.localPosition = mpos;
			}
		}
		tobj.SetActive (true);

	}

	public void SetStage(int stageno, string prevn, string nown, string nextn){
		NowStageNo.text = stageno.ToString ();
		// Font scale follows digit count: stage 5 uses 26, 120 uses 22, 1500 uses 17.
		int length = NowStageNo.text.Length;
		if (length >= 4) {
			NowStageNo.transform.gameObject.GetComponent<BitmapFontScaler> ().FontScale = 17f;
			NowStageNo.transform.gameObject.GetComponent<BitmapFontScaler> ().UpdateScale ();
		}else if(length == 3){
			NowStageNo.transform.gameObject.GetComponent<BitmapFontScaler> ().FontScale = 22f;
			NowStageNo.transform.gameObject.GetComponent<BitmapFontScaler> ().UpdateScale ();
		}else{
			NowStageNo.transform.gameObject.GetComponent<BitmapFontScaler> ().FontScale = 26f;
			NowStageNo.transform.gameObject.GetComponent<BitmapFontScaler> ().UpdateScale ();
		}
		int prev = stageno - 1;
		int next = stageno + 1;
		// Stage 1 gives prev 0, so the previous label is blank.
		if (prev > 0) {
			PrevStageNo.text = prev.ToString ();
		} else {
			PrevStageNo.text = string.Empty;
		}
		// The next label is blank once next reaches MAXSTAGE, for example stage 99 with MAXSTAGE
		// 100.
		if (next >= MainGameControl.self.MAXSTAGE) {
			NextStageNo.text = string.Empty;
		} else {
			NextStageNo.text = next.ToString ();
		}
		NextStageName.text = nextn;
		PrevStageName.text = prevn;
		NowStageName.text = nown;
	}

	public void SetWave(int wave, int max){
		WaveText.text = wave.ToString () + "/" + max.ToString ();
	}

	public void SetEnemyName(string name){
		EnemyName.text = name;
	}

	public void SetEnemyHPGage(BigCalNum now, BigCalNum max){
		float MAXBAR = EnemyHPbarbase.sizeDelta.x;
		// The ratio is computed as a BigCalNum and its num field cast to float before scaling the
		// base width.
		BigCalNum per = now / max;
		float perx = (float)per.num;
		EnemyHP.text = BigCalNum.ConvertString (now) + " HP";
		float domari = MAXBAR * perx;
		EnemyHPbar.sizeDelta = new Vector2 (domari, EnemyHPbar.sizeDelta.y);
	}

	public void SetTotalDPS(BigCalNum dps){
		TotalDPS.text = BigCalNum.ConvertString (dps);
	}
	public void SetMyDPS(BigCalNum dps){
		MyDPS.text = BigCalNum.ConvertString (dps);
	}
	public void SetHeroDPS(BigCalNum dps){
		HeroDPS.text = BigCalNum.ConvertString (dps);
		// When the under-menu index is 1, the same value is also written into that panel's left
		// text with a grey DPS suffix.
		if (UnderMenuMain.self.nowIndex == 1) {
			UnderMenuMain.self.UIPlusObj [UnderMenuMain.self.nowIndex].GetComponent<MenuUIOtherView> ().LeftText.text = BigCalNum.ConvertString (dps) + " <color=#696969>DPS</color>";
		}
	}
}
