/*
 * Runs the enemy cycle of the current stage. EnemyPopUp spawns the enemy for the current wave (a
 * pooled grunt, a chest, a mini-boss or a boss) and sets its HP; Attack lowers that HP and records
 * the damage in stageMainData.addDMG. EnemyDefeat pays out badges and either spawns the next wave
 * or, after a boss fight, calls StageClear, which advances the stage and spawns again. Update
 * counts down boss fights, calling BossFail on timeout, and holds a bento roll every BentoLotTime
 * seconds. Rolls kept in stage data (miniName, miniType, bossName, goldChest) survive respawns
 * until cleared.
 */
using UnityEngine;
using System.Collections;

//敵のウェーブとステージの管理（ダメージ、撃破、ドロップ、ボス戦、ステージクリア）
public class WaveControl : MonoBehaviour {

	public static WaveControl self;

	public GameObject MiniBossPrefab;		//強敵・成金（EnemyBossMain）
	public GameObject[] BossPrefab;			//番長（EnemyBossMain、bossType 1,2.. の順）
	public GameObject GoldChestPrefab;		//宝箱（EnemyBossMain）
	public Vector3 EnemyPos = new Vector3(0f, -30f, 0f);	//敵の立ち位置（フィールド内）

	public int DefWave = 10;				//1ステージのウェーブ数（最後がボス）
	public int BossStageSpan = 5;			//番長が出るステージの間隔（それ以外は強敵）
	public float BossDefTime = 30f;			//ボス戦の制限時間（秒）
	public float EnemyDefHp = 10f;			//ステージ1の雑魚の体力
	public float GoldRate = 0.2f;			//雑魚の体力に対するバッジ量
	public float MiniHpRate = 5f;			//強敵・成金の体力倍率
	public float BossHpRate = 10f;			//番長の体力倍率
	public float MiniGoldRate = 5f;
	public float RareGoldRate = 15f;
	public float BossGoldRate = 10f;
	public float ChestGoldRate = 10f;
	public int BossDropCnt = 5;				//ボス・宝箱のバッジの分割数
	public float RareBossDefPar = 0.05f;	//強敵が成金になる確率
	public float GoldChestPar = 0.02f;		//雑魚が宝箱になる確率
	public float HeroDeathDefPar = 0.25f;	//ボスに負けたとき仲間が撤退する確率
	public float BentoLotTime = 30f;		//お弁当の抽選間隔（秒）
	public float BentoPar = 0.5f;
	public float BentoVideoPar = 0.3f;
	public float BentoCoinRate = 20f;		//お弁当のバッジ（雑魚何体分）
	public int BentoGemNum = 5;

	public int enemytype = 1;				//1:雑魚・宝箱 2:強敵・成金 3:番長
	/// <summary>
	/// EnemyPopUp sets this to the spawned enemy's full HP, and SetAddDMGNowHP measures saved
	/// damage from it.
	/// </summary>
	public BigCalNum maxhp = new BigCalNum(1, 0);
	/// <summary>
	/// While this is true, EnemyPopUp spawns grunts even on the last wave and the wave counter does
	/// not advance. BossRetry and StageClear clear it.
	/// </summary>
	public bool stopWaveStage = false;		//ボスに負けてウェーブが止まっている

	/// <summary>
	/// Remaining HP of nowEnemy. It is set at spawn and by SetAddDMGNowHP, and Attack lowers it.
	/// </summary>
	BigCalNum nowhp = new BigCalNum(1, 0);
	/// <summary>
	/// Null before the first spawn and briefly inside EnemyDefeat. While it is null, Attack and
	/// Skill6Func do nothing.
	/// </summary>
	GameObject nowEnemy;
	/// <summary>
	/// Attack and EnemyDefeat use this to choose the payout and which animation component to use.
	/// </summary>
	string nowKind = string.Empty;			//zako chest mini rare boss
	/// <summary>
	/// True from a mini-boss or boss spawn until defeat, timeout or escape. A defeat while it is
	/// true clears the stage.
	/// </summary>
	bool bossBattle;
	float bossTime;
	float bossTimeMax;
	/// <summary>
	/// Seconds since the last bento roll; it keeps counting during boss fights.
	/// </summary>
	float bentoCnt;

