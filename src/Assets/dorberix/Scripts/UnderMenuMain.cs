/*
 * Builds and refreshes the rows of a bottom tab menu, where each tab index owns a scroll board, an
 * optional helper UI and a dictionary of row objects keyed by strings such as "player", "pskill3"
 * or "hero12". OnclickUnderBtn hides the previous tab, stores the new index in nowIndex and sends
 * the button's proc name to MainGameControl through UISet. The Put methods, called while nowIndex
 * points at the active tab, instantiate a row from its prefab the first time its key is seen and
 * otherwise reuse it, then fill in text, sprites, enabled flags and the proc names the row
 * carries. Layout state is shared through totalheight: ResetUIBoard zeroes it, each Put call moves
 * it further down, and SetUIBoardsizeDelta turns it into the board height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UnderMenuMain : MonoBehaviour {

	/// <summary>
	/// Singleton reference assigned in Awake, so it stays null until this object has awakened.
	/// </summary>
	public static UnderMenuMain self;

	/// <summary>
	/// The outer key is the tab index (nowIndex), and the inner key is a row name such as
	/// "gembuy"+id or "h"+heroID+"skill"+skillID. The Put methods index PanelObj[nowIndex]
	/// directly, so that entry must exist first, which ResetUIBoard ensures; otherwise a
	/// KeyNotFoundException is thrown.
	/// </summary>
	public Dictionary<int,Dictionary<string,GameObject>> PanelObj = new Dictionary<int, Dictionary<string, GameObject>>();
	public int nowIndex;						//表示中のタブ-1
	public GameObject[] ScrollMainBoard;		//メインスクロールオブジェクト
	public GameObject[] UIScrollObj;			//メインタブのUI
	public GameObject[] UIPlusObj;				//補助UI
	public GameObject NewObj;					//NEW新規オブジェクト用
	public GameObject UIBase;
	public GameObject UIPlayerBase;
	public GameObject UISkillBase;
	public GameObject UIPreStageBase;
	public GameObject UIHeroBase;
	public GameObject UIHeroineBase;
	public GameObject UIArtifcatBuy;			//心得購入UI
	public GameObject UIArtifcatBase;			//心得情報UI
	public GameObject UIDiaSkillBase;			//ダイヤスキル情報UI
	public GameObject UIDiaBase;				//ダイヤ購入UI
	/// <summary>
	/// Holds the proc name last sent by UISet. UIReload sends it again, and OffclickUnderMenu
	/// clears it so that UIReload falls back to a plain refresh.
	/// </summary>
	private string nowUIProc = string.Empty;
	/// <summary>
	/// Index of the tab whose scroll and helper UI are shown. A value of -1 means none, and the
	/// hide steps in OnclickUnderBtn and OffclickUnderMenu then skip.
	/// </summary>
	private int prevIndex = -1;					//前のタブ

	public Sprite[] btnSprite;					//ボタン画像
	public Sprite[] moneySprite;				//マネー画像
	/// <summary>
	/// Only ever goes down: every placed row subtracts a 5-unit gap and then its own height, so the
	/// value is zero or negative.
	/// </summary>
	public float totalheight = 0f;				//次に配置するオブジェクトのy位置数値
	/// <summary>
	/// Button currently switched on; it is switched off when another tab opens or the menu closes.
	/// </summary>
	private BtnScript prevBtn;

	void Awake(){
		self = this;
	}

	void Start () {
		
	}

	void Update () {
	
	}

	//NewInfoViewを起動
	private void UISet(string proc){
		// SendMessage runs the named method on MainGameControl's object synchronously with the
		// string "UIView". By the time it returns the proc has already run, and nowUIProc records
		// which proc UIReload should replay.
		MainGameControl.self.SendMessage (proc,"UIView");
		nowUIProc = proc;
		// Moving the menu back to y=0 while keeping z undoes the y=-600 offset that
		// OffclickUnderMenu applies.
		this.gameObject.transform.localPosition = new Vector3(0f,0f,this.gameObject.transform.localPosition.z);
	}

	/// <summary>
	/// Replays the open tab's proc so its rows are rewritten with current values. With no tab open,
	/// it asks MainGameControl for a "refresh" instead.
	/// </summary>
	public void UIReload(){
		if (nowUIProc != string.Empty) {
			MainGameControl.self.SendMessage (nowUIProc, "UIView");
		} else {
			//未起動の場合バーの現在表示の再表示
			MainGameControl.self.RefreshGameData("refresh");			
		}
	}

	//パラメータ等更新
	private void PlayerUpd(){
		ResetUIBoard ();
	}

	//ジュエルショップ情報更新
	public void RewriteGemBtn(MainGameControl.GemMasterData dataM){
		// Updates a gem shop row only if PutGemBtn already created it on this tab. It never
		// creates or moves a row and leaves totalheight alone. btnFlag is only ever set to true
		// here, so a row that is enabled stays enabled when load is false.
		if (PanelObj [nowIndex].ContainsKey ("gembuy" + dataM.id)) {
			GameObject temp = PanelObj [nowIndex] ["gembuy" + dataM.id];
			temp.GetComponent<MenuUIDiaBase> ().infoText.text = dataM.info;
			temp.GetComponent<MenuUIDiaBase> ().priceText.text = dataM.price;
			if (dataM.load) {
				temp.GetComponent<MenuUIDiaBase> ().btnFlag = true;
			}
		}
	}

	//ジュエルショップ情報設定
	public void PutGemBtn(MainGameControl.GemMasterData dataM){
		// Each Put method follows the same layout step: add a 5-unit gap, place a new row's top at
		// totalheight, then subtract the row's height. With rows 100 high, the first lands at y=-5
		// and leaves -105; the second lands at -110 and leaves -210.
		totalheight += -5f;
		GameObject temp;
		// A row is instantiated and parented to the current tab's scroll board only the first time
		// its key appears. A reused row keeps its original position even though totalheight still
		// advances.
		if (!PanelObj [nowIndex].ContainsKey ("gembuy" + dataM.id)) {
			temp = (GameObject)Instantiate (UIDiaBase, Vector3.zero, Quaternion.Euler (Vector3.zero));
			temp.GetComponent<RectTransform> ().SetParent (ScrollMainBoard [nowIndex].transform);
			temp.transform.localScale = Vector3.one;
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 (5f, totalheight, 0f);
			PanelObj [nowIndex] ["gembuy" + dataM.id] = temp;

			//imageはここで設定
			temp.GetComponent<MenuUIDiaBase> ().mainImage.sprite = ImageDataBank.self.GemStoreImg [dataM.id - 1];
			temp.GetComponent<MenuUIDiaBase> ().titleText.text = dataM.name;
		} else {
			temp = PanelObj [nowIndex] ["gembuy" + dataM.id];
		}
		totalheight += temp.GetComponent<RectTransform> ().sizeDelta.y * -1f;
		temp.GetComponent<MenuUIDiaBase> ().infoText.text = dataM.info;
		temp.GetComponent<MenuUIDiaBase> ().priceText.text = dataM.price;
		// Unlike RewriteGemBtn, both branches set btnFlag, so load alone decides whether the buy
		// button is enabled.
		if (dataM.load) {
			temp.GetComponent<MenuUIDiaBase> ().btnFlag = true;
		}else{
			temp.GetComponent<MenuUIDiaBase> ().btnFlag = false;
		}
		temp.GetComponent<MenuUIDiaBase> ().sendMProc = "RealMoneyBuyGemFunc";
		temp.GetComponent<MenuUIDiaBase> ().sendMCnt = dataM.id;
	}

	//ダイヤースキル情報設定
	public void PutGemSkillBtn(MainGameControl.GemSkillMasterData dataM){
		totalheight += -5f;
		GameObject temp;
		// Rows are keyed by type rather than id, and the type also picks GemSkillImg[type-1]. The
		// title, info and button label are set only when the row is created.
		if (!PanelObj [nowIndex].ContainsKey ("gemskill" + dataM.type)) {
			temp = (GameObject)Instantiate (UIDiaSkillBase, Vector3.zero, Quaternion.Euler (Vector3.zero));
			temp.GetComponent<RectTransform> ().SetParent (ScrollMainBoard [nowIndex].transform);
			temp.transform.localScale = Vector3.one;
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 (5f, totalheight, 0f);
			PanelObj [nowIndex] ["gemskill" + dataM.type] = temp;

			//imageはここで設定
			temp.GetComponent<MenuUIDiaSkillBase> ().mainImage.sprite = ImageDataBank.self.GemSkillImg [dataM.type - 1];
			temp.GetComponent<MenuUIDiaSkillBase> ().titleText.text = dataM.name;

			temp.GetComponent<MenuUIDiaSkillBase> ().infoText.text = dataM.info;
			temp.GetComponent<MenuUIDiaSkillBase> ().updText.text = "スキル使用";
		} else {
			temp = PanelObj [nowIndex] ["gemskill" + dataM.type];
		}
		totalheight += temp.GetComponent<RectTransform> ().sizeDelta.y * -1f;
		temp.GetComponent<MenuUIDiaSkillBase> ().priceText.text = dataM.price.ToString();
		// btnFlag starts as true on every call, and the type branches below may turn it off. For
		// types other than 1, 2 and 5 the button is therefore always enabled, and its image keeps
		// whatever color it had.
		temp.GetComponent<MenuUIDiaSkillBase> ().btnFlag = true;
		temp.GetComponent<MenuUIDiaSkillBase> ().sendMProc = "UseGemSkillCheck";
		temp.GetComponent<MenuUIDiaSkillBase> ().sendMCnt = dataM.type;
		temp.GetComponent<MenuUIDiaSkillBase> ().sendPopupProc = "ViewPopUpGemSkillInfo";

		//タイプ毎に分岐
		if (dataM.type == 1) {
			// The info text is reset from dataM.info before "[CAL]" is replaced. A later call
			// therefore substitutes the new cal value into the original template rather than into
			// an already substituted string.
			string calStr = BigCalNum.ConvertString (dataM.cal);
			temp.GetComponent<MenuUIDiaSkillBase> ().infoText.text = dataM.info;
			temp.GetComponent<MenuUIDiaSkillBase> ().infoText.text = temp.GetComponent<MenuUIDiaSkillBase> ().infoText.text.Replace ("[CAL]", calStr);
			// A true quitCheck disables the button and dims it to 0.3 of full color; false enables
			// it and restores white. Type 2 uses the same rule without changing any text.
			if (dataM.quitCheck) {
				temp.GetComponent<MenuUIDiaSkillBase> ().btnFlag = false;
				temp.GetComponent<MenuUIDiaSkillBase> ().btnImage.color = new Color (0.3f, 0.3f, 0.3f);
			} else {
				temp.GetComponent<MenuUIDiaSkillBase> ().btnFlag = true;
				temp.GetComponent<MenuUIDiaSkillBase> ().btnImage.color = new Color (1f, 1f, 1f);
			}
		} else if (dataM.type == 2) {
			if (dataM.quitCheck) {
				temp.GetComponent<MenuUIDiaSkillBase> ().btnFlag = false;
				temp.GetComponent<MenuUIDiaSkillBase> ().btnImage.color = new Color (0.3f, 0.3f, 0.3f);
			} else {
				temp.GetComponent<MenuUIDiaSkillBase> ().btnFlag = true;
				temp.GetComponent<MenuUIDiaSkillBase> ().btnImage.color = new Color (1f, 1f, 1f);
			}
		} else if(dataM.type == 5){
			// Type 5 is enabled when at least one of player skills 1 to 5 has usetime of 0 or less
			// while its matching skillNtime on playerMainData is above 0. For example, skill 3
			// with usetime 0 and skill3time 12 enables it even if the other four fail.
			bool flag = false;
			if (MainGameControl.self.playerSkillData [1].usetime <= 0 && MainGameControl.self.playerMainData.skill1time > 0) {
				flag = true;
			} else if (MainGameControl.self.playerSkillData [2].usetime <= 0 && MainGameControl.self.playerMainData.skill2time > 0) {
				flag = true;
			} else if (MainGameControl.self.playerSkillData [3].usetime <= 0 && MainGameControl.self.playerMainData.skill3time > 0) {
				flag = true;
			} else if (MainGameControl.self.playerSkillData [4].usetime <= 0 && MainGameControl.self.playerMainData.skill4time > 0) {
				flag = true;
			} else if (MainGameControl.self.playerSkillData [5].usetime <= 0 && MainGameControl.self.playerMainData.skill5time > 0) {
				flag = true;
			}

			if (!flag) {
				temp.GetComponent<MenuUIDiaSkillBase> ().btnFlag = false;
				temp.GetComponent<MenuUIDiaSkillBase> ().btnImage.color = new Color (0.3f, 0.3f, 0.3f);
			} else {
				temp.GetComponent<MenuUIDiaSkillBase> ().btnFlag = true;
				temp.GetComponent<MenuUIDiaSkillBase> ().btnImage.color = new Color (1f, 1f, 1f);
			}
		}
	}

	//プレステージ情報設定
	public void PutPreStageBtn(bool flag){
		totalheight += -5f;
		GameObject temp;
		// A single row under the fixed key "prestage". Its sprite, PlayerSkillImg[6], is set only
		// once.
		if (!PanelObj [nowIndex].ContainsKey ("prestage")) {
			temp = (GameObject)Instantiate (UIPreStageBase, Vector3.zero, Quaternion.Euler (Vector3.zero));
			temp.GetComponent<RectTransform> ().SetParent (ScrollMainBoard [nowIndex].transform);
			temp.transform.localScale = Vector3.one;
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 (5f, totalheight, 0f);
			PanelObj [nowIndex] ["prestage"] = temp;

			//imageはここで設定
			temp.GetComponent<MenuUIBase> ().mainImage.sprite = ImageDataBank.self.PlayerSkillImg [6];
		} else {
			temp = PanelObj [nowIndex] ["prestage"];
		}
		totalheight += temp.GetComponent<RectTransform> ().sizeDelta.y * -1f;
		// When flag is false the button is disabled, dimmed and relabeled with font scale 15, but
		// sendMProc keeps any value set by an earlier true call.
		if (flag) {
			temp.GetComponent<MenuUIBase> ().btnFlag = true;
			temp.GetComponent<MenuUIBase> ().mainImage.color = new Color (1f,1f,1f);
			temp.GetComponent<MenuUIBase> ().btnImage.sprite = btnSprite [2];
			temp.GetComponent<MenuUIBase> ().sendMProc = "ViewPopUpPreStage";
			temp.GetComponent<MenuUIBase> ().updText.text = "原点回帰";
			temp.GetComponent<MenuUIBase> ().updText.gameObject.GetComponent<BitmapFontScaler> ().FontScale = 22f;
		} else {
			temp.GetComponent<MenuUIBase> ().btnFlag = false;
			temp.GetComponent<MenuUIBase> ().mainImage.color = new Color (0.3f,0.3f,0.3f);
			temp.GetComponent<MenuUIBase> ().btnImage.sprite = btnSprite [0];
			temp.GetComponent<MenuUIBase> ().updText.text = "レベル600\nでアンロック";
			temp.GetComponent<MenuUIBase> ().updText.gameObject.GetComponent<BitmapFontScaler> ().FontScale = 15f;
		}
		temp.GetComponent<MenuUIBase> ().sendPopupProc = "ViewPopUpPreStageInfo";
		temp.GetComponent<MenuUIBase> ().sendMCnt = 1;
	}

	//プレイヤー情報設定
	public void PutPlayerParameter(MainGameControl.PlayerData data){
		totalheight += -5f;
		GameObject temp;
		// The +3 font size is applied only when the row is created, so reusing the row does not
		// keep enlarging the text.
		if (!PanelObj [nowIndex].ContainsKey ("player")) {
			temp = (GameObject)Instantiate (UIPlayerBase, Vector3.zero, Quaternion.Euler (Vector3.zero));
			temp.GetComponent<RectTransform> ().SetParent (ScrollMainBoard [nowIndex].transform);
			temp.transform.localScale = Vector3.one;
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 (5f, totalheight, 0f);
			PanelObj [nowIndex] ["player"] = temp;
			temp.GetComponent<MenuUIBase> ().titleText.fontSize += 3;
			temp.GetComponent<MenuUIBase> ().infoText.fontSize += 3;
		} else {
			temp = PanelObj [nowIndex] ["player"];
		}
		totalheight += temp.GetComponent<RectTransform> ().sizeDelta.y * -1f;
		temp.GetComponent<MenuUIBase> ().titleText.text = data.name;
		temp.GetComponent<MenuUIBase> ().levelText.text = "Lv.<color=#44ccee>" + data.lv + "</color>";
		temp.GetComponent<MenuUIBase> ().infoText.text = "DMG:<color=#dd7744>" + BigCalNum.ConvertString(data.nowDPS) + "</color>";
		temp.GetComponent<MenuUIBase> ().priceText.text = BigCalNum.ConvertString(data.nextPrice);
		// aboutupd adds "約" (approximately) in front of the damage gain.
		if (data.aboutupd) {
			temp.GetComponent<MenuUIBase> ().updText.text = "レベルアップ\n約+" + BigCalNum.ConvertString (data.updDPS) + "DMG";
		} else {
			temp.GetComponent<MenuUIBase> ().updText.text = "レベルアップ\n+" + BigCalNum.ConvertString (data.updDPS) + "DMG";
		}
		temp.GetComponent<MenuUIBase> ().sendPopupProc = "ViewPopUpPlayerUI";
		// sendMCnt is reset to 0 and becomes 1 only when the coin check below passes. An
		// unaffordable row keeps 0, and its sendMProc keeps whatever it held before.
		temp.GetComponent<MenuUIBase> ().sendMCnt = 0;
		// In this method btnSprite[2] marks an enabled button and btnSprite[0] a disabled one. The
		// coin comparisons use BigCalNum's own operators.
		if (MainGameControl.self.GetNowCoin () >= data.nextPrice) {
			temp.GetComponent<MenuUIBase> ().btnFlag = true;
			temp.GetComponent<MenuUIBase> ().btnImage.sprite = btnSprite [2];
			temp.GetComponent<MenuUIBase> ().sendMProc = "LevelUpPlayer";
			temp.GetComponent<MenuUIBase> ().sendMCnt = 1;
		} else {
			temp.GetComponent<MenuUIBase> ().btnFlag = false;
			temp.GetComponent<MenuUIBase> ().btnImage.sprite = btnSprite [0];
		}
		// The 10-level button is always shown. It is enabled only when coins cover nextPrice10 and
		// that price is above zero, so a price of 0 keeps it disabled whatever the coins.
		temp.GetComponent<MenuUIBase> ().viewBtn10 = true;
		temp.GetComponent<MenuUIBase> ().priceText10.text = BigCalNum.ConvertString (data.nextPrice10);
		if (MainGameControl.self.GetNowCoin () >= data.nextPrice10 && data.nextPrice10 > new BigCalNum (0d,0)) {
			temp.GetComponent<MenuUIBase> ().btnFlag10 = true;
			temp.GetComponent<MenuUIBase> ().btnImage10.sprite = btnSprite [2];
			temp.GetComponent<MenuUIBase> ().sendMCnt10 = 10;
		} else {
			temp.GetComponent<MenuUIBase> ().btnFlag10 = false;
			temp.GetComponent<MenuUIBase> ().btnImage10.sprite = btnSprite [0];
		}
		// The 100-level button becomes visible once the player is level 100 or more, or when coins
		// reach half of a positive nextPrice100. With nextPrice100 = 1000, 500 coins show it and
		// 499 do not, unless lv is at least 100. Being visible does not enable it; that needs the
		// full price, checked below.
		if (data.lv >= 100 || (MainGameControl.self.GetNowCoin () >= data.nextPrice100 / new BigCalNum (2d, 0) && data.nextPrice100 > new BigCalNum (0d, 0))) {
			temp.GetComponent<MenuUIBase> ().viewBtn100 = true;
		} else {
			temp.GetComponent<MenuUIBase> ().viewBtn100 = false;
		}
		temp.GetComponent<MenuUIBase> ().priceText100.text = BigCalNum.ConvertString (data.nextPrice100);
		if (MainGameControl.self.GetNowCoin () >= data.nextPrice100 && data.nextPrice100 > new BigCalNum (0d, 0)) {
			temp.GetComponent<MenuUIBase> ().btnFlag100 = true;
			temp.GetComponent<MenuUIBase> ().btnImage100.sprite = btnSprite [2];
			temp.GetComponent<MenuUIBase> ().sendMCnt100 = 100;
		} else {
			temp.GetComponent<MenuUIBase> ().btnFlag100 = false;
			temp.GetComponent<MenuUIBase> ().btnImage100.sprite = btnSprite [0];
		}
	}

	//プレイヤースキル情報設定
	public void PutSkillParameter(MainGameControl.PlayerSkillData data){
		totalheight += -5f;
		GameObject temp;
		// Rows are keyed by skill number. The title and PlayerSkillImg[no-1] are set only at
		// creation, so no is 1-based.
		if (!PanelObj [nowIndex].ContainsKey ("pskill" + data.no)) {
			temp = (GameObject)Instantiate (UISkillBase, Vector3.zero, Quaternion.Euler (Vector3.zero));
			temp.GetComponent<RectTransform> ().SetParent (ScrollMainBoard [nowIndex].transform);
			temp.transform.localScale = Vector3.one;
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 (5f, totalheight, 0f);
			PanelObj [nowIndex] ["pskill" + data.no] = temp;

			//初回ではない場合は再表示のみ


			temp.GetComponent<MenuUIBase> ().titleText.text = data.name;

			//imageはここで設定
			temp.GetComponent<MenuUIBase> ().mainImage.sprite = ImageDataBank.self.PlayerSkillImg[data.no-1];

		} else {
			temp = PanelObj [nowIndex] ["pskill" + data.no];
		}
		totalheight += temp.GetComponent<RectTransform> ().sizeDelta.y * -1f;		
		temp.GetComponent<MenuUIBase> ().levelText.text = "Lv.<color=#44ccee>" + data.lv + "</color>";
		temp.GetComponent<MenuUIBase> ().infoText.text = data.info;
		temp.GetComponent<MenuUIBase> ().priceText.text = BigCalNum.ConvertString(data.nextPrice);
		temp.GetComponent<MenuUIBase> ().sendPopupProc = "ViewPopUpPlayerSkillUI";
		temp.GetComponent<MenuUIBase> ().sendMCnt = data.no;
		// A skill whose unlock level is above the player's level is locked: disabled, dimmed and
		// labeled with the level it needs. An unlocked skill shows "アンロック" at lv 0 or "レベルアップ"
		// above it.
		if (data.unlock <= MainGameControl.self.playerMainData.lv) {
			if (data.lv <= 0) {
				temp.GetComponent<MenuUIBase> ().updText.text = "アンロック\n";
			} else {
				temp.GetComponent<MenuUIBase> ().mainImage.color = new Color (1f, 1f, 1f);
				temp.GetComponent<MenuUIBase> ().updText.text = "レベルアップ\n";
			}

			// When affordable the button is enabled, and a skill still at lv 0 raises
			// PlayerUIBuyCheck on MainGameControl; nothing in this method lowers it again. When
			// not affordable only lv 0 skills stay dimmed: lv 0 with too few coins gives a 0.3
			// image, while lv 2 with too few coins stays white but disabled.
			if (MainGameControl.self.GetNowCoin () >= data.nextPrice) {
				temp.GetComponent<MenuUIBase> ().btnFlag = true;
				temp.GetComponent<MenuUIBase> ().btnImage.sprite = btnSprite [2];
				temp.GetComponent<MenuUIBase> ().sendMProc = "LevelUpPlayerSkill";
				if (data.lv > 0) {
					temp.GetComponent<MenuUIBase> ().mainImage.color = new Color (1f, 1f, 1f);
				} else if (data.lv <=0) {
					MainGameControl.self.PlayerUIBuyCheck = true;
				}
			} else {
				temp.GetComponent<MenuUIBase> ().btnFlag = false;
				temp.GetComponent<MenuUIBase> ().btnImage.sprite = btnSprite [0];
				temp.GetComponent<MenuUIBase> ().mainImage.color = new Color (0.3f, 0.3f, 0.3f);
				if (data.lv > 0) {
					temp.GetComponent<MenuUIBase> ().mainImage.color = new Color (1f, 1f, 1f);
				}
			}
		} else {
			temp.GetComponent<MenuUIBase> ().btnFlag = false;
			temp.GetComponent<MenuUIBase> ().btnImage.sprite = btnSprite [0];
			temp.GetComponent<MenuUIBase> ().mainImage.color = new Color (0.3f, 0.3f, 0.3f);
			temp.GetComponent<MenuUIBase> ().updText.text = "レベル" + data.unlock + "\nでアンロック";
		}
	}

	//ヒーローリスト.:1 ヒロイン一覧:2 で表示
	public void PutHeroParameter(MainGameControl.HeroMasterData hdataM,Dictionary<int,MainGameControl.HeroSkillMasterData> hsdataM = null,MainGameControl.HeroData hdata = null, bool viewflag= true){
		GameObject temp;
		// Unlike the other Put methods, space is taken when the row is created, or for an existing
		// row only when viewflag is true. A hidden existing row takes no space, but a new row
		// always does, even if viewflag is false and the row is hidden at the end.
		if (!PanelObj [nowIndex].ContainsKey ("hero" + hdataM.heroID)) {
			temp = (GameObject)Instantiate (UIHeroBase, Vector3.zero, Quaternion.Euler (Vector3.zero));
			temp.GetComponent<RectTransform> ().SetParent (ScrollMainBoard [nowIndex].transform);
			temp.transform.localScale = Vector3.one;
			totalheight += -5f;
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 (5f, totalheight, 0f);
			totalheight += temp.GetComponent<RectTransform> ().sizeDelta.y * -1f;
			PanelObj [nowIndex] ["hero" + hdataM.heroID] = temp;

			//初回ではない場合は再表示のみ
			temp.GetComponent<MenuUIHeroBase> ().titleText.text = hdataM.name;
		} else {
			if (viewflag) {	//再表示を除去
				totalheight += -5f;
			}
			temp = PanelObj [nowIndex] ["hero" + hdataM.heroID];
			if (viewflag) {	//再表示を除去
				totalheight += temp.GetComponent<RectTransform> ().sizeDelta.y * -1f;
			}
		}
		// A null hdata means the hero is not owned. evoImage shows only for an owned hero with
		// evolution above 0.
		if (hdata == null) {
			temp.GetComponent<MenuUIHeroBase> ().evoImage.SetActive (false);
		} else if (hdata.evolution > 0) {
			temp.GetComponent<MenuUIHeroBase> ().evoImage.SetActive (true);
		} else {
			temp.GetComponent<MenuUIHeroBase> ().evoImage.SetActive (false);
		}
		temp.GetComponent<MenuUIHeroBase> ().priceText.text = BigCalNum.ConvertString(hdataM.nextPrice);
		// heroID is 1-based and selects HeroineImg[heroID-1]. The coin icon is reset to
		// moneySprite[0] on every call because the revive branch below may switch it to
		// moneySprite[2].
		temp.GetComponent<MenuUIHeroBase> ().mainImage.sprite = ImageDataBank.self.HeroineImg[hdataM.heroID-1];
		temp.GetComponent<MenuUIHeroBase> ().sendPopupProc = "ViewPopUpHeroUI";
		temp.GetComponent<MenuUIHeroBase> ().sendMCnt = hdataM.heroID;
		temp.GetComponent<MenuUIHeroBase> ().heroId = hdataM.heroID;
		temp.GetComponent<MenuUIHeroBase> ().CoinIcon.GetComponent<Image>().sprite = moneySprite[0];

		// The main action depends on ownership. A hero that is not owned sends "GetHero" and
		// raises HeroUIBuyCheck. An owned hero with unlockSkill 0 sends "LevelUpHero" with cnt 1,
		// and one with a pending skill sends "SkillGetHero" with that skill id. Each action gets
		// its own Hashtable payload carrying heroID.
		if (MainGameControl.self.GetNowCoin () >= hdataM.nextPrice) {
			temp.GetComponent<MenuUIHeroBase> ().btnFlag = true;
			if (hdata == null) {
				temp.GetComponent<MenuUIHeroBase> ().btnImage.sprite = btnSprite [3];
				temp.GetComponent<MenuUIHeroBase> ().sendMProc = "GetHero";
				temp.GetComponent<MenuUIHeroBase> ().sendHash = new Hashtable() {
					{"heroID",hdataM.heroID}
				};
				MainGameControl.self.HeroUIBuyCheck  = true;
			} else if (hdataM.unlockSkill == 0) {
				temp.GetComponent<MenuUIHeroBase> ().btnImage.sprite = btnSprite [1];
				temp.GetComponent<MenuUIHeroBase> ().sendMProc = "LevelUpHero";
				temp.GetComponent<MenuUIHeroBase> ().sendHash = new Hashtable() {
					{"cnt",1},
					{"heroID",hdataM.heroID}
				};
			} else {
				temp.GetComponent<MenuUIHeroBase> ().btnImage.sprite = btnSprite [3];
				temp.GetComponent<MenuUIHeroBase> ().sendMProc = "SkillGetHero";
				temp.GetComponent<MenuUIHeroBase> ().sendHash = new Hashtable() {
					{"skillID",hdataM.unlockSkill},
					{"heroID",hdataM.heroID}
				};
			}
		} else {
			temp.GetComponent<MenuUIHeroBase> ().btnFlag = false;
			temp.GetComponent<MenuUIHeroBase> ().btnImage.sprite = btnSprite [0];
		}
		// The 10 and 100 buttons are set only for owned heroes; for a hero that is not owned they
		// keep the row's earlier state.
		if (hdata != null) {
			temp.GetComponent<MenuUIHeroBase> ().viewBtn10 = true;
			temp.GetComponent<MenuUIHeroBase> ().priceText10.text = BigCalNum.ConvertString (hdataM.nextPrice10);
			if (MainGameControl.self.GetNowCoin () >= hdataM.nextPrice10 && hdataM.nextPrice10 > new BigCalNum (0d,0)) {
				temp.GetComponent<MenuUIHeroBase> ().btnFlag10 = true;
				temp.GetComponent<MenuUIHeroBase> ().btnImage10.sprite = btnSprite [1];
				temp.GetComponent<MenuUIHeroBase> ().sendMProc10 = "LevelUpHero";
				temp.GetComponent<MenuUIHeroBase> ().sendHash10 = new Hashtable() {
					{"cnt",10},
					{"heroID",hdataM.heroID}
				};
			} else {
				temp.GetComponent<MenuUIHeroBase> ().btnFlag10 = false;
				temp.GetComponent<MenuUIHeroBase> ().btnImage10.sprite = btnSprite [0];
			}
			// The positive-price check here applies to both conditions, so with nextPrice100 = 0
			// the button stays hidden even at level 100 or more.
			if ((hdata.lv >= 100 || MainGameControl.self.GetNowCoin () >= hdataM.nextPrice100 / new BigCalNum (2d,0)) && hdataM.nextPrice100 > new BigCalNum (0d,0)) {
				temp.GetComponent<MenuUIHeroBase> ().viewBtn100 = true;
			} else {
				temp.GetComponent<MenuUIHeroBase> ().viewBtn100 = false;
			}
			temp.GetComponent<MenuUIHeroBase> ().priceText100.text = BigCalNum.ConvertString (hdataM.nextPrice100);
			if (MainGameControl.self.GetNowCoin () >= hdataM.nextPrice100 && hdataM.nextPrice100 > new BigCalNum (0d,0)) {
				temp.GetComponent<MenuUIHeroBase> ().btnFlag100 = true;
				temp.GetComponent<MenuUIHeroBase> ().btnImage100.sprite = btnSprite [1];
				temp.GetComponent<MenuUIHeroBase> ().sendMProc100 = "LevelUpHero";
				temp.GetComponent<MenuUIHeroBase> ().sendHash100 = new Hashtable() {
					{"cnt",100},
					{"heroID",hdataM.heroID}
				};
			} else {
				temp.GetComponent<MenuUIHeroBase> ().btnFlag100 = false;
				temp.GetComponent<MenuUIHeroBase> ().btnImage100.sprite = btnSprite [0];
			}
		}

		//バーの設定
		if (hdata == null) {
			temp.GetComponent<MenuUIHeroBase> ().mainImage.color = new Color (0.3f, 0.3f, 0.3f);
			temp.GetComponent<MenuUIHeroBase> ().dpsText.text = "DMG:<color=#dd7744>0</color>";
			temp.GetComponent<MenuUIHeroBase> ().levelText.text = "Lv.<color=#44ccee>0</color>";
			temp.GetComponent<MenuUIHeroBase> ().updText.text = "アンロック\n+" + BigCalNum.ConvertString (hdataM.updDPS) + "DPS";
		} else {
			temp.GetComponent<MenuUIHeroBase> ().mainImage.color = new Color (1f, 1f, 1f);
			temp.GetComponent<MenuUIHeroBase> ().dpsText.text = "DMG:<color=#dd7744>" + BigCalNum.ConvertString(hdata.finalDPS) + "</color>";
			temp.GetComponent<MenuUIHeroBase> ().levelText.text = "Lv.<color=#44ccee>" + hdata.lv + "</color>";
			// When a skill is pending, hsdataM must be non-null and contain unlockSkill, because
			// it is indexed directly.
			if (hdataM.unlockSkill == 0) {
				temp.GetComponent<MenuUIHeroBase> ().updText.text = "レベルアップ\n+" + BigCalNum.ConvertString (hdataM.finalDPS) + "DPS";
			} else {
				temp.GetComponent<MenuUIHeroBase> ().updText.text = "アンロック\n" + hsdataM [hdataM.unlockSkill].name;	
			}
			// A hero with deathtime above 0 gets a gem-priced "PopReviveHero" action in place of
			// the price, label, coin icon and proc set above. btnFlag still comes from the coin
			// check.
			if (hdata.deathtime > 0) {
				temp.GetComponent<MenuUIHeroBase> ().priceText.text = BigCalNum.ConvertLongString(hdata.deathgem);
				temp.GetComponent<MenuUIHeroBase> ().updText.text = "今すぐ\n復帰する";
				temp.GetComponent<MenuUIHeroBase> ().CoinIcon.GetComponent<Image>().sprite = moneySprite[2];
				temp.GetComponent<MenuUIHeroBase> ().sendMProc = "PopReviveHero";
				temp.GetComponent<MenuUIHeroBase> ().sendHash = new Hashtable() {
					{"off",0},
					{"heroID",hdataM.heroID},
					{"gem",hdata.deathgem}
				};
			}
		}

		//スキルアイコンの設定
		if (hsdataM != null) {
			// The sprite array is read by reflection from a public field named
			// "Heroine"+heroID+"Skill" on ImageDataBank. If no such public field exists, GetField
			// returns null and GetValue throws.
			Sprite[] tempsprite = (Sprite[])ImageDataBank.self.GetType().GetField("Heroine" + hdataM.heroID + "Skill").GetValue(ImageDataBank.self);

			foreach(KeyValuePair<int,MainGameControl.HeroSkillMasterData> hsd in hsdataM){
				if (hsd.Value.skillID == 8) {
					continue;
				}
				GameObject skillObj;
				// Icons are stored in the same per-tab dictionary as rows, under
				// "h"+heroID+"skill"+skillID. They are children of their row, so ResetUIBoard's
				// new dictionary and the destruction of the rows remove them too.
				if (!PanelObj [nowIndex].ContainsKey ("h" + hdataM.heroID + "skill" + hsd.Value.skillID)) {		//以前生成したスキル一時非表示用オブジェクトが既に存在するかどうか
					Vector3 scaleTemp = temp.GetComponent<MenuUIHeroBase> ().iconObj.transform.localScale;
					skillObj = (GameObject)Instantiate (temp.GetComponent<MenuUIHeroBase> ().iconObj, Vector3.zero, Quaternion.Euler (Vector3.zero));
					skillObj.GetComponent<RectTransform> ().SetParent (temp.GetComponent<MenuUIHeroBase> ().iconParent);
					skillObj.transform.localPosition = Vector3.zero;
					skillObj.transform.localScale = scaleTemp;
					// The slot is the child count minus one, the index of the icon just added
					// under iconParent, and each slot shifts the icon right by one icon width. For
					// example, an icon that becomes the fourth child gets slot 3; if its id is
					// above 8 the slot becomes 3 - 7 = -4.
					float addcnt = temp.GetComponent<MenuUIHeroBase> ().iconParent.childCount - 1;
					if (hsd.Value.skillID > 8) {	//9以上の場合は
						addcnt -= 7;
					}
					Vector3 skillPos = skillObj.transform.localPosition;
					skillPos.x += skillObj.GetComponent<RectTransform> ().sizeDelta.x * addcnt;
					skillObj.transform.localPosition = skillPos;
					PanelObj [nowIndex] ["h" + hdataM.heroID + "skill" + hsd.Value.skillID] = skillObj;
				} else {
					skillObj = PanelObj [nowIndex] ["h" + hdataM.heroID + "skill" + hsd.Value.skillID];
				}
				// Ids above 8 reuse the first sprites: skill 9 uses tempsprite[0] and skill 10
				// uses tempsprite[1].
				int tempInt = hsd.Value.skillID;
				if (tempInt > 8) {
					tempInt -= 8;
				}
				skillObj.GetComponent<MenuUIMiniSkillIcon> ().mainImage.sprite = tempsprite [tempInt-1];
				skillObj.GetComponent<MenuUIMiniSkillIcon> ().mainImage.color = new Color (1f, 1f, 1f);
				skillObj.GetComponent<MenuUIMiniSkillIcon> ().levelText.text = string.Empty;

				// No icon shows for a hero that is not owned, and after evolution ids 8 and below
				// are hidden. Otherwise learned skills show in full color, the next one shows
				// dimmed with its unlock level, and later ones are hidden. For example,
				// hdata.skill = 3 with no evolution shows skills 1 to 3, dims skill 4 with "Lv."
				// and its unlock level, and hides skill 5 onward.
				if (hdata == null) {
					skillObj.SetActive (false);
				} else if(hdata.evolution > 0 && hsd.Value.skillID <= 8){
					skillObj.SetActive (false);
				} else if (hsd.Value.skillID <= hdata.skill) {
					skillObj.SetActive(true);
					skillObj.GetComponent<MenuUIMiniSkillIcon> ().mainImage.color = new Color (1f, 1f, 1f);
					skillObj.GetComponent<MenuUIMiniSkillIcon> ().levelText.text = string.Empty;

				} else if (hsd.Value.skillID == hdata.skill + 1) {
					skillObj.SetActive(true);
					skillObj.GetComponent<MenuUIMiniSkillIcon> ().mainImage.color = new Color (0.3f, 0.3f, 0.3f);
					skillObj.GetComponent<MenuUIMiniSkillIcon> ().levelText.text = "Lv.\n" + hsd.Value.unlock.ToString();
				} else {
					skillObj.SetActive(false);
				}
			}
		}
		if (!viewflag) {
			temp.SetActive (false);
		} else {
			temp.SetActive (true);
		}
	}

	//ヒロイン情報設定
	public void PutHeroineParameter(int no){
		totalheight += -5f;
		GameObject temp;
		// Rows are keyed by "mheroine"+no and filled only at creation. Values 1 and 2 have their
		// own text, any other value uses the third text, and all use MainHeroineImg[no-1]. The
		// info text reads skill names from playerSkillData[1] and [2].
		if (!PanelObj [nowIndex].ContainsKey ("mheroine" + no)) {
			temp = (GameObject)Instantiate (UIHeroineBase, Vector3.zero, Quaternion.Euler (Vector3.zero));
			temp.GetComponent<RectTransform> ().SetParent (ScrollMainBoard [nowIndex].transform);
			temp.transform.localScale = Vector3.one;
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 (5f, totalheight, 0f);
			PanelObj [nowIndex] ["mheroine" + no] = temp;

			//初回ではない場合は再表示のみ
			if (no == 1) {
				temp.GetComponent<MenuUIBase> ().titleText.text = "藤本恵梨花";
				temp.GetComponent<MenuUIBase> ().mainImage.sprite = ImageDataBank.self.MainHeroineImg [no - 1];
				temp.GetComponent<MenuUIBase> ().infoText.text = "アンロックすると、たまにお弁当箱を持って来て応援してくれる。";
			} else if(no == 2){
				temp.GetComponent<MenuUIBase> ().titleText.text = "山岡咲";
				temp.GetComponent<MenuUIBase> ().mainImage.sprite = ImageDataBank.self.MainHeroineImg [no - 1];
				temp.GetComponent<MenuUIBase> ().infoText.text = "アンロックすると、スキル「" + MainGameControl.self.playerSkillData[1].name + "」が\nアンロック可能になる。";
			} else {
				temp.GetComponent<MenuUIBase> ().titleText.text = "鈴木梓";
				temp.GetComponent<MenuUIBase> ().mainImage.sprite = ImageDataBank.self.MainHeroineImg [no - 1];
				temp.GetComponent<MenuUIBase> ().infoText.text = "アンロックすると、スキル「" + MainGameControl.self.playerSkillData[2].name + "」が\nアンロック可能になる。";
			}
		} else {
			temp = PanelObj [nowIndex] ["mheroine" + no];
		}
		// Every call leaves this row's button disabled with a price of "0".
		totalheight += temp.GetComponent<RectTransform> ().sizeDelta.y * -1f;
		temp.GetComponent<MenuUIBase> ().btnImage.sprite = btnSprite [0];
		temp.GetComponent<MenuUIBase> ().btnFlag = false;
		temp.GetComponent<MenuUIBase> ().priceText.text = "0";
		temp.GetComponent<MenuUIBase> ().updText.text = "テスト表示\n未実装";
	}

	//心得購入
	public void PutArtifactBuyBtn(bool flag,long buyprice){
		totalheight += -5f;
		GameObject temp;
		// A single row under the fixed key "artbuy".
		if (!PanelObj [nowIndex].ContainsKey ("artbuy")) {
			temp = (GameObject)Instantiate (UIArtifcatBuy, Vector3.zero, Quaternion.Euler (Vector3.zero));
			temp.GetComponent<RectTransform> ().SetParent (ScrollMainBoard [nowIndex].transform);
			temp.transform.localScale = Vector3.one;
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 (5f, totalheight, 0f);
			PanelObj [nowIndex] ["artbuy"] = temp;
		} else {
			temp = PanelObj [nowIndex] ["artbuy"];
		}
		totalheight += temp.GetComponent<RectTransform> ().sizeDelta.y * -1f;
		temp.GetComponent<MenuUIArtifactBase> ().priceText.text = BigCalNum.ConvertLongString(buyprice);
		// With no artifact currency and artifactNowCnt of 0, the title prompts the player to clear
		// stage 80; otherwise it offers a new one. A negative buyprice with flag false overrides
		// both: it changes the title, empties the price and hides the coin icon.
		if (MainGameControl.self.artifact <= 0 && MainGameControl.self.artifactNowCnt == 0) {
			temp.GetComponent<MenuUIArtifactBase> ().titleText.text = "ステージ80をクリアして心得を手に入れよう";
		} else {
			temp.GetComponent<MenuUIArtifactBase> ().titleText.text = "新たな心得を獲得する";
		}
		if(!flag && buyprice < 0){
			temp.GetComponent<MenuUIArtifactBase> ().titleText.text = "全ての心得を獲得しました";
			temp.GetComponent<MenuUIArtifactBase> ().priceText.text = string.Empty;
			temp.GetComponent<MenuUIArtifactBase> ().CoinIcon.SetActive(false);
		}

		// The button is enabled only when flag is true and the currency covers buyprice.
		// ChangeColor gets 1 when enabled and 0.3 when not.
		if (MainGameControl.self.artifact >= buyprice && flag) {
			temp.GetComponent<MenuUIArtifactBase> ().btnFlag = true;
			temp.GetComponent<MenuUIArtifactBase> ().ChangeColor (1f);
			temp.GetComponent<MenuUIArtifactBase> ().sendMProc = "GetArtifact";
		} else {
			temp.GetComponent<MenuUIArtifactBase> ().btnFlag = false;
			temp.GetComponent<MenuUIArtifactBase> ().ChangeColor (0.3f);
		}
		temp.GetComponent<MenuUIArtifactBase> ().sendMCnt = 1;
	}

	//心得情報設定
	public void PutArtifactParameter(MainGameControl.ArtifactMasterData ADataM, MainGameControl.ArtifactData AData = null){
		GameObject temp;
		// A new artifact board starts at (5, 5) and gets a real slot only when it is shown below.
		if (!PanelObj [nowIndex].ContainsKey ("art" + ADataM.artID)) {			//以前生成した心得ボードが既に存在するかどうか
			temp = (GameObject)Instantiate (UIArtifcatBase, Vector3.zero, Quaternion.Euler (Vector3.zero));
			temp.GetComponent<RectTransform> ().SetParent (ScrollMainBoard [nowIndex].transform);
			temp.transform.localScale = Vector3.one;
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 (5f, 5f, 0f);
			PanelObj [nowIndex] ["art" + ADataM.artID] = temp;

			//初回ではない場合は再表示のみ
			temp.GetComponent<MenuUIArtifactBase> ().titleText.text = ADataM.name;
			temp.GetComponent<MenuUIArtifactBase> ().mainImage.sprite = ImageDataBank.self.ArtifactImg [ADataM.artID-1];
		} else {
			temp = PanelObj [nowIndex] ["art" + ADataM.artID];
		}

		// Only artifacts with data and lv above 0 are shown and take space; others are hidden and
		// leave totalheight unchanged. Because the position is reassigned on every call, rows pack
		// in call order. With heights of 100, showing artifacts 1 and 3 but not 2 puts 1 at -5 and
		// 3 at -110.
		if(AData != null && AData.lv > 0){
			totalheight += -5f;
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 (5f, totalheight, 0f);
			totalheight += temp.GetComponent<RectTransform> ().sizeDelta.y * -1f;
			if (!temp.activeSelf) {
				temp.SetActive (true);
			}
			temp.GetComponent<MenuUIArtifactBase> ().levelText.text = "Lv.<color=#44ccee>" + AData.lv + "</color>";
			temp.GetComponent<MenuUIArtifactBase> ().priceText.text = BigCalNum.ConvertLongString(AData.nextPrice);
			temp.GetComponent<MenuUIArtifactBase> ().infoText.text = AData.infotext;

			// A maxlv of 0 means no cap. Because the cap is checked before the currency, a maxed
			// artifact stays disabled however much currency there is.
			if (ADataM.maxlv > 0 && ADataM.maxlv <= AData.lv) {
				temp.GetComponent<MenuUIArtifactBase> ().btnFlag = false;
				temp.GetComponent<MenuUIArtifactBase> ().btnImage.color = new Color (0.3f,0.3f,0.3f);
				temp.GetComponent<MenuUIArtifactBase> ().updText.text = "最大レベル";
			} else if (MainGameControl.self.artifact >= AData.nextPrice) {
				temp.GetComponent<MenuUIArtifactBase> ().btnFlag = true;
				temp.GetComponent<MenuUIArtifactBase> ().btnImage.color = new Color (1f,1f,1f);
				temp.GetComponent<MenuUIArtifactBase> ().sendMProc = "LevelUpArtifact";
			} else {
				temp.GetComponent<MenuUIArtifactBase> ().btnFlag = false;
				temp.GetComponent<MenuUIArtifactBase> ().btnImage.color = new Color (0.3f,0.3f,0.3f);
			}
			temp.GetComponent<MenuUIArtifactBase> ().sendMCnt = AData.artID;
			temp.GetComponent<MenuUIArtifactBase> ().sendPopupProc = "ViewPopUpArtifact";
		} else {
			if (temp.activeSelf) {
				temp.SetActive (false);
			}
		}
	}

	//ブースト表示
	public void OtherArtifactView(float dmg,long artnum){
		// dmg is shown as a whole percentage: 0.256 becomes 25.6, rounds to 26 and is shown as
		// "+26%". System.Math.Round rounds exact halves to even by default.
		double roundDmg = System.Math.Round (dmg*100);
		UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().LeftText.text = "+" + roundDmg + "% <color=#cccccc>全てのダメージ</color>";
		UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightText.text = BigCalNum.ConvertLongString (artnum);
		// The right icon's x starts at 285 and moves left by 13 per character of the right text,
		// so a four-character value gives 285 - 52 = 233. All four Other*View methods place the
		// icon this way and need UIPlusObj[nowIndex] to be non-null with a MenuUIOtherView.
		float iconPosX = 285 - UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightText.text.Length*13;
		Vector3 iconPos = UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightIcon.transform.localPosition;
		iconPos.x = iconPosX;
		UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightIcon.transform.localPosition = iconPos;
	}
	public void OtherPlayerView(BigCalNum gold, BigCalNum dps){
		// Shows gold on the right and tap damage on the left.
		UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightText.text = BigCalNum.ConvertString (gold);
		UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().LeftText.text = BigCalNum.ConvertString (dps) + " <color=#696969>タップダメージ</color>";
		float iconPosX = 285 - UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightText.text.Length*13;
		Vector3 iconPos = UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightIcon.transform.localPosition;
		iconPos.x = iconPosX;
		UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightIcon.transform.localPosition = iconPos;
	}
	public void OtherHeroView(BigCalNum gold){
		// Sets only the right-hand text and leaves LeftText as it was.
		UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightText.text = BigCalNum.ConvertString (gold);
		float iconPosX = 285 - UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightText.text.Length*13;
		Vector3 iconPos = UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightIcon.transform.localPosition;
		iconPos.x = iconPosX;
		UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightIcon.transform.localPosition = iconPos;
	}

	public void OtherGemView(long getgem){
		// The gem count uses the long formatter, as the artifact count does.
		UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightText.text = BigCalNum.ConvertLongString(getgem);
		float iconPosX = 285 - UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightText.text.Length*13;
		Vector3 iconPos = UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightIcon.transform.localPosition;
		iconPos.x = iconPosX;
		UIPlusObj [nowIndex].GetComponent<MenuUIOtherView> ().RightIcon.transform.localPosition = iconPos;

	}


	//ボード設定
	public void SetUIBoardsizeDelta(){
		// The board height is the stacked rows plus a 15-unit bottom margin: a totalheight of -210
		// gives (-210 - 15) × -1 = 225. It reads totalheight as it stands, so it belongs after the
		// last Put call of a pass.
		ScrollMainBoard [nowIndex].GetComponent<RectTransform> ().sizeDelta = new Vector2 (0f, (totalheight + -15f) * -1f);
	}

	//ボード上にあるオブジェクトをリセット
	public void ResetUIBoard(){
		// Destroy is deferred to the end of the frame, so childCount stays constant and indexing
		// by i reaches every child. Rows and their icon children disappear only after this frame.
		for (int i = 0; i < ScrollMainBoard [nowIndex].transform.childCount; i++) {		//myScrollBoradに生成した物を破棄
			Destroy (ScrollMainBoard [nowIndex].transform.GetChild (i).gameObject);
		}
		// The board starts at 280 high, and its scroll position returns to zero before rows are
		// added again.
		ScrollMainBoard [nowIndex].GetComponent<RectTransform> ().sizeDelta = new Vector2 (0f, 280);
		ScrollMainBoard [nowIndex].transform.localPosition = Vector3.zero;								//位置ベースの初期化
		// A fresh dictionary drops every key, so Put calls made right after this, even in the same
		// frame, create new rows instead of reusing rows that are about to be destroyed.
		PanelObj [nowIndex] = new Dictionary<string, GameObject> ();																	//Prefabパネルの中身の初期化
		totalheight = 0f;																				//次に配置するオブジェクトのを0に戻す
	}

	//下バーOFF状態
	public void OffclickUnderMenu(){
		// Closes the menu: switches the active button off, hides the open tab's scroll and helper
		// UI, forgets the tab and moves the menu to y=-600. nowIndex keeps its last value.
		// UIPlusObj entries may be null, hence the checks.
		if (prevBtn != null) {
			prevBtn.BtnChange (false);
		}
		if (prevIndex >= 0) {
			UIScrollObj [prevIndex].gameObject.SetActive (false);
			if (UIPlusObj [prevIndex] != null) {
				UIPlusObj [prevIndex].gameObject.SetActive (false);
			}
		}
		prevBtn = null;
		prevIndex = -1;
		nowUIProc = string.Empty;
		this.gameObject.transform.localPosition = new Vector3 (0f,-600f,this.gameObject.transform.localPosition.z);
	}

	//押した順番によってUI下バーが起動
	public void OnclickUnderBtn(GameObject btn){
		// Pressing the button that is already on closes the menu instead of reopening its tab.
		if (btn.GetComponent<BtnScript> ().OnFlag) {
			OffclickUnderMenu ();
		} else {
			SEControl.self.FrontSEPlay (0);
			AdfurikunControl.self.showInterBanner (0);
			btn.GetComponent<BtnScript> ().BtnChange (true);
			// The previous tab is hidden before prevIndex changes, so prevIndex still names it at
			// this point.
			if (prevIndex >= 0) {
				UIScrollObj [prevIndex].gameObject.SetActive (false);
				if (UIPlusObj [prevIndex] != null) {
					UIPlusObj [prevIndex].gameObject.SetActive (false);
				}
			}
			// nowIndex is set before UISet, and SendMessage is synchronous, so any Put call made
			// while the proc runs already targets the new tab's board and dictionary. A button
			// with an empty or null proc name only switches the visible tab and does not move the
			// menu.
			nowIndex = btn.GetComponent<BtnScript> ().BtnProcNum;

			if (btn.GetComponent<BtnScript> ().BtnProcName != string.Empty && btn.GetComponent<BtnScript> ().BtnProcName != null) {
				UISet (btn.GetComponent<BtnScript> ().BtnProcName);
			}
				
			// BtnProcNum drives both nowIndex and prevIndex. A negative value shows no scroll
			// board and leaves nothing to hide on the next press.
			prevIndex = btn.GetComponent<BtnScript> ().BtnProcNum;
			if (prevIndex >= 0) {
				UIScrollObj [prevIndex].gameObject.SetActive (true);
				if (UIPlusObj [prevIndex] != null) {
					UIPlusObj [prevIndex].gameObject.SetActive (true);
				}
			}
			// The old button is switched off only after the new one is on. prevBtn then holds the
			// new button, so the next press or close can switch it off.
			if (prevBtn != null) {
				prevBtn.BtnChange (false);
			}
			prevBtn = btn.GetComponent<BtnScript> ();
		}
	}
}
