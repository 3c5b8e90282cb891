/*
 * The whole-game save record: player, stage, allies, artifacts, trophies, settings and statistics
 * in one object, read and written as JSON through SavableSingleton. Nested sections start from the
 * defaults given here. Times are stored as unix seconds.
 */
using System;

//ゲーム全体のセーブデータ（SaveData.json）
[Serializable]
public class SaveData : SavableSingleton<SaveData>
{
	public int MainVersion = 0;					//セーブデータのバージョン（0は新規）

	public PlayerData PCData = new PlayerData();			//プレイヤー
	public StageData STData = new StageData();			//ステージ
	/// <summary>
	/// 30 slots indexed by heroID minus one; a heroID above 30 has no slot.
	/// </summary>
	public HeroData[] HData = new HeroData[30];			//仲間（heroID-1）
	/// <summary>
	/// Lengths come from MainGameControl constants; a loaded file that holds an array of another
	/// length replaces the array with it.
	/// </summary>
	public ArtifactData[] AData = new ArtifactData[MainGameControl.ARTIFACTMAX];	//心得（artID-1）
	public TrophyData[] TData = new TrophyData[MainGameControl.TROPHYMAX];		//ミッション（type-1）
	public SettingData SETData = new SettingData();		//設定
	public StatisticsData TotalData = new StatisticsData();			//統計

	//プレイヤー
	[Serializable]
	public class PlayerData {
		public string name = string.Empty;
		public int lv;
		public int skill1Lv;
		public double skill1time;				//クールタイムが終わる時刻（unix）
		public int skill2Lv;
		public double skill2time;
		public int skill3Lv;
		public double skill3time;
		public int skill4Lv;
		public double skill4time;
		public int skill5Lv;
		public double skill5time;
		public int skill6Lv;
		public double skill6time;
		public double gemskill3time;
		public double gemskill4time;
		/// <summary>
		/// coinnum and coincnt together form one BigCalNum, and the other num/cnt pairs below
		/// follow the same split.
		/// </summary>
		public double coinnum;					//バッジ（BigCalNum）
		public int coincnt;
		public long gem;						//Bポイント
		public long artifact;					//グリット
		public double nowDPSnum;				//タップダメージ（BigCalNum）
		public int nowDPScnt;
	}

	//ステージ
	[Serializable]
	public class StageData {
		public int stage;
		public int nowwave;
		public double addDMGnum;
		public int addDMGcnt;
		public long lasttime;
		public string miniName = string.Empty;
		public string miniType = string.Empty;
		public string bossName = string.Empty;
		/// <summary>
		/// -1 means not rolled yet, which WaveControl checks before its chest roll.
		/// </summary>
		public int goldChest = -1;
	}

	//仲間（配列の要素は作られないので構造体）
	[Serializable]
	public struct HeroData {
		public int dbID;
		public int lv;							//0なら未取得
		public double nowDPSnum;
		public int nowDPScnt;
		public int skill;
		/// <summary>
		/// 0 while the ally is not retreating; HeroMainScript compares it with the current unix
		/// time.
		/// </summary>
		public double deathtime;				//離脱が終わる時刻（unix）
		public int evolution;
	}

	//心得
	[Serializable]
	public struct ArtifactData {
		public int artID;
		public int lv;							//0なら未取得
		public long buyPrice;
		public long defbuyPrice;
	}

	//ミッション
	[Serializable]
	public struct TrophyData {
		public int stage;						//獲得済みの段階 0..5
		public double BCNnum;					//BigCalNumで数える記録
		public int BCNcnt;
		public long longnum;					//整数で数える記録
	}

	//設定
	[Serializable]
	public class SettingData {
		public float bgmvol = 1f;
		public float sevol = 0.65f;
		public double leaveCoinnum;				//放置中に貯まったバッジ（BigCalNum）
		public int leaveCoincnt;
		public int tutorial;					//0 新規 1000 終了
		public int tutorialA;
		public int tutorialB;
		public long endtime;					//離席した時刻（unix、0はなし）
	}

	//統計
	[Serializable]
	public class StatisticsData {
		public ulong totalChest;
		public ulong totalTap;
		public ulong totalCritical;
		public ulong totalPrestage;
		public ulong totalZako;
		public ulong totalBoss;
		public ulong totalSPChest;
		public ulong totalRelic;
		public double totalGoldnum;
		public int totalGoldcnt;
		public int maxLevel;
		public int maxStage;
	}
}
