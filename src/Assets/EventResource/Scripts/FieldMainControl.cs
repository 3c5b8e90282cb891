using UnityEngine;
using System.Collections.Generic;

//バトルフィールド（ドロップ、エフェクト、敵の片付け、背景、お弁当）
public class FieldMainControl : MonoBehaviour {

	public static FieldMainControl self;

	public BGMainControl bgGroupScript;
	public GameObject EffectGroup;
	public Transform DropItemStockParent;
	public GameObject[] EffectPrefab;		//0:ドロップ取得 1:仲間の撤退

	public GameObject CoinPrefab;			//DropItemScript
	public GameObject GemPrefab;			//DropItemOtherScript
	public GameObject RelicPrefab;			//DropItemOtherScript
	public List<GameObject> CoinList = new List<GameObject>();
	public Vector2 DropSpeedX = new Vector2(-30f, 30f);	//ドロップが飛び出す速さ
	public Vector2 DropSpeedY = new Vector2(40f, 70f);
	public float TouchRange = 15f;			//指で拾える距離
	List<GameObject> GemList = new List<GameObject>();
	List<GameObject> RelicList = new List<GameObject>();

	//お弁当 issue 7
	[System.Serializable]
	public class bentoData {
		public string type;
		public string value;
		public bool video;
	}
	public List<bentoData> BentoDataStock = new List<bentoData>();
	public List<GameObject> BentoBoxObjStock = new List<GameObject>();
	public GameObject BentoRouteGroup;
	public HErikaControl MainErikaScript;
	public HSakiControl MainSakiScript;
	public HAzusaControl MainAzusaScript;

	void Awake(){
		self = this;
	}

	void Update(){
		//フィールドのタッチで落ちているものを拾う
		foreach(Touch touch in Input.touches){
			if(touch.phase == TouchPhase.Began &&
					!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId)){
				Vector3 tpos = Camera.main.ScreenToWorldPoint(touch.position);
				tpos.z = 0f;
				TouchPickUp(tpos);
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
		if(!obj.activeSelf || !obj.GetComponent<BoxCollider2D>().enabled){
			return false;
		}
		Vector3 pos = obj.transform.position;
		pos.z = 0f;
		return Vector3.Distance(pos, tpos) <= TouchRange;
	}

	//バッジを落とす
	public void CreateCoin(BigCalNum num, Vector3 pos){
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
		pos.z = 0f;
		obj.transform.localPosition = pos;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(true);
		obj.GetComponent<BoxCollider2D>().enabled = true;
		obj.GetComponent<Rigidbody2D>().isKinematic = false;
		obj.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(DropSpeedX.x, DropSpeedX.y), Random.Range(DropSpeedY.x, DropSpeedY.y));
	}

	//拾い終わったドロップをプールに戻す
	public void CoinDestroyToHide(GameObject obj){
		obj.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		obj.transform.SetParent(DropItemStockParent);
		obj.transform.localPosition = Vector3.zero;
	}

	//UIのアイコンの位置（フィールドの座標）
	public Vector3 DropIconPosCal(string type){
		GameObject icon = MainUI.self.CoinImage;
		if(type == "gem"){
			icon = MainUI.self.GemImage;
		}else if(type == "relic"){
			icon = MainUI.self.RelicImage;
		}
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
		Vector3 uipos = DropIconPosCal(type);
		foreach(GameObject obj in list){
			if(obj.activeSelf && obj.GetComponent<BoxCollider2D>().enabled){
				obj.GetComponent<DropItemOtherScript>().GetDropItem(uipos);
			}
		}
	}

	public void PutEffectInst(int no, Vector3 pos){
		GameObject eobj = (GameObject)Instantiate(EffectPrefab[no], Vector3.zero, Quaternion.Euler(Vector3.zero));
		eobj.transform.SetParent(EffectGroup.transform);
		eobj.transform.localScale = Vector3.one;
		eobj.transform.position = pos;
	}

	//フィールドの敵を全部片付ける（雑魚はプールへ、ボス・宝箱は破棄）
	public void EnemyErace(){
		Transform group = EnemyZakoControl.self.transform;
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
		PutEffectInst(1, MainGameControl.self.HeroPos.poslist[heroID - 1].transform.position);
	}

	//お弁当を順番待ちに入れる（仲間が取りに来る）
	public void SetUpBento(string type, string value, bool video){
		bentoData data = new bentoData();
		data.type = type;
		data.value = value;
		data.video = video;
		BentoDataStock.Add(data);
	}

	public GameObject StartBento(string type, string value, bool video){
		return null;	// issue 7
	}

	public void PutBento(GameObject obj){
		// issue 7
	}

	public void BentoRewardGet(Vector3 pos, string type, string value){
		// issue 7
	}

	public void ResetAllBento(){
		// issue 7
	}

	public void KusudamaStart(){
		// issue 7
	}

	public void KusudamaEnd(){
		// issue 7
	}
}