	void Awake(){
		self = this;
	}

	void Update(){
		//ボス戦の制限時間
		if(bossBattle && !MainGameControl.self.PRESTAGEEFFECT){
			bossTime -= Time.deltaTime;
			if(bossTime <= 0f){
				// Clamped so the shown time never goes negative. BossFail clears bossBattle, so
				// the timeout fires once.
				bossTime = 0f;
				BossFail();
			}else{
				MainUI.self.BossBattleTimeUpdate(bossTime, bossTimeMax);
			}
		}

		//お弁当の抽選
		bentoCnt += Time.deltaTime;
		if(bentoCnt >= BentoLotTime){
			bentoCnt = 0f;
			BentoLotFunc(string.Empty);
		}
	}

	//ウェーブ数（最後のウェーブがボス）
	public int maxWave(){
		// WaveRemove is truncated to an integer. For example, DefWave 10 with WaveRemove 3.7 gives
		// 7 waves.
		int wave = DefWave - (int)MainGameControl.self.artifactCalParaData.WaveRemove;
		// Kept at 2 or more, so at least one grunt wave comes before the boss wave.
		if(wave < 2){
			wave = 2;
		}
		return wave;
	}

	//ステージの雑魚の体力 10 * 1.55^(stage-1)、140面からは1.15倍ずつ
	public BigCalNum EnemyHpCal(int stage){
		// Works in log10 so late stages never overflow a double. For example, stage 3 gives e = 1
		// + 2 × log10(1.55) ≈ 1.381, cnt = 1, and a first argument of 10^0.381 ≈ 2.40.
		double e = System.Math.Log10(EnemyDefHp)
			+ (System.Math.Min(stage, 140) - 1) * System.Math.Log10(1.55)
			+ System.Math.Max(stage - 140, 0) * System.Math.Log10(1.15);
		int cnt = (int)System.Math.Floor(e);
		BigCalNum hp = BigCalNum.digitsCheck(new BigCalNum(System.Math.Pow(10, e - cnt), cnt));
		hp.Ceil();
		return hp;
	}

	//今のステージのバッジ量
	//mode: 空=基本量 zako=雑魚(10倍チャンス) restart=放置中の雑魚 mini rare boss
	public BigCalNum NowStageGoldCal(string mode){
		MainGameControl.GameCalParameter gp = MainGameControl.self.gameCalParaData;
		MainGameControl.ArtifactCalParameter ap = MainGameControl.self.artifactCalParaData;

		// The base is the grunt HP of the current stage times GoldRate; for example, HP 10 with
		// GoldRate 0.2 gives 2.
		BigCalNum gold = EnemyHpCal(MainGameControl.self.stageMainData.stage) * GoldRate;
		// GoldDropUp and DefGoldUp add together, and AllGoldUp multiplies on its own. For example,
		// 0.1 and 0.2, then 0.5, give ×1.3 × 1.5.
		gold *= 1f + gp.GoldDropUp + ap.DefGoldUp;
		gold *= 1f + ap.AllGoldUp;

		// restart gets the grunt bonus but never the 10× roll.
		if(mode == "zako" || mode == "restart"){
			gold *= 1f + ap.ZakoGoldUp;
			if(mode == "zako" && Random.value < ap.ZakoGold10Chance){
				gold *= 10f;
			}
		}else if(mode == "mini"){
			// Mini-bosses use BossGoldUp, the same artifact bonus as bosses. Any mode not matched
			// here, including an empty one, keeps the base amount.
			gold *= MiniGoldRate * (1f + ap.BossGoldUp);
		}else if(mode == "rare"){
			gold *= RareGoldRate * (1f + ap.RareBossGoldUp);
		}else if(mode == "boss"){
			gold *= BossGoldRate * (1f + ap.BossGoldUp);
		}
		gold.Ceil();
		return gold;
	}

