/*
 * Runs the battle field's dropped items and bento rewards. Coins, B points and grit are pooled
 * objects, launched with a random velocity and picked up when a new touch lands within TouchRange
 * of one. Bento requests wait in BentoDataStock. Thrown boxes come from a pool too, and touching a
 * ready box either grants its content or, for a video box, hands it to PopupUIMain. Coins saved up
 * while away, held in leaveCoin, are dropped in five parts on the next Update. The class also
 * clears enemies, places effects and pays out the kusudama. Other scripts reach it through the
 * static self.
 */
using UnityEngine;
using System.Collections.Generic;

//バトルフィールド（ドロップ、エフェクト、敵の片付け、背景、お弁当）
public class FieldMainControl : MonoBehaviour {

	/// <summary>
	/// Awake sets this, so the instance that woke last is the one others reach.
	/// </summary>
	public static FieldMainControl self;

	public BGMainControl bgGroupScript;
	public GameObject EffectGroup;
	public Transform DropItemStockParent;
	public GameObject[] EffectPrefab;		//0:ドロップ取得 1:仲間の撤退

	public GameObject CoinPrefab;			//DropItemScript
	public GameObject GemPrefab;			//DropItemOtherScript
	public GameObject RelicPrefab;			//DropItemOtherScript
	/// <summary>
	/// Each list is a pool reused by SearchUseDrop. Only the coin pool is public; the gem and relic
	/// pools are private.
	/// </summary>
	public List<GameObject> CoinList = new List<GameObject>();
	/// <summary>
	/// Horizontal speed is drawn from -30 to 30 and vertical speed from 40 to 70, so every drop
	/// leaves upward.
	/// </summary>
	public Vector2 DropSpeedX = new Vector2(-30f, 30f);	//ドロップが飛び出す速さ
	public Vector2 DropSpeedY = new Vector2(40f, 70f);
	/// <summary>
	/// This is measured on the z = 0 plane. For example, a drop 10 right and 10 up is about 14.1
	/// away and can be picked.
	/// </summary>
	public float TouchRange = 15f;			//指で拾える距離
	List<GameObject> GemList = new List<GameObject>();
	List<GameObject> RelicList = new List<GameObject>();

	//お弁当
	[System.Serializable]
	public class bentoData {
		public string type;
		public string value;
		public bool video;
	}
	public List<bentoData> BentoDataStock = new List<bentoData>();
	/// <summary>
	/// PutBento adds each thrown box here. TouchBento and ResetAllBento walk copies of this list
	/// made with ToArray, so a change during the loop does not break it.
	/// </summary>
	public List<GameObject> BentoBoxObjStock = new List<GameObject>();
	public GameObject BentoRouteGroup;
	public HErikaControl MainErikaScript;
	public HSakiControl MainSakiScript;
	public HAzusaControl MainAzusaScript;
	public GameObject BentoPrefab;			//お弁当を持って来るえりか（BentoMainControl）
	public GameObject BentoBoxPrefab;		//投げるお弁当箱（BentoShot）
	List<GameObject> BentoBoxList = new List<GameObject>();
	public KusudamaControl KusudamaScript;	//Bポイントスキル1 くす玉

	void Awake(){
		self = this;
	}

	void Update(){
		//フィールドのタッチで落ちているものを拾う
		foreach(Touch touch in Input.touches){
			// Only touches that begin this frame and are not over a UI element count, so tapping a
			// button does not also pick up drops.
			if(touch.phase == TouchPhase.Began &&
					!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId)){
				// The screen point goes through the main camera and is flattened to z = 0, the
				// plane TouchCheck measures on.
				Vector3 tpos = Camera.main.ScreenToWorldPoint(touch.position);
				tpos.z = 0f;
				// One touch is checked against both the drops and the flying bento boxes.
				TouchPickUp(tpos);
				TouchBento(tpos);
			}
		}

