/*
 * Runs the core of an idle tap-battle game from one MonoBehaviour that other scripts reach through
 * the static self field. Player, hero, player-skill, relic (artifact), gem and trophy state live
 * in dictionaries and small nested classes. That state is loaded from the SaveData singleton and
 * SQLite master tables, and AllSave writes it back. A purchase checks a price, subtracts currency,
 * raises a level and then calls a View*MenuUI method, which runs RefreshGameData or
 * RefreshArtifactData to rebuild prices and damage before redrawing the lower menu. Start resets
 * stale saves and refreshes the database files before any query, then calls ReStartGame, which
 * loads game data, then artifact data, then game data again, because each refresh reads bonuses
 * the other produces. Update and FixedUpdate drive auto attacks, the throttled UI reload and the
 * offline-coin payout after the app returns from the background.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// A single scene component; Awake publishes it as MainGameControl.self, so any script that reads
/// self before that Awake runs gets null.
/// </summary>
[AddComponentMenu("ExScripts/Main/MainGameControl")]
public class MainGameControl : MonoBehaviour {

	/// <summary>
	/// Count of relic ids: GetArtifact draws only from ids 1 through this value, and the relic menu
	/// hides the purchase price once artifactNowCnt reaches it.
	/// </summary>
	public const int ARTIFACTMAX = 29;
	/// <summary>
	/// Count of trophy kinds scanned by ResetTrophyData; kind k is stored in the save slot
	/// TData[k-1].
	/// </summary>
	public const int TROPHYMAX = 14;

	//メインのメイン
	public static MainGameControl self = null;

	/// <summary>
	/// True from StartPreStage until EndPreStage; while it is set, Update stops the gem-skill auto
	/// tapping.
	/// </summary>
	public bool PRESTAGEEFFECT = false;
	/// <summary>
	/// While true, StartPreStage does not start, and its pending request stays set so Update
	/// retries on each frame.
	/// </summary>
	public bool TENKOUFLAG = false;

	/// <summary>
	/// EndPreStage clears it; no other code in this class sets it.
	/// </summary>
	public bool PRESTAGEPOPUPFLAG = false;
	
	//BGMルート
	public AudioSource BGMAS;
	/// <summary>
	/// Both audio sources get their volumes from the saved settings on every "reload" refresh.
	/// </summary>
	public AudioSource SEAS;
	
	//ダメージ計算コントローラー
	public MainDMGControl MainDMG;
	
	//仲間座標スクリプト
	public HeroPosScript HeroPos;

	public int MAXPLAYERLV = 2500;
	/// <summary>
	/// Bound for the next-area name lookup: a stage five ahead is queried only when it is below
	/// this value.
	/// </summary>
	public int MAXSTAGE = 3500;

	/// <summary>
	/// Cleared when a relic reset starts or gem skill type 2 starts, and set again by EndPreStage.
	/// </summary>
	public bool ALLATTACKFLAG = true;

	/// <summary>
	/// Replaced as a whole by RefreshStageData from the save data.
	/// </summary>
	public StageData stageMainData = new StageData();			   //ステージの情報
	public PlayerData playerMainData = new PlayerData();			//プレイヤーの情報
	/// <summary>
	/// Keyed by skill number (skill_no in skillMaster); Update and ResetGemData index keys 1 to 6
	/// and 2 directly, so those rows must exist.
	/// </summary>
	public Dictionary<int,PlayerSkillData> playerSkillData = new Dictionary<int,PlayerSkillData>();			//スキルの情報

	/// <summary>
	/// Stays null until a "reload" refresh builds it from the saved num/cnt pair, so every price
	/// comparison needs that refresh to have run first.
	/// </summary>
	public BigCalNum coin;
	/// <summary>
	/// Spent on gem skills, hero revival and relic selling; earned from trophy rewards and store
	/// purchases.
	/// </summary>
	public long gem;
	/// <summary>
	/// Relic currency: spent buying and levelling relics, granted at a relic reset, and refunded in
	/// full when a relic is sold.
	/// </summary>
	public long artifact;

	/// <summary>
	/// Price of the next relic purchase, read from artifactBuyMaster for the row num equal to owned
	/// count plus one.
	/// </summary>
	public long artifactBuyPrice;
	/// <summary>
	/// Number of relics with a level above zero at the time artifactBuyPrice was last read.
	/// </summary>
	public int artifactNowCnt;
	
	/// <summary>
	/// Set when any trophy kind has reached its next stage goal; only ResetTrophyData sets it back
	/// to false.
	/// </summary>
	public bool TrophyGetCheck = false;

	//仲間情報
	public Dictionary<int,HeroData> heroMainData = new Dictionary<int,HeroData>();			   //仲間
	/// <summary>
	/// Holds every hero row from heroMaster after a reload, including the computed prices and
	/// next-level DPS shown in the menu.
	/// </summary>
	public Dictionary<int,HeroMasterData> heroMasterData = new Dictionary<int,HeroMasterData>();			   //仲間
	/// <summary>
	/// Keyed by hero id, then skill number; heroes with no heroSkillMaster rows have no entry, and
	/// the menu code branches on that.
	/// </summary>
	public Dictionary<int,Dictionary<int,HeroSkillMasterData>> heroSkillMasterData = new Dictionary<int,Dictionary<int,HeroSkillMasterData>>();			   //仲間

	/// <summary>
	/// Only relics that are owned or were owned: an entry is created on reload when the saved level
	/// is above zero, or by GetArtifact; selling sets the level to 0 but keeps the entry.
	/// </summary>
	public Dictionary<int,ArtifactData> artifactMainData = new Dictionary<int,ArtifactData>();			   //聖遺物
	public Dictionary<int,ArtifactMasterData> artifactMasterData = new Dictionary<int,ArtifactMasterData>();			   //聖遺物

	//その他の設定情報
	public SettingData settingData = new SettingData();

	//計算用パラメーター
	//ゲームレベルアップ参照用
	public GameCalParameter gameCalParaData = new GameCalParameter();
	//聖遺物計算用パラメーター
	public ArtifactCalParameter artifactCalParaData = new ArtifactCalParameter();

	//トロフィー
	public Dictionary<int,Dictionary<int,TrophyMasterData>> trophyMasterData = new Dictionary<int,Dictionary<int,TrophyMasterData>>();
	/// <summary>
	/// Keyed by gem skill type (1 to 5); UseGemSkillCheck branches on that type.
	/// </summary>
	public Dictionary<int,GemSkillMasterData> gemskillMasterData = new Dictionary<int, GemSkillMasterData>();
	/// <summary>
	/// Store packs keyed by id; the fallback pack id 1 must exist, because the low-gem paths open
	/// it by default.
	/// </summary>
	public Dictionary<int,GemMasterData> gemMasterData = new Dictionary<int, GemMasterData>();
	
	//上限オーバーのため、キャッシュ導入
	public PrevRefreshGameDataPara prevRGDPara = new PrevRefreshGameDataPara();
	/// <summary>
	/// Caches the relic levels and the purchase price last used, so the price tables are read only
	/// after a level or the owned count changes.
	/// </summary>
	public PrevRefreshArtifactDataPara prevRADPara = new PrevRefreshArtifactDataPara();

	/// <summary>
	/// Set at the end of each RefreshGameData: true when at least one unowned hero costs no more
	/// than the current coin.
	/// </summary>
	public bool HeroUIBuyCheck = false;			   //仲間UIの購入ボタンが有効かどうか
	/// <summary>
	/// True when at least one locked player skill has reached its unlock level and costs no more
	/// than the current coin.
	/// </summary>
	public bool PlayerUIBuyCheck = false;				//プレイヤーUIの購入ボタンが有効かどうか
	/// <summary>
	/// When true, the next RefreshGameData clears gameCalParaData and re-adds every active
	/// hero-skill bonus; that refresh then sets the flag back to false.
	/// </summary>
	public bool HeroSkillProcessFlag = false;			   //仲間のスキル取得処理

	public BigCalNum tempPLNumSa = new BigCalNum(0, 0);

	/// <summary>
	/// Relic total granted by StartPreStage, kept so that EndPreStage can spawn pickups that add up
	/// to it.
	/// </summary>
	private long tempGetRelic;
	/// <summary>
	/// Set by StartPreStagePre; Update calls StartPreStage on every frame until its conditions hold
	/// and it clears this flag.
	/// </summary>
	private bool prestageYoyakuFlag;
	private bool autolvup;
	private float timeautolvup;
	/// <summary>
	/// UI reload throttle: at most one UnderMenuMain reload per UIReloadStockTimerMax seconds, and
	/// later requests in that window are merged into one pending reload.
	/// </summary>
	private bool UIReloadStock;
	private float UIReloadStockTimer;
	private float UIReloadStockTimerMax = 1f;
	/// <summary>
	/// Set in Start; compared with the version stored in the save data.
	/// </summary>
	private int MainVersion;
	/// <summary>
	/// Set in Start; DBReloadCheck compares them with the version rows in the playerDB and stageDB
	/// gameMaster tables.
	/// </summary>
	private int MainVersionDB;
	private int StageVersionDB;
	/// <summary>
	/// When true, or while player skill 2 is active, Update fires automatic attacks at the rate in
	/// that skill's longcal.
	/// </summary>
	public bool AutoAttackFlag;
	private float AutoAttackCnt;
	private float GemAutoAttackCnt;
	/// <summary>
	/// Set on resume; FixedUpdate pays offline coins once, and only when this flag and both load
	/// flags are true.
	/// </summary>
	private bool RestartGameCheck;
	/// <summary>
	/// Set at the end of the first "reload" refresh and by RefreshStageData; until both are true,
	/// no offline payout happens.
	/// </summary>
	private bool LoadFinCheckGame;
	private bool LoadFinCheckStage;
	/// <summary>
	/// True while CoroutineAllSave is running.
	/// </summary>
	private bool isCoroutineRunning;

	void Awake()
	{
		// Every other script reaches this instance through self, so it is assigned before any
		// Start runs.
		self = this; 
	}

	/// <summary>
	/// "reload" rebuilds the player, settings, heroes and skill tables from the save data and
	/// master tables; any other type keeps the existing objects and only recomputes prices, bonuses
	/// and DPS. Steps run in order: heroes, then the total hero DPS, then the player DPS (which
	/// reads that total), then the player skills (which read the player base damage). The artifact
	/// bonuses UpgradeCost and AllDamageUp come from the last RefreshArtifactData.
	/// </summary>
	public void RefreshGameData( string type = "refresh" ) {

		// Hero-skill bonuses are added with += further down, and only when this same condition
		// holds; clearing them in any other case would drop the bonuses until the next skill
		// change.
		if (HeroSkillProcessFlag || type == "reload") {
			gameCalParaData = new GameCalParameter ();
		}

		DataTable DT;
		bool newHeroUnlock = false;
		bool newPlayerUnlock = false;

		if (type == "reload") {

			///-- /* プレイヤー初期化 ここから */ --///
			playerMainData = new PlayerData ();

			// Runtime player state is copied field by field from the save, so a field left out
			// here keeps the default of a new PlayerData.
			playerMainData.name = SavableSingleton<SaveData>.Instance.PCData.name;
			playerMainData.lv = SavableSingleton<SaveData>.Instance.PCData.lv;

			//スキルデータ
			playerMainData.skill1Lv = SavableSingleton<SaveData>.Instance.PCData.skill1Lv;
			playerMainData.skill1time = SavableSingleton<SaveData>.Instance.PCData.skill1time;
			playerMainData.skill2Lv = SavableSingleton<SaveData>.Instance.PCData.skill2Lv;
			playerMainData.skill2time = SavableSingleton<SaveData>.Instance.PCData.skill2time;
			playerMainData.skill3Lv = SavableSingleton<SaveData>.Instance.PCData.skill3Lv;
			playerMainData.skill3time = SavableSingleton<SaveData>.Instance.PCData.skill3time;
			playerMainData.skill4Lv = SavableSingleton<SaveData>.Instance.PCData.skill4Lv;
			playerMainData.skill4time = SavableSingleton<SaveData>.Instance.PCData.skill4time;
			playerMainData.skill5Lv = SavableSingleton<SaveData>.Instance.PCData.skill5Lv;
			playerMainData.skill5time = SavableSingleton<SaveData>.Instance.PCData.skill5time;
			playerMainData.skill6Lv = SavableSingleton<SaveData>.Instance.PCData.skill6Lv;
			playerMainData.skill6time = SavableSingleton<SaveData>.Instance.PCData.skill6time;

			playerMainData.gemskill3time = SavableSingleton<SaveData>.Instance.PCData.gemskill3time;
			playerMainData.gemskill4time = SavableSingleton<SaveData>.Instance.PCData.gemskill4time;

			// coin is built from the saved num/cnt pair; AllSave writes the same two parts back.
			coin = new BigCalNum (SavableSingleton<SaveData>.Instance.PCData.coinnum, SavableSingleton<SaveData>.Instance.PCData.coincnt);
			gem = SavableSingleton<SaveData>.Instance.PCData.gem;
			artifact = SavableSingleton<SaveData>.Instance.PCData.artifact;

			playerMainData.nowDPS = new BigCalNum (SavableSingleton<SaveData>.Instance.PCData.nowDPSnum, SavableSingleton<SaveData>.Instance.PCData.nowDPScnt);
			///-- /* プレイヤー初期化 ここまで */ --///


			///-- /* 設定初期化 ここから */ --///
			settingData = new SettingData ();
			settingData.bgmVol = SavableSingleton<SaveData>.Instance.SETData.bgmvol;
			settingData.seVol = SavableSingleton<SaveData>.Instance.SETData.sevol;
			settingData.leaveCoin = new BigCalNum(SavableSingleton<SaveData>.Instance.SETData.leaveCoinnum,SavableSingleton<SaveData>.Instance.SETData.leaveCoincnt);
			settingData.tutorial = SavableSingleton<SaveData>.Instance.SETData.tutorial;
			// A saved tutorial value of 0 is held in memory as 1; the save keeps 0 until it is
			// written.
			if(SavableSingleton<SaveData>.Instance.SETData.tutorial == 0)
			{
				settingData.tutorial = 1;
			}
			
			// Volumes are applied directly, so a reload restores the saved levels even if the
			// sliders changed them without saving.
			BGMAS.volume = settingData.bgmVol;
			SEAS.volume = settingData.seVol;
			///-- /* 設定初期化 ここまで */ --///
		}		
		// Pushes the saved DPS to the damage controller at once; the value recomputed further down
		// replaces it.
		MainDMG.SetMyDPS( playerMainData.nowDPS );


		// ヒーロー情報計算
		DT = LoadSQLite( "playerDB", "heroMaster", "id > 0" );

		// On reload all three hero dictionaries are replaced, which is the only place heroes are
		// removed (after a relic reset clears the save data).
		if ( type == "reload" )
		{	
			heroSkillMasterData	= new Dictionary<int,Dictionary<int,HeroSkillMasterData>>();
			heroMasterData	= new Dictionary<int,HeroMasterData>();
			heroMainData	= new Dictionary<int,HeroData>();
		}	

		// Rows come from heroMaster in query order; each hero id must be between 1 and the size of
		// HeroPos.poslist and of the saved hero array.
		foreach(DataRow i in DT.Rows)
		{		
			//マスターデータ：参照元 heroMaster
			int heroID = (int) i["id"];
			// Master rows and owned-hero data are created only on reload; a plain refresh reuses
			// them.
			if( type == "reload" )
			{	
				//マスターデータ ここから
				heroMasterData[heroID]	= new HeroMasterData();
				heroMasterData[heroID].heroID	= heroID;				//id
				heroMasterData[heroID].name	= (string) i["name"];	//名前
				heroMasterData[heroID].info	= (string) i["info"];	//説明文
				heroMasterData[heroID].deathinfo	= (string) i["death"];	//説明文
				heroMasterData[heroID].image= (string) i["image"];	//画像
				heroMasterData[heroID].pos	= (string) i["pos"];	//座標
				heroMasterData[heroID].defDPS	= new BigCalNum( (string) i["defDPS"] );	//パラメーター
				// Hero id 1 uses save slot 0, id 2 slot 1, and so on.
				heroMasterData[heroID].waitTime	= Convert.ToSingle( i["waitTime"] );	//必要時間
				//マスターデータ ここまで

				//ユーザーデータ ここから
				int saveindex = heroID - 1;
				// A saved level of zero means the hero is not owned, so no HeroData is created.
				if( SavableSingleton<SaveData>.Instance.HData[saveindex].lv > 0 )
				{	
					heroMainData[heroID]	= new HeroData();

					heroMainData[heroID].dbID	= SavableSingleton<SaveData>.Instance.HData[saveindex].dbID;
					heroMainData[heroID].heroID	= heroID;
					heroMainData[heroID].lv	= SavableSingleton<SaveData>.Instance.HData[saveindex].lv;
					heroMainData[heroID].nowDPS = new BigCalNum ( SavableSingleton<SaveData>.Instance.HData[saveindex].nowDPSnum, SavableSingleton<SaveData>.Instance.HData[saveindex].nowDPScnt );

					heroMainData[heroID].skill	= SavableSingleton<SaveData>.Instance.HData[saveindex].skill;

					heroMainData[heroID].deathtime = SavableSingleton<SaveData>.Instance.HData[saveindex].deathtime;
					// Remaining retreat seconds clamp at 0 for retreats that have already ended;
					// with 700 seconds left, DeathGemCal gives ceil(700/300) = 3 gems.
					heroMainData[heroID].deathgem = DeathGemCal( Math.Max( 0, heroMainData[heroID].deathtime - UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow) ) );

					heroMainData[heroID].evolution = SavableSingleton<SaveData>.Instance.HData[saveindex].evolution;
				}
			}
			//ユーザーデータ ここまで

			//仲間が取得済みだった場合
			if ( heroMainData.ContainsKey ( heroID ) )
			{
				//仲間の座標にいないなら
				if( ! HeroPos.poslist[heroID -1].gameObject.activeSelf )
				{
					//仲間スプライトを生成、表示させる
					GameObject obj	= HeroPos.poslist[heroID - 1].gameObject;	

					// Activates the hero's fixed slot object only if it is hidden, then wires it
					// to the damage controller and tags it with the hero id so it attacks as that
					// hero.
					obj.SetActive(true);
					obj.GetComponent<HeroPrefabScript>().mainScript.DMGMain = MainDMG;
					obj.GetComponent<HeroPrefabScript>().mainScript.charaID = heroID;
					obj.name	= heroMasterData[heroID].image;
					obj.GetComponent<HeroPrefabScript>().heroId = heroID;
				}	
			}else{
				//生成してたら、その仲間スプライトを消す
				if( HeroPos.poslist[heroID - 1].gameObject.activeSelf )
				{
					GameObject obj	= HeroPos.poslist[heroID - 1].gameObject;	
					// Hides the slot of a hero that is no longer owned, such as after a relic
					// reset.
					obj.SetActive(false);
					obj.GetComponent<HeroPrefabScript>().heroId = heroID;
				}
			}
			//---//

			//取得レベルアップ時などに数値再計算
			BigCalNum defCost = new BigCalNum ((string)i ["defCost"]);					//仲間コスト
			// The per-level cost factor; the formulas below multiply it by the level.
			float costCalc = Convert.ToSingle (i ["costCal"]);					//仲間コスト補正値
			BigCalNum defDPS = new BigCalNum ((string)i ["defDPS"]);					//仲間ＤＰＳ
			// The per-level DPS factor, used the same way as costCalc.
			float dpsCal = Convert.ToSingle (i ["dpsCal"]);	//仲間ＤＰＳ補正値

			if( heroMainData.ContainsKey ( heroID ) )
			{
				// Skips the level price while a skill unlock is pending, because nextPrice then
				// holds the unlock cost set further down; SkillGetHero sets unlockSkill back to 0.
				if( heroMasterData[heroID].unlockSkill == 0 ) {
					// Price is defCost times costCalc times the level; the cnt part is then scaled
					// by lv*0.025+1 and floored. At level 40 the factor is 2, so a cnt of 3
					// becomes 6.
					heroMasterData[heroID].nextPrice = defCost * (costCalc * heroMainData[heroID].lv);
					heroMasterData[heroID].nextPrice.cnt = (int)Math.Floor(heroMasterData[heroID].nextPrice.cnt * (heroMainData[heroID].lv * 0.025 + 1));
					// Subtracts the artifact discount as a fraction of the price: with UpgradeCost
					// 0.1 the price drops by 10 percent.
					heroMasterData[heroID].nextPrice -= (heroMasterData[heroID].nextPrice*artifactCalParaData.UpgradeCost);

					// Next-level gain is defDPS times dpsCal times the level. Its num part is then
					// scaled by lv*0.01+1 and its cnt part raised by floor(lv/100): at level 250
					// num is multiplied by 3.5 and cnt grows by 2.
					heroMasterData[heroID].updDPS = defDPS * ( dpsCal * heroMainData[heroID].lv );
					heroMasterData[heroID].updDPS.num *= (heroMainData[heroID].lv * 0.01 + 1);
					heroMasterData[heroID].updDPS.cnt += (int)Math.Floor(heroMainData[heroID].lv / 100.0);
				}
				
				// The bulk sums are rebuilt only when the hero's level differs from the cached
				// level, because each rebuild runs a 101-step loop.
				if(!prevRGDPara.heroLv.ContainsKey( heroID ) || prevRGDPara.heroLv[heroID] != heroMainData[heroID].lv)
				{
					heroMasterData[heroID].nextPrice10 = new BigCalNum(0,0);
					heroMasterData[heroID].nextPrice100 = new BigCalNum(0,0);
					heroMasterData[heroID].updDPS10 = new BigCalNum(0,0);
					heroMasterData[heroID].updDPS100 = new BigCalNum(0,0);
					
					// The loop is inclusive at both ends: for level 5 it covers levels 5 to 105,
					// which is 101 terms, and the 10-level sum covers levels 5 to 15, which is 11
					// terms.
					for( int lv = heroMainData[heroID].lv;lv <= (heroMainData[heroID].lv+100);lv++ )
					{
						// Same per-level formulas as the single-level price and gain above,
						// repeated for each level in the range.
						BigCalNum nextPrice = defCost * (costCalc * lv);
						nextPrice.cnt = (int)Math.Floor(nextPrice.cnt * (lv * 0.025 + 1));
						BigCalNum updDPS = defDPS * ( dpsCal * lv );
						updDPS.num *= (lv * 0.01 + 1);
						updDPS.cnt += (int)Math.Floor(lv / 100.0);
						
						if( lv <= (heroMainData[heroID].lv+10) )
						{
							heroMasterData[heroID].nextPrice10 += nextPrice;
							heroMasterData[heroID].updDPS10 += updDPS;
						}
						
						heroMasterData[heroID].nextPrice100 += nextPrice;
						heroMasterData[heroID].updDPS100 += updDPS;
					}
					// The discount is applied once to each total rather than to each term.
					heroMasterData[heroID].nextPrice10 -= (heroMasterData[heroID].nextPrice10*artifactCalParaData.UpgradeCost);
					heroMasterData[heroID].nextPrice100 -= (heroMasterData[heroID].nextPrice100*artifactCalParaData.UpgradeCost);	

					prevRGDPara.heroLv[heroID] = heroMainData[heroID].lv;
				}
			}else{
				// Unowned hero: the price and gain are for level 1, so the cnt factor is 1.025
				// before the floor.
				heroMasterData[heroID].nextPrice	= defCost * (costCalc*(1));
				heroMasterData[heroID].nextPrice.cnt = (int)Math.Floor(heroMasterData[heroID].nextPrice.cnt * (1.0 * 0.025 + 1));
				heroMasterData[heroID].nextPrice -= (heroMasterData[heroID].nextPrice*artifactCalParaData.UpgradeCost);
				heroMasterData[heroID].updDPS = defDPS * ( dpsCal * 1 );
				// defDPS is overwritten with the level-1 gain; GetHero later clones it as the new
				// hero's starting DPS.
				heroMasterData[heroID].defDPS = (BigCalNum)heroMasterData[heroID].updDPS.Clone();
				// The displayed gain for an unowned hero already includes the hero-skill and
				// artifact all-damage bonuses.
				heroMasterData[heroID].updDPS += heroMasterData[heroID].updDPS * (gameCalParaData.AllDamageUp + artifactCalParaData.AllDamageUp);

				// Unowned heroes get zero bulk prices and gains, because they can only be bought
				// one level at a time.
				heroMasterData[heroID].nextPrice10 = new BigCalNum(0,0);
				heroMasterData[heroID].nextPrice100 = new BigCalNum(0,0);
				heroMasterData[heroID].updDPS10 = new BigCalNum(0,0);
				heroMasterData[heroID].updDPS100 = new BigCalNum(0,0);
			}

			//スキルデータ
			//ここから スキルマスターデータ
			if( type == "reload" )
			{	
				//スキルマスタ取得
				DataTable HSDT = LoadSQLite( "playerDB", "heroSkillMaster", "heroNo == " + heroID );

				//スキルがあったら
				if( HSDT.Rows.Count > 0 )
				{	
					//スキルデータ初期化
					heroSkillMasterData[heroID]	= new Dictionary<int,HeroSkillMasterData>();
					// The skill table is rebuilt on reload and parDPS is cleared, so DMG skills
					// are summed from zero below.
					if( heroMainData.ContainsKey( heroID ) )
					{
						heroMainData[heroID].parDPS	= 0;
					}

					foreach(DataRow j in HSDT.Rows)
					{
						// skillNo values are compared with the hero's skill count and with unlock
						// levels, so they are expected to run 1, 2, 3 and so on.
						int skillID = (int) j["skillNo"];
					
						heroSkillMasterData[heroID][skillID] = new HeroSkillMasterData();
						heroSkillMasterData[heroID][skillID].heroID	= heroID;
						heroSkillMasterData[heroID][skillID].skillID	= skillID;
						heroSkillMasterData[heroID][skillID].name	= (string) j["name"];	//名前
						heroSkillMasterData[heroID][skillID].info	= (string) j["info"];	//説明文
						heroSkillMasterData[heroID][skillID].image	= (string) j["image"];	//画像
						heroSkillMasterData[heroID][skillID].unlock	= (int) j["level"];	//解禁レベル
						heroSkillMasterData[heroID][skillID].unlockCost	= new BigCalNum( (string)j["unlockCost"] );	//解禁コスト
						heroSkillMasterData[heroID][skillID].cal	= Convert.ToSingle( j["cal"] );	//効果量
						heroSkillMasterData[heroID][skillID].type	= (string) j["type"];	//種類
						// Replaces the "[CAL]" placeholder in the description with the skill's raw
						// effect amount.
						heroSkillMasterData[heroID][skillID].info	= heroSkillMasterData[heroID][skillID].info.Replace("[CAL]",heroSkillMasterData[heroID][skillID].cal.ToString());
					}
				}
			}
			//ここまで スキルマスターデータ	
			
			//仲間の取得所持数が0以上のとき
			if( heroSkillMasterData.ContainsKey( heroID ) && heroMainData.ContainsKey( heroID ) )
			{
				//ユーザースキルのループ 仲間スキルの計算処理はここで行う
				if( HeroSkillProcessFlag || type == "reload" )
				{
					// parDPS is rebuilt from zero each time the bonuses are re-summed.
					heroMainData[heroID].parDPS	= 0;

					foreach(KeyValuePair<int,HeroSkillMasterData> dLoop in heroSkillMasterData[heroID])
					{	
						// Skills 1 to 7 are skipped for an evolved hero; a skill counts only if
						// the hero's skill count has reached its number and the hero is not in
						// retreat (deathtime of 0 or less).
						int skillno = dLoop.Key;

						//進化済みなら、スキル1～7は無効
						if( heroMainData[heroID].evolution > 0 && 1 <= skillno && skillno <= 7 ) { continue; }
						//ユーザーのスキルレベルがスキル番号以上かつ、やられてないとき
						if( heroMainData[heroID].skill >= skillno && heroMainData[heroID].deathtime <= 0) {
							//種類がDMGのとき
							if( heroSkillMasterData[heroID][skillno].type == "DMG" )
							{
								// Percent values become fractions here: a cal of 50 adds 0.5 to
								// the hero's own multiplier.
								heroMainData[heroID].parDPS += heroSkillMasterData[heroID][skillno].cal * 0.01f;
							}
							else if( heroSkillMasterData[heroID][skillno].type == "ALLTAPDMG" )
							{
								gameCalParaData.AllTapDamageUp += heroSkillMasterData[heroID][skillno].cal * 0.01f;
							}
							else if( heroSkillMasterData[heroID][skillno].type == "ALLDMG" )
							{
								gameCalParaData.AllDamageUp += heroSkillMasterData[heroID][skillno].cal * 0.01f;
							}
							else if( heroSkillMasterData[heroID][skillno].type == "ALLDPS" )
							{
								gameCalParaData.TotalDPSUp += heroSkillMasterData[heroID][skillno].cal * 0.01f;
							}
							else if( heroSkillMasterData[heroID][skillno].type == "CRT" )
							{
								// Unlike the other types, the critical rate is added without the
								// 0.01 scaling.
								gameCalParaData.CriticalUp += heroSkillMasterData[heroID][skillno].cal;
							}
							else if( heroSkillMasterData[heroID][skillno].type == "CRTDMG" )
							{
								gameCalParaData.CriticalDamageUp += heroSkillMasterData[heroID][skillno].cal * 0.01f;
							}
							else if( heroSkillMasterData[heroID][skillno].type == "BOSS" )
							{
								gameCalParaData.BossDamageUp += heroSkillMasterData[heroID][skillno].cal * 0.01f;
							}
							else if( heroSkillMasterData[heroID][skillno].type == "GOLD" )
							{
								gameCalParaData.GoldDropUp += heroSkillMasterData[heroID][skillno].cal * 0.01f;
							}
							else if( heroSkillMasterData[heroID][skillno].type == "CHEST" )
							{
								gameCalParaData.ChestGoldUp += heroSkillMasterData[heroID][skillno].cal * 0.01f;
							}
						}
					}

					//ここから 仲間解禁
					int nextskill = heroMainData[heroID].skill + 1;
					//次のスキルが取れるかどうか
					if( heroSkillMasterData[heroID].ContainsKey(nextskill) )
					{
						//仲間レベルが次スキルの取得レベル以上なら
						if( heroMainData[heroID].lv >= heroSkillMasterData[heroID][nextskill].unlock )
						{
							// The level is high enough, so the next skill becomes purchasable and
							// nextPrice switches to its unlock cost, minus the artifact discount.
							heroMasterData[heroID].unlockSkill	= nextskill;
							heroMasterData[heroID].nextPrice = heroSkillMasterData[heroID][nextskill].unlockCost;
							heroMasterData[heroID].nextPrice -= (heroMasterData[heroID].nextPrice*artifactCalParaData.UpgradeCost);
						}else{	
							// The level is too low, so the skill number is remembered and the
							// refresh path below can unlock it once the hero levels up.
							heroMasterData[heroID].nextSkill	= nextskill;
						}						
					}
				}else{ //上昇時はnextskillに合わせる
					//仲間レベルが次スキルの取得レベル以上なら
					if( heroMasterData[heroID].nextSkill != 0 && heroMainData[heroID].lv >= heroSkillMasterData[heroID][heroMasterData[heroID].nextSkill].unlock )
					{
						// The refresh path only checks the remembered nextSkill; after unlocking
						// it clears that number so the check is not repeated.
						heroMasterData[heroID].unlockSkill	= heroMasterData[heroID].nextSkill;
						heroMasterData[heroID].nextPrice = heroSkillMasterData[heroID][heroMasterData[heroID].nextSkill].unlockCost;
						heroMasterData[heroID].nextPrice -= (heroMasterData[heroID].nextPrice*artifactCalParaData.UpgradeCost);
						heroMasterData[heroID].nextSkill = 0;
					}
				}
				//ここまで 仲間解禁
			}
			
			//仲間所持数0の時
			if ( ! heroMainData.ContainsKey ( heroID ) )	
			{
				// The flag is raised by any single affordable unowned hero.
				if ( coin >= heroMasterData[heroID].nextPrice ) { newHeroUnlock = true; }
			}
		}

		//仲間のスキル取得処理フラグを戻す
		HeroSkillProcessFlag = false;

		//プレイヤーステータス計算
		gameCalParaData.TotalHeroDPS	= new BigCalNum(0,0);

		//各ユーザーの合計ダメージを計算
		foreach(KeyValuePair<int,HeroData> j in heroMainData)
		{	
			// finalDPS starts from the stored nowDPS; def is the same value plus the next-level
			// gain, so the menu can show how much one more level adds after all multipliers.
			j.Value.finalDPS	= (BigCalNum)j.Value.nowDPS.Clone();	
			BigCalNum def	= (BigCalNum)j.Value.nowDPS.Clone();
			def	+= heroMasterData[j.Value.heroID].updDPS; //次のDPSも取る

			//プレイヤースキルの判定
			if( playerSkillData.ContainsKey(4) && playerSkillData[4].usetime > 0 ) {
				// Player skill 4, while active (usetime above zero), multiplies every hero's DPS
				// by 1 + cal*0.01.
				BigCalNum bbn = playerSkillData[4].cal * 0.01f;
				j.Value.finalDPS	+= j.Value.finalDPS * bbn;
				
				def	+= def * bbn;
			}

			//心得倍率追加
			j.Value.finalDPS	+= j.Value.finalDPS * (gameCalParaData.AllDamageUp + artifactCalParaData.AllDamageUp);		
			// Both values get the same all-damage multiplier from hero skills and artifacts.
			def += def * (gameCalParaData.AllDamageUp + artifactCalParaData.AllDamageUp);		

			// Then the hero's own DMG-skill multiplier: with nowDPS 100, next gain 10, all-damage
			// 0.5 and parDPS 0.2, finalDPS is 100*1.5*1.2 = 180 and def is 110*1.8 = 198.
			j.Value.finalDPS	+= j.Value.finalDPS * j.Value.parDPS;
			def	+= def * j.Value.parDPS;
			
			// The master finalDPS holds the difference, 18 in that example, which is the shown
			// gain of one more level.
			heroMasterData[j.Value.heroID].finalDPS	= def-j.Value.finalDPS;
			// Heroes in retreat are still included in this total; FixedUpdate is where retreating
			// heroes are left out of the damage feed.
			gameCalParaData.TotalHeroDPS	+= j.Value.finalDPS;
		}
		
		//プレイヤーの計算 
		BigCalNum defDMG = TotalDMGPlayerCal(playerMainData.lv);
		// TotalDMGPlayerCal reads TotalHeroDPS, so it must run after the hero loop above.
		playerMainData.nowDPS = defDMG;
		
		//プレイヤースキルの判定
		if( playerSkillData.ContainsKey(5) && playerSkillData[5].usetime > 0 ) {
			// Player skill 5, while active, adds cal percent of the base total to the player DPS.
			BigCalNum bbn = playerSkillData[5].cal * 0.01f;
			playerMainData.nowDPS	+= defDMG * bbn;
		}

		MainDMG.SetMyDPS(playerMainData.nowDPS);			   //プレイヤーのDPSをSET
		
		//次のレベルアップ時の計算と補正値の取得
		DT = LoadSQLite( "playerDB","playerMaster", "minLv <= " + playerMainData.lv + " AND " + playerMainData.lv + " <= maxLv" );
		//該当レベル帯のデータ
		if(DT.Rows.Count > 0)
		{
			// The matching row must cover the current level with minLv <= lv <= maxLv; if no row
			// matches, the player price and gain keep their old values.
			BigCalNum defCost = new BigCalNum((string)DT.Rows[0]["defCost"]);					//プレイヤーコスト
			float costCalc = Convert.ToSingle(DT.Rows[0]["costCal"]);							//プレイヤーコスト補正値

			double lvn = playerMainData.lv;
			// Price before the discount is 4 + lv*(1 + lv*0.11*lv/18): at level 10 that is 4 +
			// 10*1.611 ≈ 20.11, and the num part is then scaled by 1.10 to about 22.1.
			playerMainData.nextPrice = new BigCalNum(4,0) + new BigCalNum(lvn * (1 + (lvn * 0.11 * lvn / 18.0)),0);
			playerMainData.nextPrice.num *= (lvn * 0.01 + 1);
			// cnt grows by one for every 50 levels: level 120 adds 2.
			playerMainData.nextPrice.cnt += (int)Math.Floor(lvn / 50.0);
			playerMainData.nextPrice -= (playerMainData.nextPrice*artifactCalParaData.UpgradeCost);
			
			BigCalNum defcNextDMG = TotalDMGPlayerCal( playerMainData.lv+1 ); 
			// The gain is the total at the next level minus the current DPS, which may include the
			// skill 5 boost.
			playerMainData.updDPS = defcNextDMG - playerMainData.nowDPS;	
			// When that difference is zero or negative, the raw table step is shown instead and
			// aboutupd marks it as approximate. At level 2000 and above the table is clamped, so
			// no fallback is tried.
			if( playerMainData.updDPS.num <= 0 && playerMainData.lv < 2000) 
			{	
				BigCalNum now = DMGPlayerCal( playerMainData.lv );
				BigCalNum clv = DMGPlayerCal( playerMainData.lv+1 );
				
				playerMainData.updDPS = clv - now;
				playerMainData.aboutupd = true;
			}else{
				playerMainData.aboutupd = false;
			}
			
			// Rebuilt only when the player level changes, for the same reason as the hero bulk
			// sums; this loop also covers 101 levels and its 10-level sum covers 11.
			if(prevRGDPara.playerLv != playerMainData.lv)
			{
				playerMainData.nextPrice10 = new BigCalNum(0,0);
				playerMainData.nextPrice100 = new BigCalNum(0,0);

				for( int lv = playerMainData.lv;lv <= (playerMainData.lv+100);lv++ )
				{
					lvn = lv;
					BigCalNum nextPrice = new BigCalNum(4,0) + new BigCalNum(lvn * (1 + (lvn * 0.11 * lvn / 18.0)),0);
					nextPrice.num *= (lvn * 0.01 + 1);
					nextPrice.cnt += (int)Math.Floor(lvn / 50.0);
					
					if( lv <= (playerMainData.lv+10) )
					{
						playerMainData.nextPrice10 += nextPrice;
					}
					
					playerMainData.nextPrice100 += nextPrice;
				}
				playerMainData.nextPrice10 -= (playerMainData.nextPrice10*artifactCalParaData.UpgradeCost);
				playerMainData.nextPrice100 -= (playerMainData.nextPrice100*artifactCalParaData.UpgradeCost);

				prevRGDPara.playerLv = playerMainData.lv;
			}
		}
		
		//=============================================//
		//プレイヤーのスキル計算
		//=============================================//
		DT = LoadSQLite( "playerDB", "skillMaster", "id > 0" );
		// On reload the skill objects are recreated, so usetime starts at 0 and no skill is active
		// after a reload.
		if ( type == "reload" )
		{	
			playerSkillData	= new Dictionary<int,PlayerSkillData>();
		}
		foreach(DataRow i in DT.Rows)
		{		

			int skillID = (int) i["skill_no"];
			// The level is read by reflection from the PlayerData field named "skill<n>Lv"; a
			// skill_no with no such field makes GetField return null and the read throws.
			string key = "skill" + skillID.ToString() + "Lv";
			if( type == "reload" )
			{				
				playerSkillData[skillID]	= new PlayerSkillData();
			}
			playerSkillData[skillID].no	= skillID;					//id
			playerSkillData[skillID].name	= (string) i["name"];	//名前
			playerSkillData[skillID].lv = (int)playerMainData.GetType().GetField(key).GetValue(playerMainData);
			playerSkillData[skillID].type	= (string) i["type"];	//種類
			playerSkillData[skillID].time	= Convert.ToSingle( i["time"] );		//効果時間秒
			playerSkillData[skillID].cooltime	= Convert.ToSingle( i["cooltime"] );	//クールタイム
			playerSkillData[skillID].unlock = (int) i["unlock"];	//解禁レベル
			
			if ( type == "reload" ) { 
				playerSkillData[skillID].usetime = 0;
			}
			if(playerSkillData[skillID].lv <= 0){
				playerSkillData[skillID].nextPrice = new BigCalNum( (string)i["defCost"] );
			}else{
				playerSkillData[skillID].nextPrice = new BigCalNum( (string)i["defCost"] );
				float costCalc = Convert.ToSingle( i["costCal"] );							//プレイヤーコスト補正値

				// Levelled skill price: the num part is scaled by 1 + 0.05*lv (1.1 at level 2),
				// normalized by digitsCheck, then multiplied by BigCalNum(1, 5*lv), which is
				// BigCalNum(1, 10) at level 2.
				playerSkillData[skillID].nextPrice.num	*= 1 + (0.05f * playerSkillData[skillID].lv);
				playerSkillData[skillID].nextPrice = BigCalNum.digitsCheck(playerSkillData[skillID].nextPrice);

				BigCalNum lvCal = new BigCalNum(1,5*playerSkillData[skillID].lv);
				playerSkillData[skillID].nextPrice = playerSkillData[skillID].nextPrice * lvCal;
			}
			// The artifact discount applies to both locked and levelled skills.
			playerSkillData[skillID].nextPrice -= (playerSkillData[skillID].nextPrice*artifactCalParaData.UpgradeCost);
			int buflv = playerSkillData[skillID].lv;
			// A locked skill shows the effect it would have at level 1.
			if( buflv <= 0) { buflv = 1; }
			
			// The effect scales from the player base total defDMG, computed before the skill 5
			// boost was added.
			BigCalNum skilldata = PlayerSkillCalData.SkillCal(skillID,buflv,defDMG);
			playerSkillData[skillID].cal = skilldata;
			// Skill 2 also keeps a long copy; Update uses it as attacks per second, so a value of
			// 5 gives one automatic attack every 0.2 seconds.
			if( skillID == 2 ) { playerSkillData[skillID].longcal = BigCalNum.ConvertBCNLong(skilldata); }

			string bufinfo = (string) i["info"];
			bufinfo	= bufinfo.Replace("[CAL]", BigCalNum.ConvertString(playerSkillData[skillID].cal));			//攻撃力
			playerSkillData[skillID].info	= bufinfo;

			// Flags a skill only if it is still locked, its unlock level is reached and the
			// current coin covers its price.
			if ( coin >= playerSkillData[skillID].nextPrice && playerSkillData[skillID].lv <= 0 && playerSkillData[skillID].unlock <= playerMainData.lv ) { newPlayerUnlock = true; }
		}	

		if ( newPlayerUnlock ) { PlayerUIBuyCheck = true; }else{ PlayerUIBuyCheck = false; }
		if ( newHeroUnlock ) { HeroUIBuyCheck = true; }else{ HeroUIBuyCheck = false; }

		// Marks the game data as loaded, which FixedUpdate needs before it pays out offline coins.
		if(type == "reload") { LoadFinCheckGame = true; }
	}

	//聖遺物データの再確認
	public void RefreshArtifactData( string type = "refresh" ) {		

		// 聖遺物
		DataTable DT = LoadSQLite( "playerDB", "artifactMaster", "id > 0" );
		
		// Rebuilds relic prices, descriptions and the artifactCalParaData totals. RefreshGameData
		// reads those totals (UpgradeCost, AllDamageUp), so it must run again afterwards for costs
		// and DPS to pick up a change; the descriptions read playerSkillData names, so player
		// skills must already be loaded.
		if ( type == "reload" )
		{	
			artifactMasterData	= new Dictionary<int,ArtifactMasterData>();	 
			artifactMainData	= new Dictionary<int,ArtifactData>();
		}
		
		// The bonus totals are summed from zero on every call, so each relic's contribution is
		// counted exactly once.
		artifactCalParaData = new ArtifactCalParameter();

		// Counts relics with a level above zero; a sold relic stays in the dictionary with level 0
		// and is not counted.
		int artCnt = 0;
		foreach(DataRow i in DT.Rows)
		{	

			//マスターデータ ここから
			int artID = (int) i["id"];

			// Master data and saved levels are loaded only on reload, with relic id 1 in save slot
			// 0.
			if( type == "reload" )
			{	
				artifactMasterData[artID]	= new ArtifactMasterData();					
				artifactMasterData[artID].artID	= artID;				//id
				artifactMasterData[artID].name	= (string) i["name"];	//名前
				artifactMasterData[artID].info	= (string) i["info"];	//説明文
				artifactMasterData[artID].maxlv	= (int) i["maxlv"];	//上限レベル
				artifactMasterData[artID].caltype	= (string) i["caltype"];	//計算方法
				artifactMasterData[artID].cal	= Convert.ToSingle( i["cal"] );	//効果量
				artifactMasterData[artID].alldmg	= Convert.ToSingle( i["alldmg"] );	//効果量
				artifactMasterData[artID].type	= (int) i["type"];	//種類
				//マスターデータ ここまで
				
				int saveindex = artID - 1;
				if( SavableSingleton<SaveData>.Instance.AData[saveindex].lv > 0 )
				{	
					//ユーザーデータ ここから				
					artifactMainData[artID]	= new ArtifactData();						
					artifactMainData[artID].artID	= artID;				//id
					
					artifactMainData[artID].lv = SavableSingleton<SaveData>.Instance.AData[saveindex].lv;
					artifactMainData[artID].buyPrice = SavableSingleton<SaveData>.Instance.AData[saveindex].buyPrice;
					artifactMainData[artID].defbuyPrice = SavableSingleton<SaveData>.Instance.AData[saveindex].defbuyPrice;
					//ユーザーデータ ここまで
				}
			}
			
			if ( artifactMainData.ContainsKey ( artID ) )
			{
				//覚醒済み聖遺物の数をカウント
				if( artifactMainData[artID].lv > 0 ) {
					artCnt += 1;
				}

				// Level-up and sell prices are recomputed only when the relic's level differs from
				// the cached level.
				if(!prevRADPara.artLv.ContainsKey( artID ) || prevRADPara.artLv[artID] != artifactMainData[artID].lv)
				{
					//覚醒コストの計算
					artifactMainData[artID].nextPrice = 1 * artifactMainData[artID].lv;
					if( artifactMasterData[artID].type == 1 )
					{
						artifactMainData[artID].nextPrice = artifactMainData[artID].lv;
						if(artifactMainData[artID].lv >= 5)
						{
							// Type 1 costs the level, times 1.2 from level 5 on: level 5 costs
							// round(6.0) = 6, and selling costs lv*11 = 55 gems.
							artifactMainData[artID].nextPrice = (long)Math.Round(artifactMainData[artID].nextPrice*1.2);
						}
						artifactMainData[artID].breakPrice = artifactMainData[artID].lv * 11;
					}else if( artifactMasterData[artID].type == 2 ){
						// Type 2 costs ceil(lv*lv/3): level 4 costs ceil(5.33) = 6, and selling
						// costs 48 gems.
						artifactMainData[artID].nextPrice = (long)Math.Ceiling(artifactMainData[artID].lv / 3.0 * artifactMainData[artID].lv);
						artifactMainData[artID].breakPrice = artifactMainData[artID].lv * 12;
					}else if( artifactMasterData[artID].type == 3 ){
						// Type 3 costs round(1.7*lv*lv): level 3 costs round(15.3) = 15, and
						// selling costs 39 gems.
						artifactMainData[artID].nextPrice = (long)Math.Round((float)artifactMainData[artID].lv*1.7 * (float)artifactMainData[artID].lv);
						artifactMainData[artID].breakPrice = artifactMainData[artID].lv * 13;
					}else if( artifactMasterData[artID].type == 4 ){
						// Type 4 prices come from a fixed table for levels 1 to 4; higher levels
						// keep the last entry.
						if( artifactMainData[artID].lv == 1 ) { artifactMainData[artID].nextPrice = 4; }
						else if( artifactMainData[artID].lv == 2 ) { artifactMainData[artID].nextPrice = 13; }
						else if( artifactMainData[artID].lv == 3 ) { artifactMainData[artID].nextPrice = 32; }
						else if( artifactMainData[artID].lv == 4 ) { artifactMainData[artID].nextPrice = 62; }
						else { artifactMainData[artID].nextPrice = 62; }
						artifactMainData[artID].breakPrice = artifactMainData[artID].lv * 14;
					}else if( artifactMasterData[artID].type == 5 ){
						// Type 5 prices come from a fixed table for levels 1 to 9; higher levels
						// keep the last entry.
						if( artifactMainData[artID].lv == 1 ) { artifactMainData[artID].nextPrice = 5; }
						else if( artifactMainData[artID].lv == 2 ) { artifactMainData[artID].nextPrice = 11; }
						else if( artifactMainData[artID].lv == 3 ) { artifactMainData[artID].nextPrice = 21; }
						else if( artifactMainData[artID].lv == 4 ) { artifactMainData[artID].nextPrice = 34; }
						else if( artifactMainData[artID].lv == 5 ) { artifactMainData[artID].nextPrice = 52; }
						else if( artifactMainData[artID].lv == 6 ) { artifactMainData[artID].nextPrice = 72; }
						else if( artifactMainData[artID].lv == 7 ) { artifactMainData[artID].nextPrice = 97; }
						else if( artifactMainData[artID].lv == 8 ) { artifactMainData[artID].nextPrice = 126; }
						else if( artifactMainData[artID].lv == 9 ) { artifactMainData[artID].nextPrice = 158; }
						else { artifactMainData[artID].nextPrice = 158; }
						artifactMainData[artID].breakPrice = artifactMainData[artID].lv * 15;
					}

					// Cache the level so the next refresh can skip this block.
					prevRADPara.artLv[artID] = artifactMainData[artID].lv;
				}
				//効果量の計算
				float bufCal = artifactMainData[artID].lv * artifactMasterData[artID].cal * 0.01f;

				//説明文初期化
				artifactMainData[artID].infotext = string.Empty;
				// Effect is level times cal percent: level 3 with a cal of 5 gives 0.15, shown as
				// 15%. This generic line stays only when the caltype matches none of the branches
				// below.
				artifactMainData[artID].infotext+=Math.Round(bufCal*100)+"% 効果反映\n";
					
				//各効果量をキャッシュしとく
				if( artifactMasterData[artID].caltype == "SKILL3COOL"){
					// Each known caltype adds the same fraction to one total and replaces the
					// text; the skill lines index playerSkillData by 1 to 6, so those skills must
					// be loaded.
					artifactCalParaData.skill3Cooltime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[3].name+"」のクールダウン"+Math.Round(bufCal*100)+"%減少\n";
				} else if( artifactMasterData[artID].caltype == "SKILL3TIME"){
					artifactCalParaData.skill3Usetime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[3].name+"」の効果時間"+Math.Round(bufCal*100)+"%上昇\n";
				} else if( artifactMasterData[artID].caltype == "SKILL2COOL"){
					artifactCalParaData.skill2Cooltime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[2].name+"」のクールダウン"+Math.Round(bufCal*100)+"%減少\n";
				} else if( artifactMasterData[artID].caltype == "SKILL2TIME"){
					artifactCalParaData.skill2Usetime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[2].name+"」の効果時間"+Math.Round(bufCal*100)+"%上昇\n";
				} else if( artifactMasterData[artID].caltype == "SKILL5COOL"){
					artifactCalParaData.skill5Cooltime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[5].name+"」のクールダウン"+Math.Round(bufCal*100)+"%減少\n";
				} else if( artifactMasterData[artID].caltype == "SKILL5TIME"){
					artifactCalParaData.skill5Usetime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[5].name+"」の効果時間"+Math.Round(bufCal*100)+"%上昇\n";
				} else if( artifactMasterData[artID].caltype == "SKILL6COOL"){
					artifactCalParaData.skill6Cooltime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[6].name+"」のクールダウン"+Math.Round(bufCal*100)+"%減少\n";
				} else if( artifactMasterData[artID].caltype == "SKILL6TIME"){
					artifactCalParaData.skill6Usetime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[6].name+"」の効果時間"+Math.Round(bufCal*100)+"%上昇\n";
				} else if( artifactMasterData[artID].caltype == "SKILL1COOL"){
					artifactCalParaData.skill1Cooltime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[1].name+"」のクールダウン"+Math.Round(bufCal*100)+"%減少\n";
				} else if( artifactMasterData[artID].caltype == "SKILL4COOL"){
					artifactCalParaData.skill4Cooltime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[4].name+"」のクールダウン"+Math.Round(bufCal*100)+"%減少\n";
				} else if( artifactMasterData[artID].caltype == "SKILL4TIME"){
					artifactCalParaData.skill4Usetime += bufCal;
					artifactMainData[artID].infotext = "「"+playerSkillData[4].name+"」の効果時間"+Math.Round(bufCal*100)+"%上昇\n";
				} else if( artifactMasterData[artID].caltype == "BOSSTIME"){
					artifactCalParaData.BossVSTime += bufCal;
					artifactMainData[artID].infotext = "ボスの戦闘時間"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "GOLD"){
					artifactCalParaData.ZakoGold10Chance += bufCal;
					// The 10x-coin chance is shown with one decimal, unlike the other percentages.
					artifactMainData[artID].infotext = "雑魚撃破時のバッジ10倍チャンス"+Math.Round(bufCal*100,1)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "DPS"){
					artifactCalParaData.AllDPS += bufCal;
					artifactMainData[artID].infotext = "心得の「全てのダメージ」"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "DEFGOLD"){
					artifactCalParaData.DefGoldUp += bufCal;
					artifactMainData[artID].infotext = "バッジ入手量"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "RAREBOSS"){
					artifactCalParaData.RareBossPar += bufCal;
					artifactMainData[artID].infotext = "成金の出現率"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "UPDCOST"){
					artifactCalParaData.UpgradeCost += bufCal;
					artifactMainData[artID].infotext = "全ての強化費用(バッジ)"+Math.Round(bufCal*100)+"%減少\n";
				} else if( artifactMasterData[artID].caltype == "CRTDMG"){
					artifactCalParaData.CriticalDamageUp += bufCal;
					artifactMainData[artID].infotext = "クリティカルダメージ"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "CRT"){
					artifactCalParaData.CriticalUp += bufCal;
					artifactMainData[artID].infotext = "クリティカル率"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "TAPDMG"){
					artifactCalParaData.AllTapDamageUp += bufCal;
					artifactMainData[artID].infotext = "タップダメージ"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "HEROPAR"){
					artifactCalParaData.HeroDeathPar += bufCal;
					artifactMainData[artID].infotext = "仲間の撤退率"+Math.Round(bufCal*100)+"%減少\n";
				} else if( artifactMasterData[artID].caltype == "HEROTIME"){
					artifactCalParaData.HeroRespawnTime += bufCal;
					artifactMainData[artID].infotext = "仲間復帰までの時間"+Math.Round(bufCal*100)+"%減少\n";
				} else if( artifactMasterData[artID].caltype == "ALLGOLD"){
					artifactCalParaData.AllGoldUp += bufCal;
					artifactMainData[artID].infotext = "全てのバッジ入手量"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "RELIC"){
					artifactCalParaData.RelicUp += bufCal;
					artifactMainData[artID].infotext = "原点回帰時のグリット"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "BOSSHP"){
					artifactCalParaData.BossHp += bufCal;
					artifactMainData[artID].infotext = "ボスのHP"+Math.Round(bufCal*100)+"%減少\n";
				} else if( artifactMasterData[artID].caltype == "BOSSGOLD"){
					artifactCalParaData.BossGoldUp += bufCal;
					artifactMainData[artID].infotext = "ボス撃破時のバッジ"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "ZAKOGOLD"){
					artifactCalParaData.ZakoGoldUp += bufCal;
					artifactMainData[artID].infotext = "雑魚撃破時のバッジ"+Math.Round(bufCal*100)+"%増加\n";
				} else if( artifactMasterData[artID].caltype == "WAVE"){
					artifactCalParaData.WaveRemove += bufCal;
					// The wave reduction is shown as the raw effect, not as a percentage.
					artifactMainData[artID].infotext = "強敵や番長までの雑魚敵の数"+bufCal+"減少\n";
				} else if( artifactMasterData[artID].caltype == "RAREGOLD"){
					artifactCalParaData.RareBossGoldUp += bufCal;
					artifactMainData[artID].infotext = "成金撃破時のバッジ"+Math.Round(bufCal*100)+"%増加\n";
				} 
			}
		}

		//2回目のループで全ダメージ効果を計算
		foreach(DataRow i in DT.Rows)
		{	
			int artID = (int) i["id"];
			if ( artifactMainData.ContainsKey ( artID ) )
			{
				//全ダメ効果があったら、ここで心得に加算
				float bufCal = artifactMainData[artID].lv * artifactMasterData[artID].alldmg * 0.01f;
				// The all-damage part needs the finished AllDPS total from the first pass, which
				// is why it runs in a second loop: level 2 with an alldmg of 10 gives 0.2, and
				// with AllDPS 0.5 it becomes 0.3, shown as "+30%".
				bufCal+= bufCal * artifactCalParaData.AllDPS;
				artifactCalParaData.AllDamageUp += bufCal;
				artifactMainData[artID].infotext	+= "+"+Math.Round(bufCal*100)+"% 全てのダメージ";
			}			
		}

		//聖杯の値段変動
		if( prevRADPara.nextArtPrice == 0 || prevRADPara.nextArtPrice != artifactBuyPrice || artifactNowCnt != artCnt )
		{
			// Looks up the price for buying relic number owned+1; if that row is missing, the old
			// price, cache and count are kept.
			DT = LoadSQLite( "playerDB", "artifactBuyMaster", "num == " + (artCnt+1) );
			if(DT.Rows.Count > 0)
			{
				artifactBuyPrice = long.Parse(DT.Rows[0]["artifact"].ToString());
				prevRADPara.nextArtPrice = artifactBuyPrice;
				artifactNowCnt = artCnt;
			}	
		}
	}

	//仲間UIの表示
	public void ViewHeroMenuUI ( string mode = "" ) {

		// An empty mode recalculates before drawing; "UIView" and "reset" draw from the current
		// data, and "reset" also switches the board to menu 1.
		if( mode != "UIView" &&  mode != "reset" ) { RefreshGameData( "refresh" ); }
	
		if ( mode == "reset" ) { UnderMenuMain.self.nowIndex = 1; UnderMenuMain.self.ResetUIBoard(); }
		
		//毎回最初は0から
		UnderMenuMain.self.totalheight = 0;
		// Layout starts again from height 0 on every draw, with the summary area first.
		UnderMenuMain.self.OtherHeroView( coin );
		
		//-------------------------------------------------//
		//ユーザーUIの座標設定
		//-------------------------------------------------//
		bool skillTimerView = true;
		// Each hero row takes one of four shapes depending on whether skill data and ownership
		// data exist.
		foreach(KeyValuePair<int,HeroMasterData> j in heroMasterData)
		{	

			//マスターとユーザーの仲間データがあるなら
			if( heroSkillMasterData.ContainsKey( j.Value.heroID ) && heroMainData.ContainsKey( j.Value.heroID )  )
			{
				UnderMenuMain.self.PutHeroParameter ( j.Value, heroSkillMasterData[j.Value.heroID], heroMainData[j.Value.heroID], skillTimerView  );
				
			}else if( heroSkillMasterData.ContainsKey( j.Value.heroID ) ) { //仲間が未取得の場合
			
				UnderMenuMain.self.PutHeroParameter ( j.Value, heroSkillMasterData[j.Value.heroID], null, skillTimerView  );
				// After the first hero without ownership data is placed, every later row is drawn
				// with skillTimerView false.
				skillTimerView = false;
			
			}else if( heroMainData.ContainsKey( j.Value.heroID ) ) { //解禁スキルがないとき
				
				UnderMenuMain.self.PutHeroParameter ( j.Value, null, heroMainData[j.Value.heroID], skillTimerView  );
				
			}else{
				UnderMenuMain.self.PutHeroParameter ( j.Value, null, null, skillTimerView  );
				skillTimerView = false;
			}
		}
		
		// Resizes the scroll board to the height gathered from the rows placed above.
		UnderMenuMain.self.SetUIBoardsizeDelta();
	}
	
	//仲間のスキル取得
	public void SkillGetHero( Hashtable hash ) {
		// Hashtable values must be boxed ints, otherwise the unboxing cast throws.
		int skillID = (int)hash ["skillID"];
		int heroID = (int)hash ["heroID"];
		// nextPrice holds the skill's unlock cost here, because RefreshGameData switches it over
		// whenever unlockSkill is set.
		if ( coin >= heroMasterData [heroID].nextPrice ) {
			//スキルの取得処理を行ったら、所持金を減らして、カレント値を取得したスキルに更新
			coin -= heroMasterData [heroID].nextPrice;
			heroMainData [heroID].skill = skillID;
			heroMasterData [heroID].unlockSkill = 0;
			// Reaching skill 8 evolves the hero, and the re-sum triggered below then ignores
			// skills 1 to 7.
			if( heroMainData[heroID].skill >=8) { heroMainData[heroID].evolution = 1; }

			ConvertAndSetUICoin (coin);
			// Forces the next refresh to re-sum all hero-skill bonuses; the ViewHeroMenuUI call
			// that follows runs that refresh.
			HeroSkillProcessFlag = true;
			//ゲーム値を再計算させる
			ViewHeroMenuUI(string.Empty);
		}
	}
	
	//仲間のレベルアップ時の挙動
	public void LevelUpHero( Hashtable hash ) {
		// Only counts of 1, 10 and 100 do anything; any other count is ignored and nothing is
		// charged.
		int cnt = (int)hash ["cnt"];
		int heroID = (int)hash ["heroID"];

		if(cnt == 1) {
			if ( coin >= heroMasterData [heroID].nextPrice ) {
				coin -= heroMasterData [heroID].nextPrice;
				heroMainData [heroID].lv += cnt;
				// The gain is added to the stored DPS rather than recomputed; the menu refresh
				// that follows rebuilds the prices for the new level.
				heroMainData [heroID].nowDPS += heroMasterData [heroID].updDPS;
				// Trophy kind 10 counts level-ups, shared by heroes and the player.
				SetTrophyData( 10, cnt );
				
				ConvertAndSetUICoin (coin);
				//ゲーム値を再計算させる
				ViewHeroMenuUI(string.Empty);
			}
		}else if(cnt == 10) {
			if ( coin >= heroMasterData [heroID].nextPrice10 ) {
				coin -= heroMasterData [heroID].nextPrice10;
				heroMainData [heroID].lv += cnt;
				// Adds the precomputed 10-level gain that matches nextPrice10.
				heroMainData [heroID].nowDPS += heroMasterData [heroID].updDPS10;		
				SetTrophyData( 10, cnt );
				ConvertAndSetUICoin (coin);
				//ゲーム値を再計算させる
				ViewHeroMenuUI(string.Empty);
			}	
		}else if(cnt == 100) {
			if ( coin >= heroMasterData [heroID].nextPrice100 ) {
				coin -= heroMasterData [heroID].nextPrice100;
				heroMainData [heroID].lv += cnt;
				// Adds the precomputed 100-level gain that matches nextPrice100.
				heroMainData [heroID].nowDPS += heroMasterData [heroID].updDPS100;
				SetTrophyData( 10, cnt );
				ConvertAndSetUICoin (coin);
				//ゲーム値を再計算させる
				ViewHeroMenuUI(string.Empty);
			}	
		}
	}
	
	//仲間を取得する
	public void GetHero( Hashtable hash ) {
		// Buying charges the level-1 price prepared by RefreshGameData for unowned heroes.
		int heroID = (int)hash ["heroID"];
		if( heroMasterData [heroID].nextPrice <= coin ) {
			coin -= heroMasterData [heroID].nextPrice;
			heroMainData[heroID]	= new HeroData();				
			heroMainData[heroID].dbID	= 0;
			heroMainData[heroID].heroID	= heroID;
			heroMainData[heroID].lv	= 1;
			// Starts from a clone of defDPS, which RefreshGameData set to the level-1 gain, so the
			// hero's later DPS changes do not alter the master value.
			heroMainData[heroID].nowDPS	= (BigCalNum)heroMasterData [heroID].defDPS.Clone();
			// dbID 0 tells CoroutineAllSave to insert a new row; skill 0 with nextSkill 1 makes
			// the first skill the next one to unlock.
			heroMainData[heroID].skill	= 0; //0が1へ
			heroMasterData[heroID].nextSkill	= 1;	
			ConvertAndSetUICoin(coin);
			//ゲーム値を再計算させる
			ViewHeroMenuUI(string.Empty);
		}
	}
	
	/// <summary>
	/// Same mode rules as ViewHeroMenuUI, with menu index 0; the player row is drawn first, then
	/// one row per player skill.
	/// </summary>
	public void ViewPlayerMenuUI ( string mode = "" ) {
		if( mode != "UIView" && mode != "reset" ) { RefreshGameData( "refresh" ); }
	
		if ( mode == "reset" ) { UnderMenuMain.self.nowIndex = 0; UnderMenuMain.self.ResetUIBoard(); }	

		//毎回最初は0から
		UnderMenuMain.self.totalheight = 0;
		UnderMenuMain.self.OtherPlayerView(coin,playerMainData.nowDPS);
		
		//-------------------------------------------------//
		//ユーザーUIの座標設定
		//-------------------------------------------------//
		UnderMenuMain.self.PutPlayerParameter( playerMainData );
		foreach(KeyValuePair<int,PlayerSkillData> j in playerSkillData)
		{
			UnderMenuMain.self.PutSkillParameter( j.Value );
		}	

		// The relic-reset button is enabled from level 600, the same threshold StartPreStage
		// checks.
		if( playerMainData.lv >= 600 )
		{
			UnderMenuMain.self.PutPreStageBtn(true);
		}else{
			UnderMenuMain.self.PutPreStageBtn(false);
		}
		
		UnderMenuMain.self.SetUIBoardsizeDelta();
	}

	//ポップアップウィンドウのヒーロー情報を表示
	public void ViewPopUpHeroUI( int cnt ) {
		// The parameter is the hero id; the popup gets null for whichever of skills or ownership
		// data is missing.
		int hid = cnt;
		if ( heroSkillMasterData.ContainsKey ( hid ) && heroMainData.ContainsKey( hid )  )
		{
			PopupUIMain.self.PutPopUpHero( heroMasterData[hid], heroSkillMasterData[hid], heroMainData[hid] );	
			
		}else if( heroMainData.ContainsKey( hid ) )	{ //解禁スキルがないとき
			PopupUIMain.self.PutPopUpHero ( heroMasterData[hid], null ,heroMainData[hid] );		
		}else if( heroSkillMasterData.ContainsKey( hid ) )	{ //仲間が未取得のとき
			PopupUIMain.self.PutPopUpHero ( heroMasterData[hid], heroSkillMasterData[hid] ,null );		
		}else{
			PopupUIMain.self.PutPopUpHero ( heroMasterData[hid], null ,null );
		}
	}

	//ポップアップウィンドウのプレイヤー情報を表示
	public void ViewPopUpPlayerUI( int cnt ) {
		// The parameter is ignored; the popup always shows the current player data.
		PopupUIMain.self.PutPopUpPlayer( playerMainData );
	}

	//ポップアップウィンドウのプレイヤースキル情報を表示
	public void ViewPopUpPlayerSkillUI( int cnt ) {
		// The parameter is the skill number; unknown numbers open nothing.
		int skillid = cnt;
		if( playerSkillData.ContainsKey( skillid ) )
		{
			PopupUIMain.self.PutPopUpPlayerSkill( playerSkillData[skillid] );
		}
	}

	/// <summary>
	/// The parameter is ignored.
	/// </summary>
	public void ViewPopUpPreStage( int cnt ) {
		PopupUIMain.self.PutPopUpPreStage();
	}

	/// <summary>
	/// The parameter is ignored.
	/// </summary>
	public void ViewPopUpPreStageInfo( int cnt ) {
		PopupUIMain.self.PutPopUpPreStageInfo();
	}

	//--------------------------------------------//
	//プレイヤーの基礎ダメージ
	//--------------------------------------------//
	public BigCalNum DMGPlayerCal(int lv) 
	{
		// Levels above 2000 use the level-2000 row, so the base damage stops growing there.
		if (lv > 2000)
						lv = 2000;
		DataTable DT = LoadSQLite( "calDB","DMGPlayer", "lv = " + lv );
		// If the calDB table has no row for the level, the base damage is 1.
		BigCalNum defDMG = new BigCalNum(1,0);
		if(DT.Rows.Count > 0)
		{
			defDMG = new BigCalNum( (string) DT.Rows[0]["cal"] ); //DBから取得したデータを文字列に変換して代入する
		}
		
		return defDMG;
	}
	
	//プレイヤーの総ダメージ計算
	public BigCalNum TotalDMGPlayerCal(int lv) 
	{
		//プレイヤーの生ダメージを取得
		BigCalNum defDMG = DMGPlayerCal( lv );
		// Total damage is (base*(1+all-damage) + total hero DPS*TotalDPSUp) * (1+tap bonus).
		BigCalNum LastDMG = new BigCalNum(0,0);
		
		// Example: base 50 with all-damage 0.2 gives 60; hero DPS 1000 with TotalDPSUp 0.05 adds
		// 50; a tap bonus of 0.1 makes 110*1.1 = 121.
		BigCalNum playerDMG = (defDMG * (gameCalParaData.AllDamageUp+artifactCalParaData.AllDamageUp+1));
		BigCalNum heroDMG = (gameCalParaData.TotalHeroDPS * gameCalParaData.TotalDPSUp);
		float tapRate = (gameCalParaData.AllTapDamageUp + artifactCalParaData.AllTapDamageUp + 1);			  
		// TotalHeroDPS comes from the last RefreshGameData, so calls made before a refresh use the
		// previous hero total.
		LastDMG = (playerDMG + heroDMG) * tapRate;

		return LastDMG;

	}
	
	//主人公のレベルアップ分
	public void LevelUpPlayer( int cnt ) 
	{
		// Only counts of 1, 10 and 100 are handled, matching the prepared nextPrice, nextPrice10
		// and nextPrice100.
		if(cnt == 1)
		{	
			if (playerMainData.nextPrice <= coin)
			{
				coin -= playerMainData.nextPrice;
				playerMainData.lv += cnt;
				
				// Sets only the raw table damage here; the ViewPlayerMenuUI("") call below reruns
				// RefreshGameData, which replaces it with the full total.
				playerMainData.nowDPS	= DMGPlayerCal( playerMainData.lv );
				MainDMG.SetMyDPS(playerMainData.nowDPS);

				//トロフィーの設定にレベルアップを記録
				SetTrophyData( 10, cnt );
				
				//UI反映
				ConvertAndSetUICoin(coin);
				ViewPlayerMenuUI(string.Empty);		
			}
		}else if(cnt == 10)
		{	
			if( playerMainData.nextPrice10 <= coin )
			{
				coin -= playerMainData.nextPrice10;
				playerMainData.lv += cnt;
				
				playerMainData.nowDPS	= DMGPlayerCal( playerMainData.lv );
				MainDMG.SetMyDPS(playerMainData.nowDPS);

				//トロフィーの設定にレベルアップを記録
				SetTrophyData( 10, cnt );
				
				//UI反映
				ConvertAndSetUICoin(coin);
				ViewPlayerMenuUI(string.Empty);
			}		
		}else if(cnt == 100)
		{	
			if( playerMainData.nextPrice100 <= coin )
			{
				coin -= playerMainData.nextPrice100;
				playerMainData.lv += cnt;
				
				playerMainData.nowDPS	= DMGPlayerCal( playerMainData.lv );		
				MainDMG.SetMyDPS(playerMainData.nowDPS);

				//トロフィーの設定にレベルアップを記録
				SetTrophyData( 10, cnt );

				//UI反映
				ConvertAndSetUICoin(coin);
				ViewPlayerMenuUI(string.Empty);
			}		
		}

		//最大レベルの更新
		if(SavableSingleton<SaveData>.Instance.TotalData.maxLevel <= playerMainData.lv)
		{
			// Runs for any count, including when nothing was bought, and only ever raises the
			// recorded maximum.
			SavableSingleton<SaveData>.Instance.TotalData.maxLevel = playerMainData.lv;
		}
	}
	
	//プレイヤースキルのレベルアップ分
	public void LevelUpPlayerSkill( int cnt ) {
		// The parameter is the skill number, and nothing happens if it is unknown or unaffordable.
		int skillid = cnt;
		if ( playerSkillData.ContainsKey( skillid ) && playerSkillData[skillid].nextPrice <= coin )
		{
			coin -= playerSkillData[skillid].nextPrice;

			if(playerSkillData[skillid].lv == 0)
			{
				MainUI.self.PutUpErrorMessage("<color=#ffffff>スキル「"+playerSkillData[skillid].name+"」をアンロックしました</color>");
			}
			
			//スキルレベル変えるよ
			string level = "skill"+skillid.ToString()+"Lv";
			// Raises the level through the PlayerData field named "skill<n>Lv"; the menu refresh
			// below copies it back into playerSkillData and reprices the skill.
			playerMainData.GetType().GetField(level).SetValue(playerMainData, playerSkillData[skillid].lv+1);

			ConvertAndSetUICoin(coin);
			ViewPlayerMenuUI(string.Empty);		
		}
	}

	//原点回帰の予約
	public void StartPreStagePre() {
		// Only records the request; Update turns it into StartPreStage calls.
		prestageYoyakuFlag = true;
	}

	//原点回帰の開始
	public void StartPreStage() {
		// Needs level 600 or more and no blocking flag; if either fails, the request stays pending
		// and is retried on the next frame.
		if( playerMainData.lv >= 600 && ! TENKOUFLAG && prestageYoyakuFlag )
		{
			// Clearing the request first keeps the reset from running twice.
			prestageYoyakuFlag = false;
			ALLATTACKFLAG = false;
			print("攻撃不可");
			PRESTAGEEFFECT = true;

			//獲得遺物の計算
			Hashtable relicData = CalRelicNum();
			// The relic reward is credited immediately; EndPreStage only spawns pickups that add
			// up to the same total.
			tempGetRelic = 0;
			tempGetRelic += (long)relicData["stage"];
			tempGetRelic += (long)relicData["level"];
			tempGetRelic += (long)relicData["fullteam"];
			GetArtifactRelic(tempGetRelic);

			// Trophy kind 9 counts relic resets and kind 4 (inside GetArtifactRelic) counts relics
			// gained.
			SetTrophyData( 9, 1 );
			SetStatisticsData( "prestage", 1 );
			// Offline coins that have not been collected are lost at a relic reset.
			settingData.leaveCoin = new BigCalNum(0,0);

			FieldMainControl.self.ResetAllBento();
			// Saves the current state, then overwrites the player, stage and hero save data with
			// starting values; relics, gems and trophies are not touched there.
			PreStageDataReset();
			UnderMenuMain.self.OffclickUnderMenu();

			SkillMainControl.self.PlayerScript.playerMainObj.SetActive(false);
			SkillMainControl.self.PlayerScript.prestageObj.SetActive(true);
			FrontUI.self.PrestageHit.SetActive(true);
		}
	}

	//原点回帰の終了
	public void EndPreStage() {
		// Tears down the reset scene, then ReStartGame reloads everything from the save data that
		// PreStageDataReset wrote.
		FieldMainControl.self.EnemyErace();
		SkillMainControl.self.PlayerScript.playerMainObj.SetActive(true);
		FrontUI.self.PrestageHit.SetActive(false);

		ReStartGame();
		MainUI.self.BossBattleEnd();

		PRESTAGEEFFECT = false;
		ALLATTACKFLAG = true;
		PRESTAGEPOPUPFLAG = false;
		WaveControl.self.stopWaveStage = false;

		//遺物を分割して生成させる
		int createcnt = 1;
		
		// The pickup count depends on the last digit of the total. For 37 the digit 7 gives 3
		// pickups of 37/3 = 12 each, since the division is integer.
		if(tempGetRelic > 1)
		{
			int t = (int)(tempGetRelic % 10);
			
			if( t == 1 || t == 3 || t == 7 || t == 9 ) { createcnt = 3;}
			else if( t == 0 || t == 5 ) { createcnt = 5;}
			else if( t == 2 || t == 6 ) { createcnt = 2;}
			else if( t == 4 || t == 8 ) { createcnt = 4;}
			
			long setnum = tempGetRelic / createcnt;

			for(int i = 0;i < createcnt;i++)
			{	
				FieldMainControl.self.CreateRelic(setnum,new Vector3());
			}
		}else{
			// A total of 0 or 1 spawns one pickup with that value.
			FieldMainControl.self.CreateRelic(tempGetRelic,new Vector3());
		}
	}
	
	/// <summary>
	/// Adds relics and records them in both trophy kind 4 and the relic statistics.
	/// </summary>
	public void GetArtifactRelic( long num ) {
		artifact += num;
		
		SetTrophyData( 4, num );
		
		SetStatisticsData( "relic", num );
	}
	
	//原点回帰時の遺物数計算
	public Hashtable CalRelicNum(){
		// Returns three long values under the keys "stage", "level" and "fullteam"; StartPreStage
		// adds them together.
		Hashtable returnData = new Hashtable();
		
		float t = 0;			   //取得遺物算出時に使われる値
		
		//ステージ分
		t = Mathf.Ceil((float)(this.stageMainData.stage-79) * 0.15f);
		// Stage part is ceil((stage-79)*0.15), multiplied by floor(stage/1000) once that is at
		// least 1. Stage 600 gives ceil(78.15) = 79; stage 2100 gives 304*2 = 608.
		float x = Mathf.Floor((float)this.stageMainData.stage / 1000 );
		if( x > 0 ) 
		{	
			t *= x;
		}
		
		// A negative result (below stage 79) becomes 1; stage 79 itself gives 0.
		if(t < 0)
		{ t = 1; }

		// The RelicUp bonus is applied and rounded up: 79 with RelicUp 0.2 gives ceil(94.8) = 95.
		t *= ( this.artifactCalParaData.RelicUp + 1 );
		t = Mathf.Ceil(t);
		returnData["stage"] = (long)t;			//ステージ数で算出される、遺物数

		//レベル算出
		t = 0;
		int lvcnt = 0;
		bool fullflag = true;
		// Sums the levels of all owned heroes and notes whether any of them is in retreat.
		foreach( KeyValuePair<int,HeroData> i in this.heroMainData ) {
			lvcnt += i.Value.lv;
			if( i.Value.deathtime > 0)
			{
				fullflag = false;
			}
		}
		// With no heroes, the full-team bonus is not given.
		if( this.heroMainData.Count <= 0) { fullflag = false; }

		// One relic per full 1000 hero levels: a level total of 2500 gives 2 before RelicUp.
		t = Mathf.Floor((float)lvcnt / 1000);
		t *= ( this.artifactCalParaData.RelicUp + 1 );
		t = Mathf.Ceil(t);

		returnData["level"] = (long)t;			//仲間レベルで算出される、遺物数

		if( fullflag ) {
			// The full-team bonus repeats the stage and level parts, which doubles the reward when
			// every owned hero is active.
			returnData["fullteam"] = ((long)returnData["stage"]+(long)returnData["level"]) ;			//全員生存ボーナス
		}else{
			t = 0;
			returnData["fullteam"] = (long)t;			//全員生存ボーナス
		}			


		print("stage:"+returnData["stage"]+" level:"+returnData["level"]+" fullteam:"+returnData["fullteam"]);
		return returnData;
		
	}
	//レベル
	public long CalLevelRelicNum() {
		// Same level part as CalRelicNum, without the retreat check or the full-team bonus.
		float t = 0;			   //取得遺物算出時に使われる値
		
		//レベル算出
		int lvcnt = 0;
		foreach( KeyValuePair<int,HeroData> i in this.heroMainData ) {
			lvcnt += i.Value.lv;
		}
		print("hl" + lvcnt);
		
		t = Mathf.Floor((float)lvcnt / 1000);
		t *= ( this.artifactCalParaData.RelicUp + 1 );
		t = Mathf.Ceil(t);

		return (long)t;
	}
	//ステージ
	public long CalStageRelicNum() {
		// Same stage part as CalRelicNum, returned on its own.
		float t;			   //取得遺物算出時に使われる値
		
		t = Mathf.Ceil((float)(this.stageMainData.stage-79) * 0.15f);
		float x = Mathf.Floor((float)this.stageMainData.stage / 1000);
		if( x > 0 ) 
		{	
			t *= x;
		}
		
		if(t < 0)
		{ t = 1; }

		t *= ( this.artifactCalParaData.RelicUp + 1 );
		t = Mathf.Ceil(t);
		
		return (long)t;
	}
	
	//聖遺物の表示順ソート用
	public class ArtSort{
		//コンテナのインデックスとその数値
		public int index { get; set; }
		/// <summary>
		/// Holds the relic's first purchase price (defbuyPrice), used as the sort key.
		/// </summary>
		public long num { get; set; }
	}
	
	//購入価格の小さい順に並べる
	static int ArtSortProc( ArtSort x, ArtSort y ){

		// Orders by ascending num, with equal prices comparing as 0.
		if( x.num < y.num ){
			return -1;
		}else if( x.num == y.num ){
			return 0;
		}else{
			return 1;
		}
	}
	
	//聖遺物UIの表示
	public void ViewArtifactMenuUI ( string mode = "" ) {
		
		// An empty mode recalculates the relic data first; "reset" also switches the board to menu
		// 2.
		if ( mode != "UIView" && mode != "reset" ) { RefreshArtifactData("refresh"); }//反映
		
		//リセットの時だけ
		if ( mode == "reset" ) {	
			UnderMenuMain.self.nowIndex = 2;//表示されているUIメニュー番号
			UnderMenuMain.self.ResetUIBoard();
		}
		
		//毎回最初は0から
		UnderMenuMain.self.totalheight = 0;
		UnderMenuMain.self.OtherArtifactView( artifactCalParaData.AllDamageUp, artifact );
		
		//聖杯の輝きが足りるかで購入ボタンの状態が変わる
		if ( artifactBuyPrice <= artifact && artifactNowCnt < MainGameControl.ARTIFACTMAX ) {
			// Three button states: affordable, too expensive (price still shown), or all relic
			// slots filled (price -1).
			UnderMenuMain.self.PutArtifactBuyBtn( true, artifactBuyPrice );			   //購入可能
		}else if( artifactNowCnt < MainGameControl.ARTIFACTMAX ){ 					   //聖杯の輝きが足りないから、灰色
			UnderMenuMain.self.PutArtifactBuyBtn( false, artifactBuyPrice );			   //UIの価格部分に更新
		}else{
			UnderMenuMain.self.PutArtifactBuyBtn( false, -1 );			   //上限に達したので購入不可
		}
		
		//取得済みの聖遺物は購入価格順に並べる
		List<ArtSort> list = new List<ArtSort>();

		foreach(KeyValuePair<int,ArtifactMasterData> i in artifactMasterData)
		{	
			// Relics that have never been owned are placed first in master order; owned ones are
			// collected and added after sorting.
			if ( artifactMainData.ContainsKey ( i.Value.artID ) ) {
			
				list.Add(new ArtSort { index = i.Value.artID , num = artifactMainData[i.Value.artID].defbuyPrice});
			
			}else {											   //ない場合でもUI反映
				UnderMenuMain.self.PutArtifactParameter ( i.Value, null );
			}
		}	
		
		//購入価格順にソートして表示
		list.Sort( new Comparison<ArtSort>( ArtSortProc ) );
		// Owned relics, including sold ones at level 0, appear in order of their first purchase
		// price.
		foreach ( ArtSort i in list ) { 
			UnderMenuMain.self.PutArtifactParameter ( artifactMasterData[i.index], artifactMainData[i.index] );
		}
		
		UnderMenuMain.self.SetUIBoardsizeDelta();
	}
	
	//聖遺物のレベルアップ分
	public void LevelUpArtifact( int artID ) {		

		// Charges nextPrice in relics and adds it to buyPrice, so a later sale refunds everything
		// spent on this relic.
		if( artifactMainData.ContainsKey ( artID ) )
		{
			if ( artifactMainData[artID].nextPrice <= artifact )
			{
				artifact -= artifactMainData[artID].nextPrice;
				artifactMainData[artID].buyPrice += artifactMainData[artID].nextPrice;
				artifactMainData[artID].lv++;	

				// The relic refresh must come first, because RefreshGameData reads the new
				// UpgradeCost and AllDamageUp totals it produces.
				ViewArtifactMenuUI(string.Empty);			
				RefreshGameData("refresh");
			}
		}
	}
	/// <summary>
	/// Selling costs breakPrice gems, refunds buyPrice relics, and sets the level to 0 so the relic
	/// can be drawn again by GetArtifact.
	/// </summary>
	public void SellArtifact( int artID ) {	
		
		if( artifactMainData.ContainsKey ( artID ) )
		{
			if( artifactMainData[artID].breakPrice <= gem )
			{
				SEControl.self.FrontSEPlay(1);
				artifactMainData[artID].lv = 0;
				gem -= artifactMainData[artID].breakPrice;
				artifact += artifactMainData[artID].buyPrice;
				
				ViewArtifactMenuUI(string.Empty);			
				MainUI.self.PutUpErrorMessage("<color=#ffffff>「"+artifactMasterData[artID].name+"」をグリットに還元しました</color>");
				PopupUIMain.self.ClosePopUp(string.Empty);
			}else{
				MainUI.self.PutUpErrorMessage("Bポイントが足りません");
				
				// If gems are short, opens the first store pack in gemMaster row order that covers
				// the missing cost, or pack 1 if none does.
				DataTable DT = LoadSQLite( "playerDB", "gemMaster", "id > 0");
				int pid = 1;
				foreach(DataRow i in DT.Rows)
				{
					long gems = long.Parse((string)i["gem"]);
					if( artifactMainData[artID].breakPrice <= gems )
					{
						pid = (int) i["id"];
						break;
					}
				}				
				PopupUIMain.self.PutPopUpDiaBuy ( gemMasterData[pid] );
			}
		}
	}
	//聖遺物の購入部分
	public void GetArtifact( ) {
		// Draws a random relic among ids 1 to ARTIFACTMAX that are not owned or were sold (level 0
		// or less).
		if( artifactBuyPrice <= artifact && artifactNowCnt <= ARTIFACTMAX )	//残金が購入金額以上かつ、購入数が最大値以下
		{	
			List<int> artlist = new List<int>();
			for( int i = 1; i <= ARTIFACTMAX; i++ )							//未取得の聖遺物を集める
			{	
				if ( ! artifactMainData.ContainsKey ( i ) )
				{
					artlist.Add(i);	
				}else if( artifactMainData[i].lv <= 0 )
				{
					artlist.Add(i);	
				}
			}	
			
			if( artlist.Count > 0 )
			{					
				// Random.Range with int arguments excludes the upper bound, so every index in the
				// list can be picked.
				int randNum = UnityEngine.Random.Range(0,artlist.Count);		//ランダムに1つ選ぶ
				int artid = artlist[ randNum ];									
				
				CutInEffectControl.self.StartArtifactCutIn( 
					artifactMasterData[artid]
				);
			
				// A sold relic keeps its entry and restarts at level 1; a new one gets a fresh
				// entry.
				if( ! artifactMainData.ContainsKey ( artid ) )
				{
					artifactMainData[artid]	= new ArtifactData();			//空の聖遺物データを作成して、
					artifactMainData[artid].artID	= artid;					//IDを代入
					artifactMainData[artid].lv = 1;							//レベル1を代入
				}else{												
					artifactMainData[artid].lv = 1;
				}
				
				// buyPrice starts at the purchase price and grows with each level-up, while
				// defbuyPrice keeps the first price for sorting.
				artifactMainData[artid].buyPrice = artifactBuyPrice;
				artifactMainData[artid].defbuyPrice = artifactBuyPrice;
				
				//最後の1つを取得したとき
				if(artlist.Count == 1)
				{
					MainUI.self.PutUpErrorMessage("<color=#ffffff>全ての心得を獲得しました！</color>");
				}
				
				artifact -= artifactBuyPrice;
				
				//トロフィーの設定に聖杯購入を記録
				SetTrophyData( 5, 1 );
				
				// Relic data first, then game data, for the same bonus dependency as in
				// LevelUpArtifact.
				ViewArtifactMenuUI(string.Empty);
				RefreshGameData("refresh");					//表示・計算に使用される値を最新状態に
				
				//スクロール位置の調整
				float bottomy = UnderMenuMain.self.UIScrollObj[ UnderMenuMain.self.nowIndex ].GetComponent<RectTransform>().sizeDelta.y;
				float topy = UnderMenuMain.self.ScrollMainBoard[UnderMenuMain.self.nowIndex].GetComponent<RectTransform>().sizeDelta.y;
				
				Vector3 pos = UnderMenuMain.self.ScrollMainBoard[UnderMenuMain.self.nowIndex].transform.localPosition;
				pos.y = topy-bottomy;
				UnderMenuMain.self.ScrollMainBoard[UnderMenuMain.self.nowIndex].transform.localPosition = pos;
				
				//データを全部セーブしとく
				AllSave();
				RankingControl.self.OpenSavedGame( "gamedata" ,"save","back");
			}
		}
	}
	
	//聖遺物のポップアップ表示
	public void ViewPopUpArtifact( int artID ) {
		if( artifactMainData.ContainsKey ( artID ) )
		{
			PopupUIMain.self.PutPopUpArtifact ( artifactMasterData[artID], artifactMainData[artID] );			   //ポップアップウィンドウ表示
		}
	}
	
	//聖遺物数の表示更新
	public void ConvertAndSetUIArtifact( long data ) {
		// Updates the top counter, and the relic summary only while menu 2 is open.
		MainUI.self.SetRelic( BigCalNum.ConvertLongString( data ) );
		if( UnderMenuMain.self.nowIndex == 2 ) 
		{
			UnderMenuMain.self.OtherArtifactView( artifactCalParaData.AllDamageUp, artifact );
		}
	}
	
	//ジェム演算系
	public void ResetGemData( string ctype = "" ) {
		// "reset" reloads both gem master tables; every call recomputes the values that depend on
		// the stage and on skill state.
		if( ctype == "reset" )
		{
			DataTable DT = LoadSQLite( "playerDB","gemSkillMaster", "id > 0");
			foreach(DataRow i in DT.Rows)
			{	
				int type = (int) i["type"];
				
				gemskillMasterData[type] = new GemSkillMasterData();
			
				gemskillMasterData[type].name = (string) i["name"];	//名前
				gemskillMasterData[type].type = type;			//type
				gemskillMasterData[type].info = (string) i["info"];	//説明文
				gemskillMasterData[type].pop = (string) i["pop"];	//説明文
				gemskillMasterData[type].price = long.Parse((string) i["price"]);	//消費ジェム
				
			}	
			
			DT = LoadSQLite( "playerDB","gemMaster", "id > 0");
			foreach(DataRow i in DT.Rows)
			{	
				int id = (int) i["id"];
				
				gemMasterData[id] = new GemMasterData();
				
				gemMasterData[id].id = id;				//id
				gemMasterData[id].getgem = long.Parse((string) i["gem"]);							   //取得ジェム数
				gemMasterData[id].name = "Bポイント "+gemMasterData[id].getgem + string.Empty;	//名前
				gemMasterData[id].info = "Bポイントを"+gemMasterData[id].getgem+"獲得します。";	//説明文
				gemMasterData[id].pid = (string) i["pid"];	//商品id
				gemMasterData[id].price = "取得中";
				
			}	
		}
		
		//計算が変更される可能性がある値
		BigCalNum bulk = WaveControl.self.NowStageGoldCal(string.Empty);
		// Gem skill 1 is worth 1000 times the current stage's coin drop.
		bulk *= 1000;
		
		// This value is also paid out by LoadTitle and the pause and quit handlers when that skill
		// is interrupted.
		gemskillMasterData[1].cal = bulk;

		// Above stage 100, gem skill 4 costs one gem per stage; up to stage 100 it keeps its
		// master price.
		if(stageMainData.stage > 100)
		{
			gemskillMasterData[4].price = stageMainData.stage;
		}

		// Gem skill 5 costs the sum of fixed amounts for each player skill that has a cooldown
		// timer running and is not active: skills 1 and 5 cooling down gives 20 + 35 = 55, and no
		// cooldowns give 0.
		long num = 0;
		
		if( playerMainData.skill1time > 0 && playerSkillData[1].usetime <= 0 )
		{
			num += 20;
		}

		if( playerMainData.skill2time > 0 && playerSkillData[2].usetime <= 0)
		{
			num += 20;
		}
		if( playerMainData.skill3time > 0 && playerSkillData[3].usetime <= 0)
		{
			num += 29;
		}
		if( playerMainData.skill4time > 0 && playerSkillData[4].usetime <= 0)
		{	
			num += 29;
		}
		if( playerMainData.skill5time > 0 && playerSkillData[5].usetime <= 0)
		{	
			num += 35;
		}
		if( playerMainData.skill6time > 0 && playerSkillData[6].usetime <= 0)
		{	
			num += 36;
		}
		gemskillMasterData[5].price = num;
	}
	
	/// <summary>
	/// Redraws every store-pack button from gemMasterData.
	/// </summary>
	public void ResetViewGemPriceUI( ) {
		foreach(KeyValuePair<int,GemMasterData> i in gemMasterData)
		{
			UnderMenuMain.self.RewriteGemBtn(i.Value);
		}
	}
	
	/// <summary>
	/// Recomputes gem prices only when the mode is "UIView"; "reset" switches the board to menu 3.
	/// </summary>
	public void ViewGemMenuUI (string mode = "") {
		if( mode == "UIView" && mode != "reset" ) { 
			ResetGemData(); //反映
		}

		if ( mode == "reset" ) {	
			UnderMenuMain.self.nowIndex = 3;    //表示されているUIメニュー番号
			UnderMenuMain.self.ResetUIBoard();
		}	
		
		UnderMenuMain.self.totalheight = 0;					//毎回最初は0から
		UnderMenuMain.self.OtherGemView( gem );				//ここからゲームデータ
		
		//-------------------------------------------------//
		//ユーザーUIの座標設定
		//-------------------------------------------------//
		//スキルボタン描画
		foreach(KeyValuePair<int,GemSkillMasterData> i in gemskillMasterData)
		{
			UnderMenuMain.self.PutGemSkillBtn( i.Value );
		}
		
		foreach(KeyValuePair<int,GemMasterData> i in gemMasterData)
		{
			UnderMenuMain.self.PutGemBtn( i.Value );
		}
		
		UnderMenuMain.self.SetUIBoardsizeDelta();
	}
	
	//ジェムの入手部分
	public void GetGem( long num ) {
		// Saves right away after gems are granted.
		gem += num;
		AllSave();
	}
	/// <summary>
	/// Updates the top counter, and the gem menu total only while menu 3 is open.
	/// </summary>
	public void ConvertAndSetUIGem( long data ) {
		MainUI.self.SetGem( BigCalNum.ConvertLongString( data ) );
		//ジェム表示中だったら、所持ジェムを渡してあげる
		if( UnderMenuMain.self.nowIndex == 3 ) {
			UnderMenuMain.self.OtherGemView( gem );
		}
	}
	
	//実マネー購入した時にここを通って。
	public void RealMoneyBuyGemFunc( int id ) {
		// Starts a store purchase for the pack's product id; the gems are granted in
		// RealMoneyBuyCompGemFunc, not here.
		Prime31.GoogleIAB.purchaseProduct( gemMasterData[id].pid );
	}
	
	//課金完了して、実際にジェムの量が増える部分
	public void RealMoneyBuyCompGemFunc( int id ) {
		// The full pack amount is credited and saved before any animation.
		long addreal = gemMasterData[id].getgem;
		GetGem(addreal);
		
		//ポップアップ表示中ならジェム表示を更新
		if( PopupUIMain.self.ArtifactBase.activeSelf ) {
			PopupUIMain.self.ArtifactBase.GetComponent<PopArtifactBase>().nowGemText.text = BigCalNum.ConvertLongString( gem );
		}
		if( PopupUIMain.self.HReviveBase.activeSelf ) {
			PopupUIMain.self.HReviveBase.GetComponent<PopHeroRevive>().nowGemText.text = BigCalNum.ConvertLongString( gem );
		}
		
		MainUI.self.PutUpErrorMessage("<color=#ffffff>Bポイントを"+addreal+"購入しました</color>");

		//10分割して
		addreal /= 10;

		//ジェムの生成
		for( int i = 0;i < 10;i++ )
		{	
			// Spawns 10 pickups of one tenth each: a 25-gem pack gives 10 pickups of 2, since the
			// division is integer.
			FieldMainControl.self.CreateGem( addreal, new Vector3() );
		}
	}
	
	//ジェムスキルポップアップ
	public void ViewPopUpGemSkillInfo ( int id ) {
		// Unknown gem skill ids open nothing.
		if( gemskillMasterData.ContainsKey( id ) )
		{
			PopupUIMain.self.PutPopUpDiaSkill( gemskillMasterData[id] );
		}
	}
	
	//スキルボタンが呼ばれた時のチェック部分
	public void UseGemSkillCheck( int id ) {
		if( gemskillMasterData.ContainsKey( id ) )
		{
			if( gemskillMasterData[id].price <= gem )
			{
				// The price is charged before the effect runs, for every gem skill type.
				gem -= gemskillMasterData[id].price;
				
				if( UnderMenuMain.self.nowIndex == 3 )
				{
					UnderMenuMain.self.OtherGemView( gem );
				}
				
				// Type 1 sets quitCheck, so leaving the game before the effect finishes still pays
				// its coin value on title, pause or quit.
				if( gemskillMasterData[id].type == 1 ) {
					//途中終了用安全装置
					gemskillMasterData[id].quitCheck = true;

					ViewGemMenuUI("UIView");
					FieldMainControl.self.KusudamaStart();
				}else if( gemskillMasterData[id].type == 2 ) {
					//途中終了用安全装置
					gemskillMasterData[id].quitCheck = true;

					ViewGemMenuUI("UIView");
					// Type 2 turns off normal attacks while its own effect runs.
					ALLATTACKFLAG = false;
					FieldMainControl.self.MainErikaScript.GemSkillStart();
				}else if( gemskillMasterData[id].type == 3 ) {	

					// Type 3 adds 120 seconds to any time that is left; Update spends it on
					// automatic taps.
					double t = 120;
					if( playerMainData.gemskill3time > 0 ) { //攻撃中だった時
						MainUI.self.PutUpErrorMessage("<color=#ffffff>120秒間 自動攻撃追加!</color>");
					}else {
						MainUI.self.PutUpErrorMessage("<color=#ffffff>120秒間 自動攻撃!</color>");
					}
					playerMainData.gemskill3time += t;

				}else if( gemskillMasterData[id].type == 4 ) {	
					// Type 4 sets an expiry 24 hours (86400 seconds) from now, replacing any
					// earlier expiry; while it lasts, HeroMurder only plays the effect.
					double t = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);
					double t2 = 86400;						
					playerMainData.gemskill4time = t + t2;
					MainUI.self.PutUpErrorMessage("<color=#ffffff>24時間 仲間との絆発動!</color>");
				} else if( gemskillMasterData[id].type == 5 ) {	
					// Type 5 clears all six cooldown timers, then redraws so its own price is
					// recomputed.
					playerMainData.skill1time = 0;
					playerMainData.skill2time = 0;
					playerMainData.skill3time = 0;
					playerMainData.skill4time = 0;
					playerMainData.skill5time = 0;
					playerMainData.skill6time = 0;
					MainUI.self.PutUpErrorMessage("<color=#ffffff>スキルのクールダウンをリフレッシュしました</color>");
					ViewGemMenuUI("UIView");
				}
			}else{
				MainUI.self.PutUpErrorMessage("Bポイントが足りません");
			}
		}
	}
	
	//トロフィー演算系
	public string CalTypeCheck( int type ) {
		// Kinds 2 and 6 track BigCalNum values (cumulative coins and best hero DPS); every other
		// kind tracks a long.
		if( type == 2  || type == 6 ) { //カレントDPS or コレクション量
			return "BCN";			   //BIGCALNUM
		}else{
			return "LONG";
		}
	}
	
	/// <summary>
	/// "reset" loads trophyMaster grouped by kind, then by stage; every call recomputes
	/// TrophyGetCheck.
	/// </summary>
	public void ResetTrophyData( string ctype = "" ) {
		if( ctype == "reset" )
		{
			DataTable DT = LoadSQLite( "playerDB","trophyMaster", "id > 0");
			foreach(DataRow i in DT.Rows)
			{	
				int type = (int) i["type"];
				int stage = (int) i["stage"];
				
				// Kinds appear in any row order; a kind's inner dictionary is created on its first
				// row.
				if ( ! trophyMasterData.ContainsKey ( type ) ) {
					trophyMasterData[type] = new Dictionary<int, TrophyMasterData>();	
				}
				
				trophyMasterData[type][stage] = new TrophyMasterData();
				
				trophyMasterData[type][stage].name 		= (string) i["name"];
				// The "[DATA]" placeholder in the name becomes the raw goal text.
				trophyMasterData[type][stage].name = trophyMasterData[type][stage].name.Replace("[DATA]",(string) i["goal"]);
				trophyMasterData[type][stage].type		= (int) i["type"];
				trophyMasterData[type][stage].stage		= (int) i["stage"];
				// A goal is stored in only one of its two fields, chosen by the kind.
				if( CalTypeCheck( type ) == "BCN"){
					trophyMasterData[type][stage].goal	= BigCalNum.ConvertBCN( (string) i["goal"] );
				}else{
					trophyMasterData[type][stage].longgoal	= BigCalNum.ConvertLong( (string) i["goal"] );
				}
				trophyMasterData[type][stage].reward	= (int) i["reward"];
			
			}	
		}
		
		//======================================//
		//各トロフィー項目情報更新
		//--------------------------------------//
		TrophyGetCheck = false;
		// Kind index+1 is checked against save slot index, and every kind needs a stage-1 row.
		for(int index = 0; index <  MainGameControl.TROPHYMAX; index++)
		{	
			// The saved stage is the last stage already claimed, so the next stage is the goal to
			// test.
			int trophyStage = SavableSingleton<SaveData>.Instance.TData[ index ].stage;
			int nextStage = trophyStage + 1;
			int type = index+1;
			int calType = trophyMasterData[type][1].type;

			long datalong = 0;
			BigCalNum databcn = new BigCalNum (0, 0);
			// The value being tracked is read from the saved field that matches the kind.
			if( CalTypeCheck( calType ) == "BCN"){
				databcn = new BigCalNum( 
                SavableSingleton<SaveData>.Instance.TData[ index ].BCNnum,
                SavableSingleton<SaveData>.Instance.TData[ index ].BCNcnt );
			}else{
				datalong = SavableSingleton<SaveData>.Instance.TData[ index ].longnum;	
			}
		
			//取得可能データがある場合
			if ( trophyMasterData[type].ContainsKey ( nextStage ) )
			{								
				// A kind with no next stage row has nothing left to claim.
				if( CalTypeCheck( calType ) == "BCN"){
					if( trophyMasterData[type][nextStage].goal <=  databcn ) {
						TrophyGetCheck = true;
					}
				}else{
					if( trophyMasterData[type][nextStage].longgoal <= datalong ) {
						TrophyGetCheck = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Records progress for a long-valued kind: kind 3 overwrites, every other kind adds.
	/// </summary>
	public void SetTrophyData( int type, long data ) {
		int index = type-1;
		
		if(type == 3) { //探索の記録は上書きで
			SavableSingleton<SaveData>.Instance.TData[ index ].longnum = data;
		}else{
			SavableSingleton<SaveData>.Instance.TData[ index ].longnum += data;
		}
		
		//上限を超えたら上限値
		if( trophyMasterData[type][5].longgoal < SavableSingleton<SaveData>.Instance.TData[ index ].longnum ) {
			// Progress stops at the stage-5 goal, so every kind needs a stage-5 row.
			SavableSingleton<SaveData>.Instance.TData[ index ].longnum = trophyMasterData[type][5].longgoal;
		}
		
		// May raise TrophyGetCheck; it never lowers it.
		OnceTrophyCheck ( type ); //達成チェック
	}
	/// <summary>
	/// Records progress for a BigCalNum kind: kind 2 adds, others keep the largest value seen.
	/// </summary>
	public void SetTrophyData( int type, BigCalNum data ) {
		int index = type-1;
		BigCalNum buf = new BigCalNum(0,0);
		if(type == 2) {  //累計は加算
			buf = new BigCalNum( SavableSingleton<SaveData>.Instance.TData[ index ].BCNnum,
                                SavableSingleton<SaveData>.Instance.TData[ index ].BCNcnt);
			
			buf += data;
			SavableSingleton<SaveData>.Instance.TData[ index ].BCNnum = buf.num;
			SavableSingleton<SaveData>.Instance.TData[ index ].BCNcnt = buf.cnt;
		}else{									   //カレントは最大値で上書き
			buf = new BigCalNum(SavableSingleton<SaveData>.Instance.TData[ index ].BCNnum,
                                SavableSingleton<SaveData>.Instance.TData[ index ].BCNcnt );
			// Only a higher value replaces the stored best.
			if( buf < data )
			{
				SavableSingleton<SaveData>.Instance.TData[ index ].BCNnum = data.num;
				SavableSingleton<SaveData>.Instance.TData[ index ].BCNcnt = data.cnt;
				buf = data;
			}
		}
		
		//上限を超えたら上限値
		if( trophyMasterData[type][5].goal < buf ) {			
			// Progress is capped at the stage-5 goal here as well.
			SavableSingleton<SaveData>.Instance.TData[ index ].BCNnum = trophyMasterData[type][5].goal.num;
			SavableSingleton<SaveData>.Instance.TData[ index ].BCNcnt = trophyMasterData[type][5].goal.cnt;
		}
		
		OnceTrophyCheck ( type );
	}

	//表示用
	public bool OnceTrophyCheck( int type ) {
		// Returns whether this kind's next stage goal is met, and raises TrophyGetCheck if so.
		int index = type-1;
		
		int trophyStage = SavableSingleton<SaveData>.Instance.TData[ index ].stage;
		int nextStage = trophyStage + 1;
		
		long datalong = 0;
		BigCalNum databcn = new BigCalNum(0,0);
		bool check = false;
		if( CalTypeCheck ( type ) == "BCN"){
			databcn = new BigCalNum(
                SavableSingleton<SaveData>.Instance.TData[ index ].BCNnum,
                SavableSingleton<SaveData>.Instance.TData[ index ].BCNcnt );
		}else{
			datalong = SavableSingleton<SaveData>.Instance.TData[ index ].longnum;	
		}

		//最終更新した値と、達成値を比較して、可能なら獲得可能状態にする
		if ( trophyMasterData[type].ContainsKey ( nextStage ) ) {		

			// Chooses the long or BigCalNum comparison by the kind, matching how the goal was
			// stored.
			if( CalTypeCheck ( type ) == "BCN"){
				//目標を達成していたら
				if( trophyMasterData[type][nextStage].goal <=  databcn ) {
					// Only sets the global flag; ResetTrophyData is what clears it.
					TrophyGetCheck = true;
					check = true;
				}
			}else{
				//目標を達成していたら
				if( trophyMasterData[type][nextStage].longgoal <= datalong ) {
					TrophyGetCheck = true;
					check = true;
				}
			}
		}
		
		return check;
	}
	
	//ミッション報酬回収（UIメニューのGetボタン）#トロフィー
	public void GetTrophyProc( int type ) {
		// Claims exactly one stage: the gem reward of the next stage is added and the saved stage
		// moves up by one.
		if( OnceTrophyCheck ( type ) )
		{	
			int index = type-1;
			int trophyStage = SavableSingleton<SaveData>.Instance.TData[ index ].stage;
			int nextStage = trophyStage + 1;
			
			//報酬入手
			gem += trophyMasterData[type][nextStage].reward;
			
			//獲得ステージを更新 ->トロフィーＵＩ更新
			SavableSingleton<SaveData>.Instance.TData[ index ].stage = nextStage;
			
			// Recomputes the global flag and redraws, since a later stage may already be met too.
			ResetTrophyData(string.Empty);
			TopUIMain.self.PutTrophyUI(string.Empty);
		}
	}
	
	//統計を変化させる処理
	public void SetStatisticsData(string type, int i ) {
		// Only the listed type strings change anything; any other string is ignored.
		if(type == "chest"){ 
			SavableSingleton<SaveData>.Instance.TotalData.totalChest += (ulong)i;
			if(SavableSingleton<SaveData>.Instance.TotalData.totalChest > ulong.MaxValue)
			{
				SavableSingleton<SaveData>.Instance.TotalData.totalChest = ulong.MaxValue;
			}
		}else if(type == "tap"){ 
			SavableSingleton<SaveData>.Instance.TotalData.totalTap += (ulong)i;
			if(SavableSingleton<SaveData>.Instance.TotalData.totalTap > ulong.MaxValue)
			{
				SavableSingleton<SaveData>.Instance.TotalData.totalTap = ulong.MaxValue;
			}
		}else if(type == "critical"){ 
			SavableSingleton<SaveData>.Instance.TotalData.totalCritical += (ulong)i;
			if(SavableSingleton<SaveData>.Instance.TotalData.totalCritical > ulong.MaxValue)
			{
				SavableSingleton<SaveData>.Instance.TotalData.totalCritical = ulong.MaxValue;
			}
		}else if(type == "prestage"){ 
			SavableSingleton<SaveData>.Instance.TotalData.totalPrestage += (ulong)i;
			if(SavableSingleton<SaveData>.Instance.TotalData.totalPrestage > ulong.MaxValue)
			{
				SavableSingleton<SaveData>.Instance.TotalData.totalPrestage = ulong.MaxValue;
			}
		}else if(type == "zako"){ 
			SavableSingleton<SaveData>.Instance.TotalData.totalZako += (ulong)i;
			if(SavableSingleton<SaveData>.Instance.TotalData.totalZako > ulong.MaxValue)
			{
				SavableSingleton<SaveData>.Instance.TotalData.totalZako = ulong.MaxValue;
			}
		}else if(type == "boss"){ 
			SavableSingleton<SaveData>.Instance.TotalData.totalBoss += (ulong)i;
			if(SavableSingleton<SaveData>.Instance.TotalData.totalBoss > ulong.MaxValue)
			{
				SavableSingleton<SaveData>.Instance.TotalData.totalBoss = ulong.MaxValue;
			}
		}else if(type == "spchest"){ 
			SavableSingleton<SaveData>.Instance.TotalData.totalSPChest += (ulong)i;
			if(SavableSingleton<SaveData>.Instance.TotalData.totalSPChest > ulong.MaxValue)
			{
				SavableSingleton<SaveData>.Instance.TotalData.totalSPChest = ulong.MaxValue;
			}
		}
	}
	
	/// <summary>
	/// Only "relic" is handled in this overload.
	/// </summary>
	public void SetStatisticsData(string type, long i ) {
		if(type == "relic"){ 
			SavableSingleton<SaveData>.Instance.TotalData.totalRelic += (ulong)i;
			if(SavableSingleton<SaveData>.Instance.TotalData.totalRelic > ulong.MaxValue)
			{
				SavableSingleton<SaveData>.Instance.TotalData.totalRelic = ulong.MaxValue;
			}
		}
	}
	
	/// <summary>
	/// Only "coin" is handled; the saved total is rebuilt, added to and split back into num and
	/// cnt.
	/// </summary>
	public void SetStatisticsData(string type, BigCalNum i ) {
		BigCalNum buf = new BigCalNum(0,0);
		if(type == "coin"){ 
			buf = new BigCalNum( 
                SavableSingleton<SaveData>.Instance.TotalData.totalGoldnum,
				SavableSingleton<SaveData>.Instance.TotalData.totalGoldcnt );
			buf += i;
			
			SavableSingleton<SaveData>.Instance.TotalData.totalGoldnum = buf.num;
			SavableSingleton<SaveData>.Instance.TotalData.totalGoldcnt = buf.cnt;
			
		}
	}

	//仲間をランダムに撤退させる
	public void HeroMurder() {
		// Candidates are owned heroes with a level above zero that are not already in retreat, in
		// heroMaster row order.
		DataTable DT = LoadSQLite( "playerDB", "heroMaster", "id > 0");
		List<int> aliveHeroList = new List<int>();
		foreach(DataRow i in DT.Rows)
		{
			int hid = (int) i["id"];
			if(heroMainData.ContainsKey(hid) && heroMainData[hid].lv > 0 && heroMainData[hid].deathtime <= 0) {
				aliveHeroList.Add(hid);	
			}
		}
		
		if( aliveHeroList.Count > 0 )
		{					
			// Random.Range with int arguments picks any index from 0 to Count-1.
			int randNum = UnityEngine.Random.Range(0,aliveHeroList.Count);
			int hid = aliveHeroList[ randNum ];									

			SEControl.self.FrontSEPlay(8);
			
			double unix = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);
			// While gem skill 4 is in effect, the hit only plays the effect and the hero stays
			// active.
			if ( playerMainData.gemskill4time >= unix ) {

				FieldMainControl.self.HeroineDeathEffect(hid);
				
			}else{
				double unixTime = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);
				// Retreat lasts 60 seconds per hero level, reduced by the HeroRespawnTime
				// fraction: level 30 with 0.25 gives 1800 - 450 = 1350 seconds.
				double defTime = heroMainData[hid].lv * 60;								//1Lv当たり1分の撤退時間
				
				defTime -= (defTime * artifactCalParaData.HeroRespawnTime);
				
				unixTime += defTime;
				// deathtime is an absolute Unix time, and any value above 0 marks the hero as in
				// retreat.
				heroMainData[hid].deathtime = unixTime;	
				// Revival cost for the example is ceil(1350/300) = 5 gems.
				heroMainData[hid].deathgem = DeathGemCal( defTime );
				FieldMainControl.self.HeroineDeathEffect(hid);
				
				//スキルの有効状態が変わるので更新しておく。
				HeroSkillProcessFlag = true;
				// With HeroSkillProcessFlag set just before, this refresh drops the retreating
				// hero's skill bonuses.
				RefreshGameData("refresh");
				UIReloadCheck();
		
				// The coroutine is started by name, so it must keep the name DelayPopUpHeroRevive.
				StartCoroutine("DelayPopUpHeroRevive",hid);	
			}
		}
	}
	
	//遅延でウィンドウを表示させる
	private IEnumerator DelayPopUpHeroRevive ( int heroId ) {
		// Waits 0.6 seconds so the popup appears after the retreat effect.
		yield return new WaitForSeconds(0.6f); //遅らせる時間
		// Marks the second tutorial as seen the first time a revive popup opens.
		if(SavableSingleton<SaveData>.Instance.SETData.tutorialB == 0) {
			SavableSingleton<SaveData>.Instance.SETData.tutorialB = 1;
		}

		PopupUIMain.self.PutPopUpHeroRevive ( heroMasterData[heroId], heroMainData[heroId], heroMainData[heroId].deathgem, 1 );
	}
	
	//課金ジェム計算
	public long DeathGemCal( double time ) {
		// One gem per started 5 minutes: 300 seconds cost 1, 301 seconds cost 2, and 0 costs 0.
		return (long)Math.Ceiling( time / 300 );//5分につき1個
	}
	
	
	//▼復活ポップアップの表示
	public void PopReviveHero( Hashtable hash ) {
		// The "gem" value must be a boxed long and the other two boxed ints, otherwise the
		// unboxing casts throw.
		int heroID = (int)hash ["heroID"];
		long gem = (long)hash ["gem"];
		int offflag = (int)hash ["off"];
		
		if(heroMainData[heroID].deathtime > 0)
		{
			PopupUIMain.self.PutPopUpHeroRevive ( heroMasterData[heroID], heroMainData[heroID], gem, offflag );
		}
	}
	
	//▼復活処理からUI更新
	public void ReviveHero( Hashtable hash ) {
		// The local gem is the quoted price; this.gem is the player's balance.
		int heroID = (int)hash ["heroID"];
		long gem = (long)hash ["gem"];
		
		// Only heroes currently in retreat can be revived.
		if(heroMainData[heroID].deathtime > 0)
		{
			if( gem <= this.gem )
			{
				SEControl.self.FrontSEPlay(1);
				this.gem -= gem;
				// Clearing deathtime brings the hero back, and the forced re-sum restores its
				// skill bonuses.
				heroMainData[heroID].deathtime = 0;
				heroMainData[heroID].deathgem = 0;
				
				//スキルの有効状態が変わるので更新しておく。
				HeroSkillProcessFlag = true;
				RefreshGameData("refresh");
				UIReloadCheck();
				PopupUIMain.self.ClosePopUp("revive");
			}else{
				MainUI.self.PutUpErrorMessage("Bポイントが足りません");
				
				//課金画面へ飛ばす。
				DataTable DT = LoadSQLite( "playerDB","gemMaster", "id > 0");
				// If gems are short, opens the first store pack that covers the price, or pack 1
				// if none does.
				int pid = 1;
				foreach(DataRow i in DT.Rows)
				{
					long gems = long.Parse((string)i["gem"]);
					if( gem <= gems )
					{
						pid = (int) i["id"];
						break;
					}
				}
				
				PopupUIMain.self.PutPopUpDiaBuy ( gemMasterData[pid] );
			}
		}
	}
	
	//SQLite
	public DataTable LoadSQLite( string dbname, string table, string where = "id > 0", string select = "*" ) {
		// Opens "<dbname>.db" on every call and returns the rows of "select <select> from <table>
		// where <where>"; callers pass the where text already assembled.
		SqliteDatabase sqldb = new SqliteDatabase(dbname+".db");
		
		// Column list, table and condition are inserted into the query text exactly as given.
		string query = "select "+select+" from " + table + " where " + where;
		return sqldb.ExecuteQuery(query);
	}
	
	public void InsertSQLite( string dbname, string table, Hashtable data ) {
		string k = string.Empty;
		string v = string.Empty;
		
		// Column names and values are built in the same loop, so they stay in matching order
		// whatever order the Hashtable yields.
		foreach ( string key in data.Keys ) {
			if( k != string.Empty ) { k+=","; }
			k += "'"+key+"'";
			if( v != string.Empty ) { v+=","; }
			// Each value is converted to text, wrapped in single quotes, and any single quote
			// inside it is doubled.
			v += "'"+Convert.ToString(data[key]).Replace("'","''")+"'";
		}
		
		SqliteDatabase sqldb = new SqliteDatabase(dbname+".db");
		string query = "insert into "+table+" ("+k+") values("+v+")";
		sqldb.ExecuteQuery(query);
	}
	
	public void UpdateSQLite( string dbname, string table, Hashtable data ) {
		int id = 0;
		string v = string.Empty;
		
		foreach ( string key in data.Keys ) {
			// The "id" key is left out of the SET list and used in the WHERE clause, and it must
			// be a boxed int; without it the row with id 0 is updated.
			if( key == "id" ) {
				id = (int)data[key];				
			}else{
				if( v != string.Empty ) { v+=","; }
				v += key+" = '"+Convert.ToString(data[key]).Replace("'","''")+"'";
			}
		}
		
		SqliteDatabase sqldb = new SqliteDatabase(dbname+".db");
		// Every other key becomes "key = 'value'", quoted the same way as in InsertSQLite.
		string query = "update "+table+" set "+v+" where id = "+id;
		sqldb.ExecuteQuery(query);
	}
	
	//==============================//
	//メインゲームFixedUpdate
	//==============================//
	void FixedUpdate () {
		//仲間の総ダメージ
		BigCalNum heroDamage = new BigCalNum(0,0);
		// Heroes in retreat are left out of the damage total sent each physics step; the same
		// total is also recorded as the best hero DPS in trophy kind 6.
		foreach(KeyValuePair<int,HeroData> i in heroMainData)
		{
			if( i.Value.deathtime <= 0)
			{
				heroDamage += i.Value.finalDPS;
			}
		}
		MainDMG.SetHeroAllDPS( heroDamage );
	
		//トロフィーに仲間の総DPSを記録
		SetTrophyData( 6, heroDamage );
		
		//復帰したら
		if( RestartGameCheck && LoadFinCheckGame && LoadFinCheckStage ) {
			// Cleared before paying out, so one resume pays offline coins once.
			RestartGameCheck = false;
			RestartCoinCalFunc(heroDamage);
		}
	}
	
	//仲間の現在DPSを返す
	public BigCalNum GetHeroNowDPS( int heroID ) {
		// Unowned heroes report zero DPS.
		if ( ! heroMainData.ContainsKey ( heroID ) ) {
			return new BigCalNum(0,0);
		}else{		
			return heroMainData[heroID].finalDPS;
		}
	}
	
	/// <summary>
	/// Rebuilds stage state from the save data, loads the background for the previous stage number,
	/// then updates the wave display and enemies.
	/// </summary>
	public void RefreshStageData() {
		stageMainData = new StageData();
		stageMainData.stage =				SavableSingleton<SaveData>.Instance.STData.stage;
		stageMainData.nowwave =				SavableSingleton<SaveData>.Instance.STData.nowwave;			
		stageMainData.addDMG =				new BigCalNum ( SavableSingleton<SaveData>.Instance.STData.addDMGnum, SavableSingleton<SaveData>.Instance.STData.addDMGcnt );
		stageMainData.lasttime =			SavableSingleton<SaveData>.Instance.STData.lasttime;
		stageMainData.miniName = 			SavableSingleton<SaveData>.Instance.STData.miniName ;
		stageMainData.miniType = 			SavableSingleton<SaveData>.Instance.STData.miniType;
		stageMainData.bossName = 			SavableSingleton<SaveData>.Instance.STData.bossName;
		stageMainData.goldChest = 			SavableSingleton<SaveData>.Instance.STData.goldChest;
		
		// The background is taken from the stage before the current one, and never from a number
		// below 1: stage 1 and stage 2 both use 1.
		int buf = stageMainData.stage; buf--; if(buf <= 0) buf = 1;
		LoadStageBGData(buf.ToString());

		WaveControl.self.SetViewStageUI();
		WaveControl.self.EnemyPopUp();
		
		WaveControl.self.SetAddDMGNowHP( stageMainData.addDMG );
		
		// Marks the stage data as loaded for the offline-coin check in FixedUpdate.
		LoadFinCheckStage = true;
	}
	
	//ステージ背景とUIの再読み込み
	public void RefereshStage() {
		// Same background rule as RefreshStageData, without reloading from the save data.
		int buf = stageMainData.stage; buf--; if(buf <= 0) buf = 1;
		LoadStageBGData (buf.ToString() );
		
		//背景読み込み完了して、UI更新
		WaveControl.self.SetViewStageUI();
		WaveControl.self.EnemyPopUp();
	}
	
	//ステージ名の読み込み
	public void LoadStageNameBGData ( string stageno ) {
		// Fills the stage name, neighbor names and enemy set for the given stage; if the stage has
		// no bg row, it calls itself with the previous number.
		DataTable DT = LoadSQLite( "stageDB", "bg", "stage == " + stageno );

		//データベース側の情報を各ステージの表示背景数値参照
		if(DT.Rows.Count > 0)
		{	
			stageMainData.name = (string) DT[0]["name"];
			stageMainData.country = (int) DT[0]["country"];
			
			// The previous area name is read from five stages back, never from a number below 1,
			// and stage 1 has none.
			int bufstage = (int) DT[0]["stage"]; 
			if( int.Parse(stageno) <= 1 ){
				stageMainData.prevname = string.Empty;
			}else{
				bufstage-=5;
				if( bufstage < 1 ) { bufstage = 1; }
				DataTable DT2 = LoadSQLite( "stageDB", "bg", "stage == " + bufstage.ToString(), "name" );
				if(DT2.Rows.Count > 0)
				{
					stageMainData.prevname = (string) DT2[0]["name"];
				}else{
					stageMainData.prevname = string.Empty;
				}
			}
			
			// The next area name is read from five stages ahead; stages up to 1 count as 0, so
			// stage 1 looks up stage 5.
			bufstage = (int) DT[0]["stage"]; 
			if( bufstage <= 1 ){ bufstage = 0; }
			bufstage+=5;
			// No next name at or beyond MAXSTAGE.
			if( bufstage < MAXSTAGE ){
				DataTable DT2 = LoadSQLite( "stageDB", "bg", "stage == " + bufstage.ToString(), "name" );
				if(DT2.Rows.Count > 0)
				{
					stageMainData.nextname = (string) DT2[0]["name"];
				}else{
					stageMainData.nextname = string.Empty;
				}
			}else{
				stageMainData.nextname = string.Empty;
			}

			DataTable DT3 = LoadSQLite( "stageDB", "enemy", "stage == " + stageno );
			if(DT3.Rows.Count > 0)
			{	
				// If several enemy rows match, the last one wins.
				foreach(DataRow j in DT3.Rows)
				{		
					stageMainData.zakoName	= (string) j["zakoName"];
					stageMainData.zakoBase	= (string) j["zakoBase"];
					stageMainData.zakoFace	= (string) j["zakoFace"];
					stageMainData.zakoAnim	= (string) j["zakoAnim"];
					stageMainData.zakoWeapon	= (string) j["zakoWeapon"];
					
					stageMainData.minidefName	= (string) j["miniName"];
					stageMainData.miniSprite	= (string) j["miniSprite"];
					
					stageMainData.bossdefName	= (string) j["bossName"];
					stageMainData.bossType	= (string) j["bossType"];
					stageMainData.bossSprite	= (string) j["bossSprite"];
				}
			}else{
				//敵がなかったら初期値で。
				stageMainData.zakoName	= "連合軍";
				stageMainData.zakoBase	= "A";
				stageMainData.zakoFace	= "A";
				stageMainData.zakoAnim	= "1";
				stageMainData.zakoWeapon	= string.Empty;
				
				stageMainData.minidefName	= "強敵";
				stageMainData.miniSprite	= "A";
				
				stageMainData.bossdefName	= "最強の";
				stageMainData.bossType	= "1";
				stageMainData.bossSprite	= "A";
			}
		}else{
			//データがなければ前のステージ
			LoadStageNameBGData ( (int.Parse(stageno)-1).ToString() );
		}
	}
	
	//ステージ背景の読み込み
	public void LoadStageBGData ( string stageno ) {
		// Same name, neighbor and enemy handling as LoadStageNameBGData, and it also applies
		// background sprites and colors to the scene.
		DataTable DT = LoadSQLite( "stageDB", "bg", "stage == " + stageno );
		
		//データベース側の情報を各ステージの表示背景数値参照
		if(DT.Rows.Count > 0)
		{	
			int bufstage = (int) DT[0]["stage"]; 
			if( int.Parse(stageno) <= 1 ){
				stageMainData.prevname = string.Empty;
			}else{
				bufstage-=5;
				if( bufstage < 1 ) { bufstage = 1; }
				DataTable DT2 = LoadSQLite( "stageDB", "bg", "stage == " + bufstage.ToString(), "name" );
				if(DT2.Rows.Count > 0)
				{
					stageMainData.prevname = (string) DT2[0]["name"];
				}else{
					stageMainData.prevname = string.Empty;
				}
			}
			
			bufstage = (int) DT[0]["stage"]; 
			if( bufstage <= 1 ){ bufstage = 0; }
			bufstage+=5;
			if( bufstage < MAXSTAGE ){
				DataTable DT2 = LoadSQLite( "stageDB", "bg", "stage == " + bufstage.ToString(), "name" );
				if(DT2.Rows.Count > 0)
				{
					stageMainData.nextname = (string) DT2[0]["name"];
				}else{
					stageMainData.nextname = string.Empty;
				}
			}else{
				stageMainData.nextname = string.Empty;
			}

			// For each bg row, layers 1, 2, 4 and 5 are set from columns bg<n>_*, while layer 3
			// comes from the obj table further down.
			foreach(DataRow i in DT.Rows)
			{		
				//背景パーツごとの設定
				for(int tloop = 1;tloop <= 5;tloop++)
				{
					if(tloop == 3) { continue; }
					
					stageMainData.name = (string) i["name"];
					stageMainData.country = (int) i["country"];
					
					string spriteFile = (string)i["sprite"];
					string spriteName = (string)i["bg"+tloop+"_sheet"];
					// The sprite name is the sheet name, plus "_" and the sprite suffix when there
					// is one.
					if( (string)i["bg"+tloop+"_sprite"] != string.Empty ) { spriteName += "_"+(string)i["bg"+tloop+"_sprite"]; }
					
					//色コードから取得して計算
					string color = (string) i["bg"+tloop+"_color"];
					// Colors are "r,g,b" or "r.g.b": if splitting on commas leaves a piece
					// containing a dot, the string is split on dots instead.
					string[] col = color.Split(',');
					if(col[0].Contains("."))
					{
						col = color.Split('.');
					}
					float[] col_f = new float[3];
					// Each 0-255 channel becomes a fraction cut down to two decimals: 128 gives
					// 0.50196, then 50, then 0.5.
					col_f[0] = float.Parse(col[0])/255;
					col_f[0]*=100;
					col_f[0] = Mathf.Floor(col_f[0]);
					col_f[0]*=0.01f;
					
					col_f[1] = float.Parse(col[1])/255;
					col_f[1]*=100;
					col_f[1] = Mathf.Floor(col_f[1]);
					col_f[1]*=0.01f;
					
					col_f[2] = float.Parse(col[2])/255;
					col_f[2]*=100;
					col_f[2] = Mathf.Floor(col_f[2]);
					col_f[2]*=0.01f;
					
					if(tloop != 4)
					{				
						Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/BG/" + spriteFile);
						
						Sprite s = Array.Find(sprites, (sprite) => sprite.name.Equals(
							spriteName + string.Empty
						));
					
						// The target renderer is found by reflection through a field named "bg<n>"
						// on the background group script.
						SpriteRenderer bg = (SpriteRenderer)FieldMainControl.self.bgGroupScript.GetType().GetField("bg"+tloop).GetValue(FieldMainControl.self.bgGroupScript);
						bg.sprite = s;
						bg.color = new Color(col_f[0],col_f[1],col_f[2]);
					}else{
						Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/BG/" + spriteFile);
						
						Sprite s = Array.Find(sprites, (sprite) => sprite.name.Equals(
							spriteName+string.Empty
						));
						// Layer 4 has renderer arrays: "bg4" uses two renderers, and the "a", "b"
						// and "c" variants use sprites named with that letter added.
						SpriteRenderer[] bg = (SpriteRenderer[])FieldMainControl.self.bgGroupScript.GetType().GetField("bg"+tloop+string.Empty).GetValue(FieldMainControl.self.bgGroupScript);
						bg[0].sprite = s;
						bg[0].color = new Color(col_f[0],col_f[1],col_f[2]);
						bg[1].sprite = s;
						bg[1].color = new Color(col_f[0],col_f[1],col_f[2]);
						
						s = Array.Find(sprites, (sprite) => sprite.name.Equals(spriteName + "a"));
						bg = (SpriteRenderer[])FieldMainControl.self.bgGroupScript.GetType().GetField("bg"+tloop+"a").GetValue(FieldMainControl.self.bgGroupScript);
						bg[0].sprite = s;
						bg[0].color = new Color(col_f[0],col_f[1],col_f[2]);
						
						s = Array.Find(sprites, (sprite) => sprite.name.Equals(spriteName + "b"));
						bg = (SpriteRenderer[])FieldMainControl.self.bgGroupScript.GetType().GetField("bg"+tloop+"b").GetValue(FieldMainControl.self.bgGroupScript);
						bg[0].sprite = s;
						bg[0].color = new Color(col_f[0],col_f[1],col_f[2]);

						s = Array.Find(sprites, (sprite) => sprite.name.Equals(spriteName + "c"));
						bg = (SpriteRenderer[])FieldMainControl.self.bgGroupScript.GetType().GetField("bg"+tloop+"c").GetValue(FieldMainControl.self.bgGroupScript);
						bg[0].sprite = s;
						bg[0].color = new Color(col_f[0],col_f[1],col_f[2]);
						bg[1].sprite = s;
						bg[1].color = new Color(col_f[0],col_f[1],col_f[2]);
					}
				}
			}
			
			//デフォルトは非アクティブにする
			for(int bcnt = FieldMainControl.self.bgGroupScript.bg3trans.transform.childCount,i = 0; i < bcnt;i++)
			{	
				// Layer-3 objects are all hidden first, so objects from the previous stage do not
				// stay visible.
				FieldMainControl.self.bgGroupScript.bg3trans.transform.GetChild(i).gameObject.SetActive(false);
			}
			
			//オブジェ背景
			DataTable OT = LoadSQLite( "stageDB", "obj", "stage == " + stageno );
			// Each obj row places one free layer-3 object; SearchUseBg3 is expected to return one,
			// and a row is skipped when it returns null.
			if(OT.Rows.Count > 0)
			{
				foreach(DataRow k in OT.Rows)
				{
					string spriteFile = (string)k["sprite"];
					string spriteName = (string)k["bg3_sheet"];
					if( (string)k["bg3_sprite"] != string.Empty ) { spriteName += "_"+(string)k["bg3_sprite"]; }
					
					//色コードから取得して計算
					string color = (string) k["bg3_color"];
					string[] col = color.Split(',');
					if(col[0].Contains("."))
					{
						col = color.Split('.');
					}
					float[] col_f = new float[3];
					col_f[0] = float.Parse(col[0])/255;
					col_f[0]*=100;
					col_f[0] = Mathf.Floor(col_f[0]);
					col_f[0]*=0.01f;
					
					col_f[1] = float.Parse(col[1])/255;
					col_f[1]*=100;
					col_f[1] = Mathf.Floor(col_f[1]);
					col_f[1]*=0.01f;

					col_f[2] = float.Parse(col[2])/255;
					col_f[2]*=100;
					col_f[2] = Mathf.Floor(col_f[2]);
					col_f[2]*=0.01f;

					// Scale is stored as "x/y".
					string scale = (string)k["bg3_scale"];
					string[] scaleNum = scale.Split('/');
					float[] scaleNum_f = new float[2];
					scaleNum_f[0] = float.Parse(scaleNum[0]);
					scaleNum_f[1] = float.Parse(scaleNum[1]);
					
					float xpos = Convert.ToSingle( k["bg3_xpos"] );
					float ypos = Convert.ToSingle( k["bg3_ypos"] );
					float zpos = Convert.ToSingle( k["bg3_zpos"] );
					
					GameObject obj = FieldMainControl.self.bgGroupScript.SearchUseBg3();
					
					//空いている背景オブジェクトがあれば
					if(obj != null)
					{	
						Sprite[] sprites3 = Resources.LoadAll<Sprite>("Sprites/BG/" + spriteFile);
						Sprite s3 = Array.Find(sprites3, (sprite) => sprite.name.Equals(spriteName));
						obj.GetComponent<SpriteRenderer>().sprite = s3;
						obj.GetComponent<SpriteRenderer>().color = new Color(col_f[0],col_f[1],col_f[2]);
						
						Vector3 vec3 = obj.transform.localPosition;
						vec3.x = xpos;
						vec3.y = ypos;
						vec3.z = zpos;
						obj.transform.localPosition = vec3;
						obj.transform.localScale = new Vector3(scaleNum_f[0],scaleNum_f[1]);
					}
				}
			}
			
			// Enemy set for the stage, with the same last-row-wins rule and fixed defaults when
			// there are no rows.
			DataTable DT3 = LoadSQLite( "stageDB", "enemy", "stage == " + stageno );
			if(DT3.Rows.Count > 0)
			{	
				foreach(DataRow j in DT3.Rows)
				{		
					stageMainData.zakoName	= (string) j["zakoName"];
					stageMainData.zakoBase	= (string) j["zakoBase"];
					stageMainData.zakoFace	= (string) j["zakoFace"];
					stageMainData.zakoAnim	= (string) j["zakoAnim"];
					stageMainData.zakoWeapon	= (string) j["zakoWeapon"];
					
					stageMainData.minidefName	= (string) j["miniName"];
					stageMainData.miniSprite	= (string) j["miniSprite"];
					
					stageMainData.bossdefName	= (string) j["bossName"];
					stageMainData.bossType	= (string) j["bossType"];
					stageMainData.bossSprite	= (string) j["bossSprite"];
				}
			}else{
				//敵がなかったら初期値で。
				stageMainData.zakoName	= "連合軍";
				stageMainData.zakoBase	= "A";
				stageMainData.zakoFace	= "A";
				stageMainData.zakoAnim	= "1";
				stageMainData.zakoWeapon	= string.Empty;
				
				stageMainData.minidefName	= "強敵";
				stageMainData.miniSprite	= "A";
				
				stageMainData.bossdefName	= "最強の";
				stageMainData.bossType	= "1";
				stageMainData.bossSprite	= "A";
			}
		}else{
			//データがなければ前のステージ
			LoadStageBGData ( (int.Parse(stageno)-1).ToString() );
		}
	}
	
	//表示更新
	public void UIReloadCheck() {
		// Reloads right away if the throttle window has expired; otherwise it marks one pending
		// reload for Update to run later.
		if( UIReloadStockTimer <= 0 )
		{
			UIReloadStockTimer = UIReloadStockTimerMax;
			UnderMenuMain.self.UIReload();
		}else{
			UIReloadStock = true;
		}
	}

	//コインの入手
	public void GetCoin( BigCalNum num ) {
		// Adds coins and records them in the cumulative-coin trophy (kind 2) and the statistics
		// before refreshing the display.
		coin += num;
		
		SetTrophyData( 2, num );
		
		SetStatisticsData( "coin", num );
		
		ConvertAndSetUICoin(coin);
		UIReloadCheck();
	}
	
	//コイン表示の更新
	public void ConvertAndSetUICoin( BigCalNum data ) {		
		// Updates the top counter, plus the summary of the player (0) or hero (1) menu when one of
		// them is open.
		MainUI.self.SetCoin( BigCalNum.ConvertString( data ) );

		//表示中のメニューに所持コインを渡してあげる
		if( UnderMenuMain.self.nowIndex == 0 ) {	//プレイヤー
			UnderMenuMain.self.OtherPlayerView( coin, playerMainData.nowDPS );
		}else if( UnderMenuMain.self.nowIndex == 1 ) {	//仲間
			UnderMenuMain.self.OtherHeroView( coin );	//払える側の金額データ渡し
		}
	}

	//現在の所持コイン
	public BigCalNum GetNowCoin( ) {
		// Returns the live object, not a copy.
		return coin;
	}

	//BigIntegerにfloat倍率を掛ける
	public BigInteger BigIntFloatCal( BigInteger temp, float cal ) {
		// Multiplies a BigInteger by a float by reading the float's decimal text as an integer
		// part and a fractional part.
		string[] calsplit = cal.ToString().Split('.');
		BigInteger answer = 0;
		// With no fractional part, this is an exact integer multiply.
		if( calsplit.Length <= 1 ) {
			answer = temp*BigInteger.Parse(calsplit[0]);
		}else{
			Debug.Log(cal);
			int calbase = 10;
			// calbase is 10 to the power of the number of fractional digits: 1.25 gives 100.
			calbase = (int)Mathf.Pow(10,calsplit[1].Length);
			Debug.Log("calbase"+calbase);
			//小数部の桁数で割ると1未満になる場合
			if( calbase > temp ) {
				// When temp is smaller than calbase, the fractional product is computed in float
				// and rounded up: temp 5 with 0.5 gives 5/10*5 = 2.5, then 3.
				float str0calc = float.Parse(temp.ToString())/calbase;
				Debug.Log("str0caltemp"+str0calc);
				answer += BigInteger.Parse(Mathf.Ceil( str0calc*float.Parse(calsplit[1].ToString()) ).ToString());
			}else{
				//割っても１以上の数値の場合
				BigInteger str0calc = temp/calbase;
				Debug.Log("str0caltemp"+str0calc);
				// Otherwise integer division comes first: temp 1000 with 1.25 gives 1000/100*25 =
				// 250.
				answer += str0calc*int.Parse(calsplit[1].ToString());
			}
			
			//1以上の場合は別に計算
			int over0calc = int.Parse(calsplit[0].ToString());
			// The integer part is added afterwards: 250 + 1000*1 = 1250.
			if( over0calc > 0 ) {
				answer += temp*over0calc;
			}
		}
		return answer;
	}

	//原点回帰時のデータリセット
	public void PreStageDataReset( ) {
		// The current state is saved first, so gems, relics and trophies are on disk before the
		// reset values overwrite the rest.
		AllSave();
		
		// Player level returns to 1 with DPS 1 and no coins.
		SavableSingleton<SaveData>.Instance.PCData.lv = 1;			   //プレイヤーレベル
		SavableSingleton<SaveData>.Instance.PCData.nowDPSnum = 1d;			   //小さい数値
		SavableSingleton<SaveData>.Instance.PCData.nowDPScnt = 0;			   //桁数
		SavableSingleton<SaveData>.Instance.PCData.coinnum = 0d;			   //小さい数値
		SavableSingleton<SaveData>.Instance.PCData.coincnt = 0;			   //桁数

		//プレイヤースキル
		SavableSingleton<SaveData>.Instance.PCData.skill1Lv = 0;			   //モチベ
		SavableSingleton<SaveData>.Instance.PCData.skill1time = 0;			   //モチベ
		SavableSingleton<SaveData>.Instance.PCData.skill2Lv = 0;			   //てんてー
		SavableSingleton<SaveData>.Instance.PCData.skill2time = 0;			   //てんてー
		SavableSingleton<SaveData>.Instance.PCData.skill3Lv = 0;			   //そん
		SavableSingleton<SaveData>.Instance.PCData.skill3time = 0;			   //そん
		SavableSingleton<SaveData>.Instance.PCData.skill4Lv = 0;			   //へら
		SavableSingleton<SaveData>.Instance.PCData.skill4time = 0;			   //へら
		SavableSingleton<SaveData>.Instance.PCData.skill5Lv = 0;			   //どりん
		SavableSingleton<SaveData>.Instance.PCData.skill5time = 0;			   //どりん
		SavableSingleton<SaveData>.Instance.PCData.skill6Lv = 0;			   //めだ
		SavableSingleton<SaveData>.Instance.PCData.skill6time = 0;			   //めだ

		//各ステージ
		SavableSingleton<SaveData>.Instance.STData = new SaveData.StageData();			   //ステージ
		SavableSingleton<SaveData>.Instance.STData.stage = 1;
		SavableSingleton<SaveData>.Instance.STData.nowwave = 1;
		
		// Replaces the hero save array with a new 30-element one, so RefreshGameData finds no
		// owned heroes on its next reload.
		SavableSingleton<SaveData>.Instance.HData = new SaveData.HeroData[30];			   //仲間
		
		SavableSingleton<SaveData>.Instance.STData.miniName = string.Empty;
		SavableSingleton<SaveData>.Instance.STData.miniType = string.Empty;
		SavableSingleton<SaveData>.Instance.STData.bossName = string.Empty;
		SavableSingleton<SaveData>.Instance.STData.goldChest = -1;
		
		// Writes the reset save at once; ReStartGame in EndPreStage reads it back.
		SavableSingleton<SaveData>.Instance.Save();
	}

	//データリセット
	public void DataReset( ) {
		//名前は引き継ぐ
		string name = SavableSingleton<SaveData>.Instance.PCData.name;
		// Everything is reset except the player name, which is kept from before the reset.
		SavableSingleton<SaveData>.Instance.Reset();
		
		//データの書き換え位置
		SavableSingleton<SaveData>.Instance.MainVersion = MainVersion;
		// A new save gets the current version so Start does not reset it again.
		SavableSingleton<SaveData>.Instance.PCData.lv = 1;			   //プレイヤーレベル
		SavableSingleton<SaveData>.Instance.PCData.nowDPSnum = 1d;

		if(name != string.Empty)
		{
			SavableSingleton<SaveData>.Instance.PCData.name = name;
		}else{
			// An empty name gets a fixed default.
			SavableSingleton<SaveData>.Instance.PCData.name = "桜木亮";			   //プレイヤー名前
		}
		
		SavableSingleton<SaveData>.Instance.STData.stage = 1;			   //ステージは１
		SavableSingleton<SaveData>.Instance.STData.nowwave = 1;			  //ウェーブカウントも１
		SavableSingleton<SaveData>.Instance.STData.miniName = string.Empty;
		SavableSingleton<SaveData>.Instance.STData.miniType = string.Empty;
		SavableSingleton<SaveData>.Instance.STData.bossName = string.Empty;
		SavableSingleton<SaveData>.Instance.STData.goldChest = -1;
		
		//設定情報
		SavableSingleton<SaveData>.Instance.SETData.bgmvol = 1f;			   //音量を戻す
		SavableSingleton<SaveData>.Instance.SETData.sevol = 0.65f;			   //音量を戻す
		SavableSingleton<SaveData>.Instance.SETData.endtime = 0;
		
		SavableSingleton<SaveData>.Instance.Save();
		
	}
	
	//DBファイルをStreamingAssetsから強制コピー
	public void CoercionDBReflash(string dbName) {
		// Copies a database file from StreamingAssets into persistentDataPath, which is where the
		// SQLite wrapper opens it.
		string srcpath = Path.Combine(Application.streamingAssetsPath,dbName);
		string destpath = Path.Combine(Application.persistentDataPath, dbName);
		
		//URIならWWWで取得（Android）、それ以外はファイルコピー
		if(srcpath.Contains("://"))
		{
			// A source path containing "://" cannot be read with file IO, so it is downloaded
			// through WWW instead.
			WWW loader = new WWW(srcpath);
			// Waits in place until the download completes.
			while (!loader.isDone) { }
			// The destination is overwritten only if the download had no error.
			if(string.IsNullOrEmpty(loader.error))
			{
				File.WriteAllBytes(destpath, loader.bytes);
			}
			Debug.Log("DB Reload Android DB["+dbName+"]");
		}else{
			
			// Otherwise the file is copied, overwriting the destination, and only if the source
			// exists.
			if( File.Exists(srcpath) ) {
				File.Copy(srcpath, destpath, true);
			}
			Debug.Log("DB Reload iOS Other DB["+dbName+"]");
		}
	}

	//DBのバージョンチェック
	public void DBReloadCheck() {
		// Each database whose version row is missing or differs from the expected version is
		// copied again, then the scene reloads.
		bool reloadFlag = false;		
		
		DebugControl.self.versiontext.text = string.Empty;
	
		// playerDB and calDB are refreshed together, driven by the playerDB version.
		DataTable DT = LoadSQLite( "playerDB", "gameMaster", "id = 1");
		if(DT.Rows.Count > 0)
		{	
			int nowVer = (int) DT.Rows[0]["version"];
			print("player nowVer:"+nowVer);
			DebugControl.self.versiontext.text += "playerDB Ver:"+nowVer;	
			if(nowVer != MainVersionDB)
			{
				DebugControl.self.versiontext.text += "\nMain Ver:"+MainVersionDB;	
				CoercionDBReflash("playerDB.db");
				CoercionDBReflash("calDB.db");
				reloadFlag = true;
			}
		}else{
			print("player nowVer:null");	
			DebugControl.self.versiontext.text += "playerDB Ver:null";	
			CoercionDBReflash("playerDB.db");
			CoercionDBReflash("calDB.db");
			reloadFlag = true;
		}
		
		// stageDB is first checked for a gameMaster table, because querying a table that does not
		// exist would fail.
		SqliteDatabase sqldb = new SqliteDatabase("stageDB.db");
		
		//now table check
		string query = "select count(*) from sqlite_master where type='table' and name='gameMaster'";
		DataTable dt = sqldb.ExecuteQuery(query);
		if((int) dt.Rows[0][ "count(*)" ] <= 0)
		{
			print("stage nowVer:null");	
			DebugControl.self.versiontext.text += "\nstageDB Ver:null";	
			CoercionDBReflash("stageDB.db");
			reloadFlag = true;
		}
		else
		{
			DT = LoadSQLite( "stageDB", "gameMaster", "id = 1");
			if(DT.Rows.Count > 0)
			{	
				int nowVer = (int) DT.Rows[0]["version"];
				print("stage nowVer:"+nowVer);
				DebugControl.self.versiontext.text += "\nstageDB Ver:"+nowVer;	
				if(nowVer != StageVersionDB)
				{
					DebugControl.self.versiontext.text += "\nMain Ver:"+StageVersionDB;	
					CoercionDBReflash("stageDB.db");
					reloadFlag = true;
				}
			}else{
				print("stage nowVer:null");	
				DebugControl.self.versiontext.text += "\nstageDB Ver:null";	
				CoercionDBReflash("stageDB.db");
				reloadFlag = true;
			}
		}
		
		//DBのリロードが必要な場合
		if(reloadFlag){
			// Reloads the "BGroup" scene so the new database files are used from the start.
			Application.LoadLevel("BGroup");
			DebugControl.self.versiontext.text += "\nLoadLevel:Main";	
		}
	}

	//ゲームデータの再読み込み
	public void ReStartGame( ) {
		// Game data is loaded first, because the relic descriptions need the player skill names
		// and the relic count.
		RefreshGameData("reload");
		RefreshArtifactData("reload");
		
		// A second game refresh applies the new relic totals to costs and DPS.
		RefreshGameData("refresh");
		RefreshStageData();
		
		// The "reset" draws place each menu from the data already computed, without recalculating.
		ViewPlayerMenuUI("reset");
		ViewHeroMenuUI("reset");
		ViewArtifactMenuUI("reset");
		ViewGemMenuUI("reset");
		
		// Finally the three top counters are pushed to the UI.
		ConvertAndSetUICoin( coin );
		ConvertAndSetUIArtifact( artifact );
		ConvertAndSetUIGem( gem );
	}

	//ゲーム起動初期値挿入部
	void Start () {
		// vSync is turned off so that targetFrameRate decides the frame rate.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
		// These constants are compared with the save data and the database version rows.
		MainVersion = 6;
		MainVersionDB = 18;
		StageVersionDB = 13;
		
		//セーブデータのバージョンが違っていたらリセット
		if( SavableSingleton<SaveData>.Instance.MainVersion != MainVersion
                                    || SavableSingleton<SaveData>.Instance.MainVersion == 0 ) {
			// A save whose version differs from MainVersion, or is 0, is wiped; only the player
			// name survives.
			DataReset();
		}

		// The database files must be current before any master table is read.
		DBReloadCheck();
		
		DebugControl.self.versiontext.text += "\nSaveData Ver:"+MainVersion;
		
		// The trophy master is loaded before ReStartGame, because level-ups and relic gains write
		// trophy progress.
		ResetTrophyData("reset");
		TopUIMain.self.PutTrophyUI("reset");

		ReStartGame();	//セーブデータの値で各データを再計算
		
		// Gem data comes last, because it reads the stage number, player skills and the current
		// stage's coin drop.
		ResetGemData("reset");
	}
	
	//更新
	void Update () {

		// Runs the tutorial check on every frame.
		TutorialControl.self.CheckTutorialFunc();

		// Keeps retrying a pending relic reset until StartPreStage can start it.
		if( prestageYoyakuFlag ) {
			StartPreStage();
		}

		// Reads player skill 2 on every frame, so that entry must exist once the game runs.
		if( AutoAttackFlag || playerSkillData[2].usetime > 0) {
			AutoAttackCnt += 1 * Time.deltaTime;
			// The interval is 1/longcal seconds, so a longcal of 4 fires about every 0.25 seconds.
			float AutoAttackTime = (float) ( 1d / playerSkillData[2].longcal );

			if( AutoAttackCnt > AutoAttackTime )
			{
				AutoAttackCnt = 0;
				MainDMG.AutoAttack();
			}
		}

		// Gem skill 3 taps 30 times a second and counts its time down, but not during a relic
		// reset.
		if( playerMainData.gemskill3time > 0 && ! PRESTAGEEFFECT ) {
			playerMainData.gemskill3time -= 1 * Time.deltaTime;
			GemAutoAttackCnt += 1 * Time.deltaTime;
			// Thirty taps a second.
			float AutoAttackTime = 1f / 30f;
			
			if( GemAutoAttackCnt > AutoAttackTime )
			{
				GemAutoAttackCnt = 0;
				MainDMG.TouchAttack("gem");
			}
			//0秒以下は0秒
			if(playerMainData.gemskill3time <= 0) {
				// A negative remainder is clamped to 0.
				playerMainData.gemskill3time = 0;
			}
		}
		
		//====ループ処理ｺｺｶﾗ====//
		if( UIReloadStockTimer >= 0 ) {
			// The throttle timer counts down; once it is below zero, a pending reload fires and
			// restarts the window.
			UIReloadStockTimer -= 1 * Time.deltaTime;
		}else{
			// Runs the single merged reload that UIReloadCheck stored.
			if (UIReloadStock) {
				UIReloadStock = false;
				UIReloadStockTimer = UIReloadStockTimerMax;
				UnderMenuMain.self.UIReload();
			}
		}
		//====ループ処理ｺｺﾏﾃﾞ====//
	}
	
	//離席時刻を記録
	void LeaveGameFunc( ) {	
		//一度も離席していなかったら
		if( SavableSingleton<SaveData>.Instance.SETData.endtime == 0 ) {
			// Only the first departure is recorded, so repeated pauses do not push the time later;
			// RestartCoinCalFunc sets it back to 0.
			SavableSingleton<SaveData>.Instance.SETData.endtime = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);
		}
		
		print(UnixTimeLib.UnixTimeToDateTime(SavableSingleton<SaveData>.Instance.SETData.endtime));
	}

	//復帰時の処理
	void RestartGameFunc( ) {	
		// FixedUpdate runs the payout once both load flags are set.
		RestartGameCheck = true;
	}

	//放置中のコインを計算
	void RestartCoinCalFunc ( BigCalNum total ) {
		//離れた時刻が存在しているかどうかチェック
		if( SavableSingleton<SaveData>.Instance.SETData.endtime <= 0) {
			// Nothing is paid when no departure time was recorded.
			return;
		}

		double unixTime = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);
		// Elapsed seconds since the recorded departure.
		double unixTimeCal = unixTime - SavableSingleton<SaveData>.Instance.SETData.endtime;
		
		//60秒以上経過していたら
		if( unixTimeCal > 60 )
		{
			// Absences of 60 seconds or less pay nothing.
			print("stage:"+stageMainData.stage+" time:"+unixTimeCal);
			
			// HP of one enemy at the current stage, used as the size of one clear.
			BigCalNum enemyHP = WaveControl.self.EnemyHpCal(stageMainData.stage);
             
			// The hero damage total is scaled by elapsed/5, so 600 seconds multiply it by 120.
			total *= (unixTimeCal/5);
			// Pays only if at least one enemy could have been defeated. With hero DPS 1000 and 600
			// seconds the total is 120000; against 30000 HP that is 4 clears, and a coin drop of
			// 50 per clear adds 200.
			if( enemyHP <= total ) {
				//まずは周回数を計算
				BigCalNum bulk = total / enemyHP;
				
				//周回数分のドロップ量の計算
				BigCalNum cal = WaveControl.self.NowStageGoldCal("restart");
				// The payout is added to leaveCoin and is not put into coin here.
				cal *= bulk;
				cal.DebugLog();

				//中間データを書く
				settingData.leaveCoin += cal;
				settingData.leaveCoin.DebugLog();
			}
		}

		// The departure time is cleared even when nothing was paid.
		SavableSingleton<SaveData>.Instance.SETData.endtime = 0;
	}

	//タイトルに戻る
	public void LoadTitle( ) {
		// Records the departure, settles the coins lying on the field and an interrupted gem skill
		// 1, saves, and then loads the title scene.
		LeaveGameFunc();
		// EndProc is called on each active coin pickup before saving.
		foreach(GameObject obj in FieldMainControl.self.CoinList)
		{
			if(obj.activeSelf)
			{
				obj.GetComponent<DropItemScript>().EndProc();
			}
		}
		// Pays the coin value of gem skill 1 if it was interrupted, and clears the flag so it is
		// paid only once.
		if(gemskillMasterData[1].quitCheck)
		{
			gemskillMasterData[1].quitCheck = false;
			GetCoin(gemskillMasterData[1].cal);
		}
		AllSave();
		Debug.Log("タイトルに戻るよ");
		Application.LoadLevel("Title");
	}
	
	//アプリケーションの一時停止時に呼ばれる
	void OnApplicationPause( bool pauseStatus ) {
		//pauseStatus == true ならバックグラウンドに行ったよ
		if(pauseStatus) {
			// Going to the background settles the same items as LoadTitle and saves.
			LeaveGameFunc();
			
			// EndProc is called on each active coin pickup before saving.
			foreach(GameObject obj in FieldMainControl.self.CoinList)
			{
				if(obj.activeSelf)
				{
					obj.GetComponent<DropItemScript>().EndProc();
				}
			}

			// Pays an interrupted gem skill 1 once, as in LoadTitle.
			if(gemskillMasterData[1].quitCheck)
			{
				gemskillMasterData[1].quitCheck = false;
				GetCoin(gemskillMasterData[1].cal);
			}
			
			AllSave();
			Debug.Log("バックグランドに移行したよ");
		}else{
			// Returning only sets a flag; FixedUpdate runs the offline payout.
			RestartGameFunc();
			Debug.Log("バックグランドから復帰したよ");
		}
	}
	
	//アプリ終了時
	void OnApplicationQuit( ) {
		// On quit, the coin value of active pickups is added straight to coin instead of calling
		// EndProc.
		LeaveGameFunc();	
		
		// Visits every pickup in the field list and counts only the active ones.
		foreach(GameObject obj in FieldMainControl.self.CoinList)
		{
			if(obj.activeSelf)
			{
				// Adds the pickup's coin value to the balance before AllSave writes it.
				coin += obj.GetComponent<DropItemScript>().getcoinnum;
			}
		}

		// Pays an interrupted gem skill 1 once, as in LoadTitle.
		if(gemskillMasterData[1].quitCheck)
		{
			gemskillMasterData[1].quitCheck = false;
			GetCoin(gemskillMasterData[1].cal);
		}

		Debug.Log("落ちてるコインを収集");
		AllSave();	
		Debug.Log("ゲームを終了");
	}
	
	/// <summary>
	/// The coroutine is started by name, so the method must keep the name CoroutineAllSave.
	/// </summary>
	public void StartCoroutineAllSave() {
		StartCoroutine("CoroutineAllSave");
	}		
	
	/// <summary>
	/// Writes player, stage and hero rows into playerDB over several frames, with pauses between
	/// steps, while isCoroutineRunning is true.
	/// </summary>
	public IEnumerator CoroutineAllSave() {
		isCoroutineRunning = true;
		
		//playerDB update				
		string dbName = "playerDB";
		string table = "player";
		
		Hashtable data = new Hashtable();
		// Each Hashtable becomes one UPDATE keyed by its "id" entry.
		data.Add("id",playerMainData.dbID);
		data.Add("level",playerMainData.lv);
		data.Add("myDPS",BigCalNum.ConvertString(playerMainData.nowDPS));
		data.Add("coin",BigCalNum.ConvertString(coin));
		data.Add("gem",gem);
		data.Add("skill1",playerMainData.skill1Lv);
		data.Add("skill1time",playerMainData.skill1time);
		data.Add("skill2",playerMainData.skill2Lv);
		data.Add("skill2time",playerMainData.skill2time);
		data.Add("skill3",playerMainData.skill3Lv);
		data.Add("skill3time",playerMainData.skill3time);
		data.Add("skill4",playerMainData.skill4Lv);
		data.Add("skill4time",playerMainData.skill4time);
		data.Add("skill5",playerMainData.skill5Lv);
		data.Add("skill5time",playerMainData.skill5time);
		data.Add("skill6",playerMainData.skill6Lv);
		data.Add("skill6time",playerMainData.skill6time);
		
		// Player row first, then the stage row, then a 1.5 second pause.
		UpdateSQLite(dbName,table,data);
		
		//stage update
		dbName = "playerDB";
		table = "stage";
		
		data = new Hashtable();
		data.Add("id",stageMainData.dbID);
		data.Add("stage",stageMainData.stage);
		data.Add("wave",stageMainData.nowwave);
		data.Add("addDMG", BigCalNum.ConvertString(stageMainData.addDMG) );
		// lasttime is stored as the current Unix time.
		data.Add("lasttime",UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow));
		
		UpdateSQLite(dbName,table,data);
		
		// Pauses 1.5 seconds before the per-hero writes begin.
		yield return new WaitForSeconds(1.5f );

		foreach(KeyValuePair<int,HeroData> i in heroMainData)
		{	
			// Heroes with dbID 0 get a new row; its id is then read back as the largest id for
			// that hero number and stored.
			if( i.Value.dbID == 0 )
			{
				//playerDB insert
				dbName = "playerDB";
				table = "hero";
				
				data = new Hashtable();

				data.Add("heroNo",i.Value.heroID);
				data.Add("level",i.Value.lv);
				data.Add("nowDPS", BigCalNum.ConvertString( i.Value.nowDPS ) );
				data.Add("skill",i.Value.skill);
				
				InsertSQLite(dbName,table,data);
				// The read-back id makes later saves of this hero run as updates instead of
				// inserts.
				i.Value.dbID = (int) LoadSQLite( dbName, table, "heroNo = " + i.Value.heroID, "max(id) as id" )[0]["id"];
			}else{
				//playerDB update
				dbName = "playerDB";
				table = "hero";
				
				data = new Hashtable();
				data.Add("id",i.Value.dbID);
				data.Add("level",i.Value.lv);
				data.Add("nowDPS", BigCalNum.ConvertString( i.Value.nowDPS ) );
				data.Add("skill",i.Value.skill);
				
				UpdateSQLite( dbName, table, data );
			}
			// Waits half a second after each hero.
			yield return new WaitForSeconds(0.5f );
		}

		// Cleared only after every hero has been written.
		isCoroutineRunning = false;
		print("AllSaveCoroutine");
	}
	
	/// <summary>
	/// Copies runtime state into the SaveData singleton and writes it; heroes go to slot heroID-1
	/// and relics to slot artID-1.
	/// </summary>
	public void AllSave() {
		//所持データまとめ読み込み
		print("AllSave");
		// The save is stamped with the current version so Start does not wipe it.
		SavableSingleton<SaveData>.Instance.MainVersion = MainVersion;
		//保存先に移動。
		//プレイヤー
		SavableSingleton<SaveData>.Instance.PCData.name = playerMainData.name;
		SavableSingleton<SaveData>.Instance.PCData.lv = playerMainData.lv;
		SavableSingleton<SaveData>.Instance.PCData.nowDPSnum = playerMainData.nowDPS.num;
		SavableSingleton<SaveData>.Instance.PCData.nowDPScnt = playerMainData.nowDPS.cnt;
		SavableSingleton<SaveData>.Instance.PCData.coinnum = coin.num;
		SavableSingleton<SaveData>.Instance.PCData.coincnt = coin.cnt;
		SavableSingleton<SaveData>.Instance.PCData.gem = gem;
		SavableSingleton<SaveData>.Instance.PCData.artifact = artifact;
		
		//プレイヤースキル
		SavableSingleton<SaveData>.Instance.PCData.skill1Lv = playerMainData.skill1Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill1time = playerMainData.skill1time;
		
		SavableSingleton<SaveData>.Instance.PCData.skill2Lv = playerMainData.skill2Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill2time = playerMainData.skill2time;
		
		SavableSingleton<SaveData>.Instance.PCData.skill3Lv = playerMainData.skill3Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill3time = playerMainData.skill3time;
		
		SavableSingleton<SaveData>.Instance.PCData.skill4Lv = playerMainData.skill4Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill4time = playerMainData.skill4time;
		
		SavableSingleton<SaveData>.Instance.PCData.skill5Lv = playerMainData.skill5Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill5time = playerMainData.skill5time;
		
		SavableSingleton<SaveData>.Instance.PCData.skill6Lv = playerMainData.skill6Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill6time = playerMainData.skill6time;

		SavableSingleton<SaveData>.Instance.PCData.gemskill3time = playerMainData.gemskill3time;
		SavableSingleton<SaveData>.Instance.PCData.gemskill4time = playerMainData.gemskill4time;
		
		//各ステージ
		SavableSingleton<SaveData>.Instance.STData.stage = stageMainData.stage;
		SavableSingleton<SaveData>.Instance.STData.nowwave = stageMainData.nowwave;
		
		SavableSingleton<SaveData>.Instance.STData.addDMGnum = stageMainData.addDMG.num;
		SavableSingleton<SaveData>.Instance.STData.addDMGcnt = stageMainData.addDMG.cnt;

		SavableSingleton<SaveData>.Instance.STData.lasttime = stageMainData.lasttime;
		SavableSingleton<SaveData>.Instance.STData.miniName = stageMainData.miniName;
		SavableSingleton<SaveData>.Instance.STData.miniType = stageMainData.miniType;
		SavableSingleton<SaveData>.Instance.STData.bossName = stageMainData.bossName;
		SavableSingleton<SaveData>.Instance.STData.goldChest = stageMainData.goldChest;
		
		// Only heroes present in heroMainData are written; the other slots keep their earlier
		// contents.
		foreach(KeyValuePair<int,HeroData> i in heroMainData)
		{	
			int hid = i.Value.heroID-1;
			SavableSingleton<SaveData>.Instance.HData[ hid ].dbID		= i.Value.heroID;
			SavableSingleton<SaveData>.Instance.HData[ hid ].lv 		= i.Value.lv;
			SavableSingleton<SaveData>.Instance.HData[ hid ].nowDPSnum 	= i.Value.nowDPS.num;
			SavableSingleton<SaveData>.Instance.HData[ hid ].nowDPScnt 	= i.Value.nowDPS.cnt;
			SavableSingleton<SaveData>.Instance.HData[ hid ].skill 		= i.Value.skill;
			SavableSingleton<SaveData>.Instance.HData[ hid ].deathtime 	= i.Value.deathtime;
			SavableSingleton<SaveData>.Instance.HData[ hid ].evolution 	= i.Value.evolution;
		}
		
		// Sold relics are written with level 0, so the next reload does not recreate them.
		foreach(KeyValuePair<int,ArtifactData> i in artifactMainData)
		{	
			int aid = i.Value.artID-1;
			SavableSingleton<SaveData>.Instance.AData[ aid ].artID	= i.Value.artID;
			SavableSingleton<SaveData>.Instance.AData[ aid ].lv 	= i.Value.lv;
			SavableSingleton<SaveData>.Instance.AData[ aid ].buyPrice 	= i.Value.buyPrice;
			SavableSingleton<SaveData>.Instance.AData[ aid ].defbuyPrice 	= i.Value.defbuyPrice;			
		}
		
		//設定情報
		SavableSingleton<SaveData>.Instance.SETData.bgmvol = settingData.bgmVol;
		SavableSingleton<SaveData>.Instance.SETData.sevol = settingData.seVol;	
		
		// Uncollected offline coins are saved as a num/cnt pair.
		SavableSingleton<SaveData>.Instance.SETData.leaveCoinnum = settingData.leaveCoin.num;
		SavableSingleton<SaveData>.Instance.SETData.leaveCoincnt = settingData.leaveCoin.cnt;

		SavableSingleton<SaveData>.Instance.Save();
	}
	
	/// <summary>
	/// Same copy as AllSave, but it returns the result of SaveAndString instead of calling Save.
	/// </summary>
	public string AllSaveAndString() {
		//所持データまとめ読み込み
		print("AllSave");
		SavableSingleton<SaveData>.Instance.MainVersion = MainVersion;
		//保存先に移動。
		//プレイヤー
		SavableSingleton<SaveData>.Instance.PCData.name = playerMainData.name;
		SavableSingleton<SaveData>.Instance.PCData.lv = playerMainData.lv;
		SavableSingleton<SaveData>.Instance.PCData.nowDPSnum = playerMainData.nowDPS.num;
		SavableSingleton<SaveData>.Instance.PCData.nowDPScnt = playerMainData.nowDPS.cnt;
		SavableSingleton<SaveData>.Instance.PCData.coinnum = coin.num;
		SavableSingleton<SaveData>.Instance.PCData.coincnt = coin.cnt;
		SavableSingleton<SaveData>.Instance.PCData.gem = gem;
		SavableSingleton<SaveData>.Instance.PCData.artifact = artifact;
		
		//プレイヤースキル
		SavableSingleton<SaveData>.Instance.PCData.skill1Lv = playerMainData.skill1Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill1time = playerMainData.skill1time;
		
		SavableSingleton<SaveData>.Instance.PCData.skill2Lv = playerMainData.skill2Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill2time = playerMainData.skill2time;
		
		SavableSingleton<SaveData>.Instance.PCData.skill3Lv = playerMainData.skill3Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill3time = playerMainData.skill3time;
		
		SavableSingleton<SaveData>.Instance.PCData.skill4Lv = playerMainData.skill4Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill4time = playerMainData.skill4time;
		
		SavableSingleton<SaveData>.Instance.PCData.skill5Lv = playerMainData.skill5Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill5time = playerMainData.skill5time;
		
		SavableSingleton<SaveData>.Instance.PCData.skill6Lv = playerMainData.skill6Lv;
		SavableSingleton<SaveData>.Instance.PCData.skill6time = playerMainData.skill6time;

		SavableSingleton<SaveData>.Instance.PCData.gemskill3time = playerMainData.gemskill3time;
		SavableSingleton<SaveData>.Instance.PCData.gemskill4time = playerMainData.gemskill4time;
		
		//各ステージ
		SavableSingleton<SaveData>.Instance.STData.stage = stageMainData.stage;
		SavableSingleton<SaveData>.Instance.STData.nowwave = stageMainData.nowwave;
		
		SavableSingleton<SaveData>.Instance.STData.addDMGnum = stageMainData.addDMG.num;
		SavableSingleton<SaveData>.Instance.STData.addDMGcnt = stageMainData.addDMG.cnt;
		SavableSingleton<SaveData>.Instance.STData.lasttime = stageMainData.lasttime;
		SavableSingleton<SaveData>.Instance.STData.miniName = stageMainData.miniName;
		SavableSingleton<SaveData>.Instance.STData.miniType = stageMainData.miniType;
		SavableSingleton<SaveData>.Instance.STData.bossName = stageMainData.bossName;
		SavableSingleton<SaveData>.Instance.STData.goldChest = stageMainData.goldChest;
		
		foreach(KeyValuePair<int,HeroData> i in heroMainData)
		{	
			int hid = i.Value.heroID-1;
			SavableSingleton<SaveData>.Instance.HData[ hid ].dbID		= i.Value.heroID;
			SavableSingleton<SaveData>.Instance.HData[ hid ].lv 		= i.Value.lv;
			SavableSingleton<SaveData>.Instance.HData[ hid ].nowDPSnum 	= i.Value.nowDPS.num;
			SavableSingleton<SaveData>.Instance.HData[ hid ].nowDPScnt 	= i.Value.nowDPS.cnt;
			SavableSingleton<SaveData>.Instance.HData[ hid ].skill 		= i.Value.skill;
			SavableSingleton<SaveData>.Instance.HData[ hid ].deathtime 	= i.Value.deathtime;
			SavableSingleton<SaveData>.Instance.HData[ hid ].evolution 	= i.Value.evolution;
		}
		
		foreach(KeyValuePair<int,ArtifactData> i in artifactMainData)
		{	
			int aid = i.Value.artID-1;
			SavableSingleton<SaveData>.Instance.AData[ aid ].artID	= i.Value.artID;
			SavableSingleton<SaveData>.Instance.AData[ aid ].lv 	= i.Value.lv;
			SavableSingleton<SaveData>.Instance.AData[ aid ].buyPrice 	= i.Value.buyPrice;
			SavableSingleton<SaveData>.Instance.AData[ aid ].defbuyPrice 	= i.Value.defbuyPrice;			
		}
		
		//設定情報
		SavableSingleton<SaveData>.Instance.SETData.bgmvol = settingData.bgmVol;
		SavableSingleton<SaveData>.Instance.SETData.sevol = settingData.seVol;	
		
		SavableSingleton<SaveData>.Instance.SETData.leaveCoinnum = settingData.leaveCoin.num;
		SavableSingleton<SaveData>.Instance.SETData.leaveCoincnt = settingData.leaveCoin.cnt;

		// Returns the text that SaveAndString produces.
		return SavableSingleton<SaveData>.Instance.SaveAndString();
	}
	
	//==============================//
	//ゲームの演算に使用されるクラス
	//==============================//
	//ステージデータ
	public class StageData {
		/// <summary>
		/// Written to the stage row by CoroutineAllSave; RefreshStageData leaves it at 0.
		/// </summary>
		public int dbID = 0;					   //DB ID
		
		public int stage = 0;					   //ステージ							
		public int nowwave = 0;					   //現在のウェーブ

		public string name;
		public string prevname;
		public string nextname;
		
		//ステージで与えたダメージ
		public BigCalNum addDMG;
		
		public long lasttime = 0;					//最終時刻
		
		//敵データ
		public string zakoName;
		public string zakoBase; //img file name
		public string zakoFace;//顔画像ファイル
		public string zakoAnim;//アニメーション
		public string zakoWeapon;//武器
		public string minidefName;//デフォルト名
		public string miniName;//名前
		public string miniType;//種類
		public string miniSprite;//画像ファイル
		public string bossdefName;//デフォルト名
		public string bossName;//名前
		public string bossType;//種類
		public string bossSprite;//画像ファイル
		
		public int country = 0;					   //国
		public int goldChest = 0;//ゴールドチェスト
	}
		
	//プレイヤーデータ
	public class PlayerData {
		//ユーザーデータ
		public int dbID = 0;					  
        /// <summary>
        /// Runtime player state; each skill&lt;n&gt;Lv field name must match the "skill&lt;n&gt;Lv"
        /// text built for reflection in RefreshGameData and LevelUpPlayerSkill.
        /// </summary>
        public string name;					  
        public int lv = 0;					  
        public int skill1Lv = 0;					  
        public double skill1time = 0;					  
        public int skill2Lv = 0;					  
        public double skill2time = 0;					  
        public int skill3Lv = 0;					  
        public double skill3time = 0;					  
        public int skill4Lv = 0;					  
        public double skill4time = 0;					  
        public int skill5Lv = 0;					  
        public double skill5time = 0;					  
        public int skill6Lv = 0;					  
        public double skill6time = 0;					  
        public BigCalNum nowDPS;			
        /// <summary>
        /// Seconds of gem-skill auto tapping left, counted down in Update.
        /// </summary>
        public double gemskill3time = 0;					  
        /// <summary>
        /// Absolute Unix time when gem skill 4 ends.
        /// </summary>
        public double gemskill4time = 0;	
			
		//計算用
		public BigCalNum nextPrice;					   //次のレベルアップ費用
		public BigCalNum nextPrice10;					   //10回分の費用
		public BigCalNum nextPrice100;					   //100回分の費用
		/// <summary>
		/// Gain of one more level; when aboutupd is true it is the raw table step instead of the
		/// full total.
		/// </summary>
		public BigCalNum updDPS;					  
		public bool aboutupd = false;
	}
	
	//プレイヤースキルデータ
	public class PlayerSkillData {
		/// <summary>
		/// One player skill; usetime above zero marks it active, which turns on the DPS boosts of
		/// skills 4 and 5 and the auto attack of skill 2.
		/// </summary>
		public int no;					  
		public string name;					  
		public string info;					  
		public int lv = 0;					  
		public BigCalNum cal;					   //効果量
		/// <summary>
		/// Only skill 2 fills this; Update uses it as attacks per second.
		/// </summary>
		public long longcal = 0;					   //効果量
		public string type;					  
		public float time = 0;					   //効果時間秒
		public float cooltime = 0;					   //クールタイム
		public int unlock = 0;					   //解禁レベル
		
		//計算用
		public BigCalNum nextPrice;					   //次の費用
		
		//使用状態
		public double usetime = 0;					   //効果時間
		public string usemode;					  
	}
	
	//仲間データ
	public class HeroData {
		//ユーザーデータ
		public int dbID = 0;					  
		/// <summary>
		/// Owned-hero state; finalDPS is rebuilt by every RefreshGameData.
		/// </summary>
		public int heroID = 0;					   //仲間ID
		public int lv = 0;					   //仲間レベル
		public BigCalNum nowDPS;					   //現在のDPS
		public int skill=0;					   //スキル何取得してるか
		
		//取得計算用
		public BigCalNum finalDPS;					   //全体計算値
		/// <summary>
		/// Sum of the hero's active DMG skills as a fraction: two skills of 50 give 1.0.
		/// </summary>
		public float parDPS;
		/// <summary>
		/// Absolute Unix time when the retreat ends; 0 or less means the hero is active.
		/// </summary>
		public double deathtime;					   //撤退終了時刻
		public long deathgem;					   //復活に必要なジェム
		/// <summary>
		/// Above 0 turns off skills 1 to 7; set when the hero reaches skill 8.
		/// </summary>
		public int evolution = 0;
	}
	
	//仲間データマスター
	public class HeroMasterData {
		//マスターデータ ここから
		public int heroID = 0;					   //id
		/// <summary>
		/// Master row plus values computed on each refresh; for unowned heroes defDPS is
		/// overwritten with the level-1 gain.
		/// </summary>
		public string name;					   //名前
		public string info;					   //説明文
		public string deathinfo;					   //説明文
		public string image;					   //画像
		public string pos;					   //座標
		public BigCalNum defDPS;					   //パラメーター
		public float waitTime = 0;					   //必要時間
		public BigCalNum nextPrice;
		public BigCalNum nextPrice10;
		public BigCalNum nextPrice100;
		public BigCalNum updDPS;
		public BigCalNum updDPS10;
		public BigCalNum updDPS100;
		
		/// <summary>
		/// The gain of one more level after all multipliers, not the hero's current DPS.
		/// </summary>
		public BigCalNum finalDPS;					   //DPS参照
		
		/// <summary>
		/// A skill number ready to buy; while it is non-zero, nextPrice holds its unlock cost.
		/// </summary>
		public int unlockSkill = 0;					   //解禁スキル
		public int nextSkill = 0;					   //次に解禁されるスキル
		//マスターデータ ここまで
	}
	
	//仲間スキルマスタ
	public class HeroSkillMasterData {
		//マスターデータ ここから
		public int heroID = 0;					   //id
		/// <summary>
		/// One skill of one hero, keyed in the outer dictionary by hero id and then skill number.
		/// </summary>
		public int skillID = 0;					  
		public string name;					   //名前
		public string info;					   //説明文
		public string image;					   //画像
		/// <summary>
		/// The hero level needed before the skill can be bought.
		/// </summary>
		public int unlock;
		public BigCalNum unlockCost;					   //解禁コスト
		public float cal;					   //効果量
		public string type;
		//マスターデータ ここまで
	}
	
	//聖遺物ユーザーデータ
	public class ArtifactData {
		//ユーザーデータ
		public int artID;					   //id
		public int lv = 0;					   //レベル
		
		//取得計算用
		public long nextPrice = 0;
		/// <summary>
		/// Effect text rebuilt by each relic refresh.
		/// </summary>
		public string infotext;
		/// <summary>
		/// Price paid when the relic was first bought; it is also the sort key in the relic menu.
		/// </summary>
		public long defbuyPrice = 0;
		/// <summary>
		/// Total relics spent on this relic, all refunded by SellArtifact.
		/// </summary>
		public long buyPrice = 0;
		/// <summary>
		/// Gem cost of selling at the current level.
		/// </summary>
		public long breakPrice = 0;
	}
	
	//聖遺物マスター
	public class ArtifactMasterData {
		//マスターデータ
		public int artID = 0;					   //id
		/// <summary>
		/// One relic master row; caltype chooses which total the cal effect adds to, and alldmg is
		/// added separately to AllDamageUp.
		/// </summary>
		public string name;					   //名前
		public string info;					   //説明文
		public int maxlv = 0;					   //上限レベル
		public string caltype;					   //計算方法
		public float cal;					   //効果量
		public float alldmg;					   //効果量
		/// <summary>
		/// Chooses the level-up and sell price formula (1 to 5).
		/// </summary>
		public int type;
	}
	
	//設定データ
	public class SettingData {
		//音量
		public float bgmVol = 0;					   //BGM
		/// <summary>
		/// Runtime settings copied from and back to the saved SETData.
		/// </summary>
		public float seVol = 0;					   //SE

		//他の設定情報
		public BigCalNum leaveCoin = new BigCalNum(0, 0);					   //放置中に貯まったコイン
		
		/// <summary>
		/// A saved 0 becomes 1 on reload.
		/// </summary>
		public int tutorial;
	}
	
	//ゲーム計算用パラメーター
	public class GameCalParameter {
		/// <summary>
		/// Hero-skill bonus totals; percent types are stored as fractions, and CriticalUp stores
		/// raw values.
		/// </summary>
		public float AllTapDamageUp = 0;					   //全体タップダメージ上昇
		public float AllDamageUp = 0;					   //全体ダメージ上昇
		public float TotalDPSUp = 0;					   //全体DPS上昇
		public BigCalNum TotalHeroDPS = new BigCalNum(0, 0);					  
		public float CriticalUp = 0;					   //クリティカル率上昇
		public float CriticalDamageUp = 0;					   //クリティカルダメージ上昇
		public float BossDamageUp = 0;					   //ボスダメージ上昇
		public float GoldDropUp = 0;					   //コイン獲得上昇
		public float ChestGoldUp = 0;					   //コイン箱量上昇
	}
	
	//----------------------------------//
	//聖遺物計算用データ
	//----------------------------------//
	public class ArtifactCalParameter {
		/// <summary>
		/// Relic bonus totals rebuilt on each RefreshArtifactData; each value is level times cal
		/// percent, as a fraction.
		/// </summary>
		public float skill3Cooltime = 0;					   //スキル3クールタイム軽減
		public float skill3Usetime = 0;					   //スキル3効果時間追加
		public float skill2Cooltime = 0;					   //スキル2クールタイム軽減
		public float skill2Usetime = 0;					   //スキル2効果時間追加
		public float skill5Cooltime = 0;					   //スキル5クールタイム軽減
		public float skill5Usetime = 0;					   //スキル5効果時間追加
		public float skill6Cooltime = 0;					   //スキル6クールタイム軽減
		public float skill6Usetime = 0;					   //スキル6効果時間追加
		public float skill1Cooltime = 0;					   //スキル1クールタイム軽減
		public float skill4Cooltime = 0;					   //スキル4クールタイム軽減
		public float skill4Usetime = 0;					   //スキル4効果時間追加
		public float BossVSTime = 0;					   //ボス戦闘時間上昇
		public float ZakoGold10Chance = 0;					   //雑魚撃破時のコイン10倍確率
		public float AllDPS = 0;					   //DPS上昇
		public float DefGoldUp = 0;					   //コイン獲得上昇
		public float RareBossPar = 0;					   //成金出現率
		/// <summary>
		/// Fraction taken off every coin price: 0.1 lowers them by 10 percent.
		/// </summary>
		public float UpgradeCost = 0;					   //全体強化時コスト減少
		public float CriticalDamageUp = 0;					   //クリティカルダメージ上昇
		public float CriticalUp = 0;					   //クリティカル率上昇
		public float AllTapDamageUp = 0;					   //全体タップダメージ上昇
		public float HeroDeathPar = 0;					   //仲間撤退率減少
		public float HeroRespawnTime = 0;					   //仲間復帰時間減少
		public float AllGoldUp = 0;					   //全体ゴールド上昇
		public float RelicUp = 0;					   //原点回帰時遺物獲得上昇
		public float BossHp = 0;					   //ボスHP減少
		public float BossGoldUp = 0;					   //ボス金獲得上昇
		public float ZakoGoldUp = 0;					   //雑魚金獲得上昇
		public float WaveRemove = 0;					   //ウェーブ削減
		public float RareBossGoldUp = 0;					   //成金金獲得向上
		/// <summary>
		/// Filled in the second relic pass from alldmg, scaled by AllDPS.
		/// </summary>
		public float AllDamageUp = 0;					   //全体ダメージ上昇
	}
	
	//トロフィー（ミッション報酬）表示用　マスターも兼ねてる
	public class TrophyMasterData {
		/// <summary>
		/// One trophy kind and stage; only one of goal and longgoal is filled, as CalTypeCheck
		/// decides.
		/// </summary>
		public string name;			   //名前
		public int type = 0;					   //種類
		public int stage = 0;			   //ステージ
		public BigCalNum goal = new BigCalNum(0, 0);					   //目標
		public long longgoal = 0;					   //目標
		/// <summary>
		/// Gems granted when this stage is claimed.
		/// </summary>
		public int reward = 0;			   //報酬
	}
	
	//ジェムスキルマスター
	public class GemSkillMasterData {
		/// <summary>
		/// Gem skill keyed by type; cal is set only for type 1, as its coin value.
		/// </summary>
		public int type = 0;					   //種類
		public string name;					   //名前
		public BigCalNum cal;
		public string info;					   //説明文
		public string pop;					   //説明文
		public long price = 0;					   //消費
		/// <summary>
		/// True while type 1 or type 2 is running, so an interrupted type 1 can still be paid out.
		/// </summary>
		public bool quitCheck = false;					   //途中終了への安全装置
	}
	
	//課金ジェムデータ
	public class GemMasterData {			   //ジェム
		public int id = 0;					   //id
		public string name;					   //名前
		public string info;					   //説明文
		public string pid;					   //商品id
		public long getgem;					   //獲得ジェム数	
		public string price = "×××";					   //価格
		public bool load = false;					  
	}
	
	//上限オーバーのため、キャッシュ導入
	public class PrevRefreshGameDataPara {
		public int playerLv;					  
		public Dictionary<int,int> heroLv = new Dictionary<int, int>();	
	}

	//計算更新前のデータ固定
	public class PrevRefreshArtifactDataPara {
		/// <summary>
		/// 0 until the first lookup, which forces the relic price to be read at least once.
		/// </summary>
		public long nextArtPrice;					   //前回の聖杯価格
		public Dictionary<int,int> artLv = new Dictionary<int, int>();
	}
}