	//ステージ・ウェーブの表示
	public void SetViewStageUI(){
		MainGameControl.StageData sd = MainGameControl.self.stageMainData;
		MainUI.self.SetStage(sd.stage, sd.prevname, sd.name, sd.nextname);
		MainUI.self.SetWave(sd.nowwave, maxWave());
	}

	//今のウェーブの敵を出す
	public void EnemyPopUp(){
		MainGameControl mgc = MainGameControl.self;
		MainGameControl.StageData sd = mgc.stageMainData;
		//心得でウェーブ数が減ったとき
		if(sd.nowwave > maxWave()){
			sd.nowwave = maxWave();
		}

		// Reset on every spawn. Only the boss and mini-boss branch sets it back, so grunts and
		// chests are never timed.
		bossBattle = false;
		string ename;
		BigCalNum hp = EnemyHpCal(sd.stage);

		// The last wave spawns a boss or mini-boss unless stopWaveStage is set; in that case
		// grunts keep coming.
		if(sd.nowwave >= maxWave() && !stopWaveStage){
			// For example, with BossStageSpan 5, stages 5, 10 and 15 get a boss and all other
			// stages get a mini-boss.
			if(sd.stage % BossStageSpan == 0){
				//番長
				nowKind = "boss";
				enemytype = 3;
				// A name already stored for this stage is kept, so a boss met again keeps the name
				// it had.
				if(string.IsNullOrEmpty(sd.bossName)){
					sd.bossName = sd.bossdefName;
				}
				ename = sd.bossName;
				// bossType is a 1-based number in text form, so "2" picks BossPrefab[1]. A
				// non-numeric value makes int.Parse throw.
				nowEnemy = PutBoss(BossPrefab[int.Parse(sd.bossType) - 1], sd.bossSprite);
				hp *= BossHpRate;
				FrontUI.self.BossCutInPlay();
			}else{
				//強敵（たまに成金）
				enemytype = 2;
				// The rare roll happens once per stage. miniName and miniType stay in stage data,
				// so a retry meets the same kind until StageClear clears them.
				if(string.IsNullOrEmpty(sd.miniName)){
					// The two chances add. For example, 0.05 plus a RareBossPar of 0.03 gives an
					// 8% chance.
					if(Random.value < RareBossDefPar + mgc.artifactCalParaData.RareBossPar){
						sd.miniType = "rare";
						sd.miniName = "成金の" + sd.minidefName;
					}else{
						sd.miniType = "def";
						sd.miniName = sd.minidefName;
					}
				}
				nowKind = sd.miniType == "rare" ? "rare" : "mini";
				ename = sd.miniName;
				nowEnemy = PutBoss(MiniBossPrefab, sd.miniSprite);
				hp *= MiniHpRate;
				FrontUI.self.MiniBossCutInPlay();
			}
			// BossHp lowers the HP of both kinds by that fraction; for example, 0.2 turns 500 into
			// 400.
			hp -= hp * mgc.artifactCalParaData.BossHp;
			hp.Ceil();

			bossBattle = true;
			// For example, 30 seconds with a BossVSTime of 0.5 gives 45 seconds.
			bossTimeMax = BossDefTime * (1f + mgc.artifactCalParaData.BossVSTime);
			bossTime = bossTimeMax;
			MainUI.self.BossBattleStart();
			MainUI.self.BossBattleTimeUpdate(bossTime, bossTimeMax);
			SEControl.self.EnemySEPlay(0);
		}else{
			enemytype = 1;
			//宝箱の抽選（-1:未抽選 0:雑魚 1:宝箱）
			if(sd.goldChest == -1){
				sd.goldChest = Random.value < GoldChestPar ? 1 : 0;
			}
			if(sd.goldChest == 1){
				nowKind = "chest";
				ename = "宝箱";
				nowEnemy = PutBoss(GoldChestPrefab, string.Empty);
			}else{
				nowKind = "zako";
				ename = sd.zakoName;
				// Grunts come from the pool, so every sprite and the animation are set again here
				// rather than taken from the prefab.
				nowEnemy = EnemyZakoControl.self.SearchUseZako();
				nowEnemy.transform.localPosition = EnemyPos;
				EnemyZakoMain zako = nowEnemy.GetComponent<EnemyZakoMain>();
				zako.bodySprite.sprite = EnemySprite("Zako", sd.zakoBase);
				zako.weaponSprite.sprite = EnemySprite("Zako", sd.zakoWeapon);
				for(int i = 0; i < zako.FaceSpriteObj.Length; i++){
					// Each face part takes the sprite named zakoFace followed by _0, _1 and so on,
					// by its index.
					zako.FaceSpriteObj[i].GetComponent<SpriteRenderer>().sprite = EnemySprite("Zako", sd.zakoFace + "_" + i);
				}
				zako.PlayAnim("wait" + sd.zakoAnim);
			}
		}

		maxhp = hp;
		// HP starts full, and saved damage can then be applied with SetAddDMGNowHP.
		nowhp = (BigCalNum)maxhp.Clone();
		MainUI.self.SetEnemyName(ename);
		MainUI.self.SetEnemyHPGage(nowhp, maxhp);
	}