		//放置中に貯まったバッジ（復帰時に計算される）を落とす
		if(MainGameControl.self.settingData.leaveCoin > new BigCalNum(0, 0)){
			BigCalNum num = MainGameControl.self.settingData.leaveCoin.division(new BigCalNum(5d, 0));
			for(int i = 0; i < 5; i++){
				CreateCoin(num, WaveControl.self.EnemyPos);
			}
			MainGameControl.self.settingData.leaveCoin = new BigCalNum(0, 0);
		}
	}

	void TouchPickUp(Vector3 tpos){
		// Every drop in range is picked, so one touch can collect several drops at once.
		foreach(GameObject obj in CoinList){
			if(TouchCheck(obj, tpos)){
				obj.GetComponent<DropItemScript>().GetDropItem(DropIconPosCal("coin"));
			}
		}
		foreach(GameObject obj in GemList){
			if(TouchCheck(obj, tpos)){
				obj.GetComponent<DropItemOtherScript>().GetDropItem(DropIconPosCal("gem"));
			}
		}
		foreach(GameObject obj in RelicList){
			if(TouchCheck(obj, tpos)){
				obj.GetComponent<DropItemOtherScript>().GetDropItem(DropIconPosCal("relic"));
			}
		}
	}

	bool TouchCheck(GameObject obj, Vector3 tpos){
		// Inactive pool entries and drops whose collider is off never count as touched.
		if(!obj.activeSelf || !obj.GetComponent<BoxCollider2D>().enabled){
			return false;
		}
		Vector3 pos = obj.transform.position;
		pos.z = 0f;
		return Vector3.Distance(pos, tpos) <= TouchRange;
	}

	//バッジを落とす
	public void CreateCoin(BigCalNum num, Vector3 pos){
		// The amount is set on the pooled object before DropStart activates it.
		GameObject obj = SearchUseDrop(CoinList, CoinPrefab);
		obj.GetComponent<DropItemScript>().getcoinnum = num;
		DropStart(obj, pos);
	}

	//Bポイントを落とす（数は呼び出し側で加算済み、拾うと表示が変わる）
	public void CreateGem(long num, Vector3 pos){
		GameObject obj = SearchUseDrop(GemList, GemPrefab);
		obj.GetComponent<DropItemOtherScript>().type = "gem";
		obj.GetComponent<DropItemOtherScript>().getnum = num;
		DropStart(obj, pos);
	}

	//グリットを落とす（数は呼び出し側で加算済み、拾うと表示が変わる）
	public void CreateRelic(long num, Vector3 pos){
		GameObject obj = SearchUseDrop(RelicList, RelicPrefab);
		obj.GetComponent<DropItemOtherScript>().type = "relic";
		obj.GetComponent<DropItemOtherScript>().getnum = num;
		DropStart(obj, pos);
	}

	/// <summary>
	/// Returns the first inactive object in the list. Only when all are active is a new one made
	/// from the prefab, parented to the stock, hidden and added, so a pool grows to the most
	/// objects shown at once.
	/// </summary>
	GameObject SearchUseDrop(List<GameObject> list, GameObject prefab){
		foreach(GameObject obj in list){
			if(!obj.activeSelf){
				return obj;
			}
		}
		GameObject tobj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
		tobj.transform.SetParent(DropItemStockParent);
		tobj.SetActive(false);
		list.Add(tobj);
		return tobj;
	}

	//飛び出して地面に落ちる
	void DropStart(GameObject obj, Vector3 pos){
		// The position is flattened to z = 0 and written as a local position under the object's
		// current parent.
		pos.z = 0f;
		obj.transform.localPosition = pos;
		// Scale, collider and physics are reset every time, since a reused pool object may keep
		// state from its last use.
		obj.transform.localScale = Vector3.one;
		obj.SetActive(true);
		obj.GetComponent<BoxCollider2D>().enabled = true;
		obj.GetComponent<Rigidbody2D>().isKinematic = false;
		obj.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(DropSpeedX.x, DropSpeedX.y), Random.Range(DropSpeedY.x, DropSpeedY.y));
	}

	//拾い終わったドロップをプールに戻す
	public void CoinDestroyToHide(GameObject obj){
		// This only stops the drop and reparents it. It stays active, so SearchUseDrop treats it
		// as in use until something else hides it.
		obj.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		obj.transform.SetParent(DropItemStockParent);
		obj.transform.localPosition = Vector3.zero;
	}

	//UIのアイコンの位置（フィールドの座標）
	public Vector3 DropIconPosCal(string type){
		// The coin icon is the default; "gem" and "relic" switch the icon, and any other string
		// gives the coin icon.
		GameObject icon = MainUI.self.CoinImage;
		if(type == "gem"){
			icon = MainUI.self.GemImage;
		}else if(type == "relic"){
			icon = MainUI.self.RelicImage;
		}
		// The icon's position under the UI camera becomes viewport coordinates and then a
		// main-camera world point, which is the field spot under the icon.
		Vector3 pos = MainUI.self.UICam.WorldToViewportPoint(icon.transform.position);
		pos = Camera.main.ViewportToWorldPoint(pos);
		pos.z = 0f;
		return pos;
	}

	public void AllGemPickUp(){
		AllPickUp(GemList, "gem");
	}

	public void AllRelicPickUp(){
		AllPickUp(RelicList, "relic");
	}

	void AllPickUp(List<GameObject> list, string type){
		// The target point is computed once for the whole list.
		Vector3 uipos = DropIconPosCal(type);
		foreach(GameObject obj in list){
			// This uses the same filter as TouchCheck but without the distance test, so every live
			// drop of the type is collected.
			if(obj.activeSelf && obj.GetComponent<BoxCollider2D>().enabled){
				obj.GetComponent<DropItemOtherScript>().GetDropItem(uipos);
			}
		}
	}

	public void PutEffectInst(int no, Vector3 pos){
		// Effects are new instances every call, not pooled, and nothing here removes them.
		GameObject eobj = (GameObject)Instantiate(EffectPrefab[no], Vector3.zero, Quaternion.Euler(Vector3.zero));
		eobj.transform.SetParent(EffectGroup.transform);
		eobj.transform.localScale = Vector3.one;
		// The world position is set after parenting and scaling, so the effect lands at pos
		// whatever the group's transform.
		eobj.transform.position = pos;
	}

	//フィールドの敵を全部片付ける（雑魚はプールへ、ボス・宝箱は破棄）
	public void EnemyErace(){
		Transform group = EnemyZakoControl.self.transform;
		// Walks from the last child down, so reparenting or destroying one child does not shift
		// the ones still to visit.
		for(int i = group.childCount - 1; i >= 0; i--){
			GameObject obj = group.GetChild(i).gameObject;
			if(obj.GetComponent<EnemyZakoMain>() != null){
				EnemyZakoControl.self.DestroyToHide(obj);
			}else{
				Destroy(obj);
			}
		}
	}

	//仲間の撤退
	public void HeroineDeathEffect(int heroID){
		// heroID counts from 1, so hero 1 uses poslist[0].
		PutEffectInst(1, MainGameControl.self.HeroPos.poslist[heroID - 1].transform.position);
	}

	//お弁当を順番待ちに入れる（仲間が取りに来る）
	public void SetUpBento(string type, string value, bool video){
		bentoData data = new bentoData();
		data.type = type;
		data.value = value;
		data.video = video;
		// The request is only queued here; StartBento is what spawns the carrier.
		BentoDataStock.Add(data);
	}

	//えりかがお弁当を持って来る（道筋の始めから歩いて来て投げる）
	public GameObject StartBento(string type, string value, bool video){
		// The carrier is a new instance under the route group, not pooled.
		GameObject obj = (GameObject)Instantiate(BentoPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
		obj.transform.SetParent(BentoRouteGroup.transform);
		obj.transform.localScale = Vector3.one;
		BentoMainControl bento = obj.GetComponent<BentoMainControl>();
		bento.type = type;
		bento.value = value;
		bento.video = video;
		return obj;
	}

	//投げる（えりかのクリップのイベント BentoAnimControl.BentoShot から）
	public void PutBento(GameObject obj){
		BentoMainControl bento = obj.GetComponent<BentoMainControl>();
		// The box comes from the bento box pool, is moved under the route group and starts at the
		// carrier's throw point.
		GameObject box = SearchUseDrop(BentoBoxList, BentoBoxPrefab);
		box.transform.SetParent(BentoRouteGroup.transform);
		box.transform.localScale = Vector3.one;
		box.transform.position = bento.BentoShotPosObj.transform.position;
		BentoShot shot = box.GetComponent<BentoShot>();
		shot.type = bento.type;
		shot.value = bento.value;
		shot.video = bento.video;
		// The box is switched on before StartAttack runs and is then tracked for touches.
		box.SetActive(true);
		shot.StartAttack();
		BentoBoxObjStock.Add(box);
		if(bento.video){
			AdfurikunControl.self.RewardBentoFlying = true;
		}
	}

	//飛んでいるお弁当をタッチ（動画のお弁当は広告を見るか聞く）
	void TouchBento(Vector3 tpos){
		// Only the first box that is ready (GetOKFlag) and in range is handled for each touch; the
		// method then returns.
		foreach(GameObject obj in BentoBoxObjStock.ToArray()){
			BentoShot shot = obj.GetComponent<BentoShot>();
			if(!shot.GetOKFlag || !TouchCheck(obj, tpos)){
				continue;
			}
			Vector3 pos = obj.transform.position;
			pos.z = 0f;
			// A video box gives no reward here; it goes to the popup at the touch point instead.
			if(shot.video){
				AdfurikunControl.self.RewardBentoFlying = false;
				AdfurikunControl.self.VideoWindowView = true;
				PopupUIMain.self.PutPopUpFairy(pos, shot.type, shot.value);
			}else{
				BentoRewardGet(pos, shot.type, shot.value);
			}
			// Both heroines react whether the reward is given now or passed to the popup.
			MainSakiScript.BentoGetMotion();
			MainAzusaScript.BentoGetMotion();
			shot.ResetData();
			return;
		}
	}

	//お弁当の中身 coin:バッジ skill:スキルを効果時間の半分 gem:Bポイント
	public void BentoRewardGet(Vector3 pos, string type, string value){
		// Every bento counts toward trophy 11 and adds one to the chest statistic before its
		// content is handled.
		MainGameControl.self.SetTrophyData(11, 1);
		MainGameControl.self.SetStatisticsData("chest", 1);
		if(type == "coin"){
			// A coin bento drops ten coins at pos, each holding the parsed value divided by 10
			// through BigCalNum.division.
			BigCalNum num = new BigCalNum(value).division(new BigCalNum(10d, 0));
			for(int i = 0; i < 10; i++){
				CreateCoin(num, pos);
			}
		}else if(type == "skill"){
			// int.Parse and long.Parse throw on text that is not a whole number.
			BentoSkill(int.Parse(value));
		}else if(type == "gem"){
			long num = long.Parse(value);
			// GetGem adds the amount first, and the drop only shows it.
			MainGameControl.self.GetGem(num);
			CreateGem(num, pos);
		}
	}

	//お弁当のスキル（クールダウンなし。使用中なら時間を足す）
	void BentoSkill(int no){
		MainGameControl.PlayerSkillData sd = MainGameControl.self.playerSkillData[no];
		// A running skill gains half its duration and is not restarted. For example, time 30 with
		// 5 s left becomes 20 s left.
		if(sd.usetime > 0){
			sd.usetime += sd.time * 0.5f;
			return;
		}
		// Otherwise the skill starts for half its time, 15 s for a 30 s skill, and is marked as a
		// bento use.
		sd.usetime = sd.time * 0.5f;
		sd.usemode = "bento";
		PlayerMainControl ps = SkillMainControl.self.PlayerScript;
		if(no == 1){
			// Skill 1 swaps the player's normal look for the skill1 effect and turns off
			// MainDMG.AttackFlag while Saki's draw plays.
			ps.playerMainObj.SetActive(false);
			ps.skill1Obj.SetActive(true);
			MainGameControl.self.MainDMG.AttackFlag = false;
			MainSakiScript.Skill1DrawFunc();
		}else if(no == 2){
			ps.skill2Obj.SetActive(true);
			MainAzusaScript.Skill2DrawFunc();
		}else if(no == 3){
			ps.skill3Obj.SetActive(true);
		}else if(no == 4){
			ps.skill4Obj.SetActive(true);
			MainErikaScript.Skill4DrawFunc();
			// Skills 4 and 5 also refresh the game data. A number outside 1 to 6 only changes the
			// timing fields.
			MainGameControl.self.RefreshGameData("refresh");
		}else if(no == 5){
			ps.skill5Obj.SetActive(true);
			MainGameControl.self.RefreshGameData("refresh");
		}else if(no == 6){
			ps.skill6Obj.SetActive(true);
		}
	}

	//お弁当を全部片付ける（原点回帰）
	public void ResetAllBento(){
		BentoDataStock.Clear();
		foreach(GameObject obj in BentoBoxObjStock.ToArray()){
			obj.GetComponent<BentoShot>().ResetData();
		}
		// Only children carrying BentoMainControl are destroyed, so pooled boxes under the same
		// group are kept.
		foreach(Transform child in BentoRouteGroup.transform){
			if(child.GetComponent<BentoMainControl>() != null){
				Destroy(child.gameObject);
			}
		}
		AdfurikunControl.self.RewardBentoFlying = false;
	}

	//Bポイントスキル1：くす玉が割れるとバッジ
	public void KusudamaStart(){
		KusudamaScript.mainObj.SetActive(true);
		// Plays animList[1] from its start on layer 0; KusudamaEnd switches back to animList[0].
		KusudamaScript.mainAnim.Play(KusudamaScript.animList[1].name, 0, 0f);
	}

	//くす玉のクリップのイベント（KusudamaControl.KusudamaEnd）
	public void KusudamaEnd(){
		MainGameControl mgc = MainGameControl.self;
		// Ten coins drop at the kusudama's coin point, each holding gemskillMasterData[1].cal
		// divided by 10.
		BigCalNum num = mgc.gemskillMasterData[1].cal.division(new BigCalNum(10d, 0));
		for(int i = 0; i < 10; i++){
			CreateCoin(num, KusudamaScript.coinPos.transform.position);
		}
		KusudamaScript.mainObj.SetActive(false);
		KusudamaScript.mainAnim.Play(KusudamaScript.animList[0].name, 0, 0f);
		mgc.gemskillMasterData[1].quitCheck = false;
		// The gem menu UI is reset only while the under menu's nowIndex is 3.
		if(UnderMenuMain.self.nowIndex == 3){
			mgc.ViewGemMenuUI("reset");
		}
	}
}