	//ボス・宝箱を出す
	GameObject PutBoss(GameObject prefab, string sprite){
		// Bosses and chests are made fresh rather than pooled, and are placed under the grunt pool
		// at the same EnemyPos.
		GameObject obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
		obj.transform.SetParent(EnemyZakoControl.self.transform);
		obj.transform.localPosition = EnemyPos;
		obj.transform.localScale = Vector3.one;
		EnemyBossMain boss = obj.GetComponent<EnemyBossMain>();
		// An empty sprite name keeps the prefab's own art, as chests do.
		if(sprite != string.Empty){
			boss.allSprite[0].sprite = EnemySprite("Boss", sprite);
		}
		boss.PlayAnim("wait");
		return obj;
	}

	Sprite EnemySprite(string file, string name){
		// Loads the whole sheet from Resources on every call and picks a sprite by exact name; it
		// returns null if no name matches.
		Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Enemy/" + file);
		return System.Array.Find(sprites, (sprite) => sprite.name.Equals(name));
	}

	//保存されていた与ダメージを今の敵に反映
	public void SetAddDMGNowHP(BigCalNum addDMG){
		// Measures from maxhp, so it must follow the EnemyPopUp that set maxhp.
		nowhp = maxhp - addDMG;
		MainUI.self.SetEnemyHPGage(nowhp, maxhp);
	}

	//攻撃 type: player hero skill
	public void Attack(string type, BigCalNum dmg, bool cri, GameObject effectObj){
		if(nowEnemy == null){
			return;
		}

		// The damage is also added up in stage data, so it can be restored later with
		// SetAddDMGNowHP.
		nowhp -= dmg;
		MainGameControl.self.stageMainData.addDMG += dmg;

		MainUI.self.SetDMGText(dmg, cri, type);
		if(type == "player"){
			SEControl.self.PCAttackSEPlay();
		}
		if(effectObj != null){
			GameObject eobj = (GameObject)Instantiate(effectObj, Vector3.zero, Quaternion.Euler(Vector3.zero));
			eobj.transform.SetParent(FieldMainControl.self.EffectGroup.transform);
			eobj.transform.localScale = Vector3.one;
			eobj.transform.position = nowEnemy.transform.position;
		}

		// HP at or below zero is set to exactly zero before the gauge update.
		if(nowhp <= new BigCalNum(0, 0)){
			nowhp = new BigCalNum(0, 0);
			MainUI.self.SetEnemyHPGage(nowhp, maxhp);
			EnemyDefeat();
		}else{
			MainUI.self.SetEnemyHPGage(nowhp, maxhp);
			// Chests, mini-bosses and bosses all carry EnemyBossMain; only grunts use
			// EnemyZakoMain.
			if(nowKind == "zako"){
				nowEnemy.GetComponent<EnemyZakoMain>().PlayAnim("damage");
			}else{
				nowEnemy.GetComponent<EnemyBossMain>().PlayAnim("damage");
			}
		}
	}

	//敵を倒した
	void EnemyDefeat(){
		MainGameControl mgc = MainGameControl.self;
		MainGameControl.StageData sd = mgc.stageMainData;
		// The local variable keeps the defeated object for the effects below while nowEnemy is
		// cleared; EnemyPopUp sets the next one.
		GameObject enemy = nowEnemy;
		Vector3 pos = enemy.transform.position;
		nowEnemy = null;
		// The recorded damage belonged to the defeated enemy, so it is cleared before the next
		// spawn.
		sd.addDMG = new BigCalNum(0, 0);

		if(nowKind == "zako"){
			mgc.SetTrophyData(1, 1);
			mgc.SetStatisticsData("zako", 1);
			SEControl.self.EnemyRandomSEPlay();
			FieldMainControl.self.CreateCoin(NowStageGoldCal("zako"), pos);
			enemy.GetComponent<EnemyZakoMain>().PlayAnim("dead");
			EnemyZakoControl.self.KnockOut(enemy);
		}else if(nowKind == "chest"){
			mgc.SetTrophyData(11, 1);
			mgc.SetStatisticsData("chest", 1);
			SEControl.self.EnemyRandomSEPlay();
			//宝箱は跳ねて、地面に落ちるとバッジになって割れる（ChestMainControl）
			ChestMainControl chest = enemy.GetComponent<ChestMainControl>();
			chest.type = "coin";
			// The chest pays ChestGoldRate times the base amount, stored as text; for example, a
			// base of 2 with a rate of 10 gives 20.
			chest.value = BigCalNum.ConvertString(NowStageGoldCal(string.Empty) * ChestGoldRate);
			enemy.GetComponent<BoxCollider2D>().enabled = true;
			enemy.GetComponent<Rigidbody2D>().isKinematic = false;
			enemy.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 40f);
		}else{
			if(nowKind == "boss"){
				mgc.SetTrophyData(7, 1);
				mgc.SetStatisticsData("boss", 1);
			}
			SEControl.self.EnemySEPlay(1);
			// Mini-boss, rare and boss payouts are split into BossDropCnt coins of equal value;
			// for example, 50 badges over 5 drops gives five coins of 10.
			BigCalNum gold = NowStageGoldCal(nowKind).division(new BigCalNum(BossDropCnt, 0));
			for(int i = 0; i < BossDropCnt; i++){
				FieldMainControl.self.CreateCoin(gold, pos);
			}
			enemy.GetComponent<EnemyBossMain>().PlayAnim("dead");
			StartCoroutine(EnemyDeadDestroy(enemy));
		}

		// A defeated mini-boss or boss ends the stage; grunts and chests lead to the next wave
		// instead.
		if(bossBattle){
			StageClear();
			return;
		}

		sd.goldChest = -1;
		// While stopWaveStage holds, the wave stays on the last one, so grunts keep coming without
		// the boss.
		if(!stopWaveStage && sd.nowwave < maxWave()){
			sd.nowwave++;
		}
		SetViewStageUI();
		EnemyPopUp();
	}

	private IEnumerator EnemyDeadDestroy(GameObject enemy){
		// Gives the death animation one second; the null check skips objects already destroyed
		// elsewhere.
		yield return new WaitForSeconds(1.0f);
		if(enemy != null){
			Destroy(enemy);
		}
	}

	//ボスを倒して次のステージへ
	void StageClear(){
		MainGameControl mgc = MainGameControl.self;
		MainGameControl.StageData sd = mgc.stageMainData;
		// Only a boss ends the area; clearing a mini-boss moves to the next stage without the area
		// cut-in.
		bool areaEnd = nowKind == "boss";

		bossBattle = false;
		stopWaveStage = false;
		MainUI.self.BossBattleEnd();

		// The stage stops at MAXSTAGE, so clearing the top stage plays it again from wave 1.
		if(sd.stage < mgc.MAXSTAGE){
			sd.stage++;
		}
		sd.nowwave = 1;
		sd.miniName = string.Empty;
		sd.miniType = string.Empty;
		sd.bossName = string.Empty;
		sd.goldChest = -1;

		mgc.SetTrophyData(3, sd.stage);
		if(SavableSingleton<SaveData>.Instance.TotalData.maxStage < sd.stage){
			SavableSingleton<SaveData>.Instance.TotalData.maxStage = sd.stage;
		}

		//ステージ名と敵（背景は RefreshStageData と同じく1つ前の番号で引く）
		int buf = sd.stage; buf--; if(buf <= 0) buf = 1;
		mgc.LoadStageNameBGData(buf.ToString());

		FrontUI.self.StageCutInStart("STAGE " + sd.stage);
		if(areaEnd){
			//番長を倒したら次の地域（背景はカットインの中で変わる）
			FrontUI.self.NewStageCutInStart(sd.name);
		}
		mgc.AllSave();

		SetViewStageUI();
		EnemyPopUp();
	}

	//制限時間切れ
	void BossFail(){
		SEControl.self.EnemySEPlay(2);
		BossStop();
		// For example, a HeroDeathDefPar of 0.25 with a HeroDeathPar of 0.4 gives 0.25 × 0.6 = a
		// 15% chance of an ally retreat.
		if(Random.value < HeroDeathDefPar * (1f - MainGameControl.self.artifactCalParaData.HeroDeathPar)){
			MainGameControl.self.HeroMurder();
		}
	}

	//ボス戦をやめて、ウェーブを止めたまま雑魚を出す
	void BossStop(){
		bossBattle = false;
		stopWaveStage = true;
		MainUI.self.BossBattleStop();
		// Damage done to the boss is dropped, so a retry faces full HP.
		MainGameControl.self.stageMainData.addDMG = new BigCalNum(0, 0);
		FieldMainControl.self.EnemyErace();
		EnemyPopUp();
	}

	//ボスに再挑戦（MainUI.BossBtn01）
	public void BossRetry(){
		// Works only while the wave is stopped after a lost or fled fight. The next EnemyPopUp
		// then sees the last wave and spawns the boss again.
		if(!stopWaveStage){
			return;
		}
		stopWaveStage = false;
		MainGameControl.self.stageMainData.addDMG = new BigCalNum(0, 0);
		FieldMainControl.self.EnemyErace();
		EnemyPopUp();
	}

	//ボスから逃げる（MainUI.BossBtn02）
	public void BossEscape(){
		// Ignored outside boss fights, so a normal wave cannot be stopped this way.
		if(!bossBattle){
			return;
		}
		BossStop();
	}

	//めだるラッシュ：タップ毎に敵のバッジの[CAL]%を落とす
	public void Skill6Func(){
		if(nowEnemy == null){
			return;
		}
		// The skill value is a percent; for example, a cal of 15 drops 0.15 of the base stage
		// badges per tap.
		double par = BigCalNum.ConvertBCNLong(MainGameControl.self.playerSkillData[6].cal) * 0.01;
		FieldMainControl.self.CreateCoin(NowStageGoldCal(string.Empty) * par, nowEnemy.transform.position);
	}

	//お弁当の抽選（debug は必ず出す）
	public void BentoLotFunc(string mode){
		if(mode != "debug"){
			// Nothing is rolled while a bento is stocked; otherwise a bento appears with chance
			// BentoPar.
			if(FieldMainControl.self.BentoDataStock.Count > 0 || Random.value >= BentoPar){
				return;
			}
		}

		string type;
		string value;
		int lot = Random.Range(0, 100);
		// The roll runs from 0 to 99: 60% gives badges worth BentoCoinRate times the base amount,
		// 30% gives a random skill from 1 to 6, and 10% gives BentoGemNum gems.
		if(lot < 60){
			type = "coin";
			value = BigCalNum.ConvertString(NowStageGoldCal(string.Empty) * BentoCoinRate);
		}else if(lot < 90){
			type = "skill";
			value = Random.Range(1, 7).ToString();
		}else{
			type = "gem";
			value = BentoGemNum.ToString();
		}
		// The third argument is true with chance BentoVideoPar.
		FieldMainControl.self.SetUpBento(type, value, Random.value < BentoVideoPar);
	}
}
