/*
 * Builds a rich-text statistics report in one Text. The first part reads live values from
 * MainGameControl.self: player level, the sum of all hero levels, tap damage and current stage.
 * The second part reads running totals from the SaveData singleton. CreateStatistics rebuilds the
 * whole string on each call. CloseProc hands closing to TopUIMain.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopStatisticsBase : MonoBehaviour {

	public Text mainText;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void CloseProc(){
		TopUIMain.self.CloseTopUI();
	}
	public void CreateStatistics(){
		// Clearing first makes each call replace the previous report instead of appending to it.
		mainText.text = string.Empty;
		mainText.text += "■現在のプレイデータ\n";

		// Each value is wrapped in a color tag, which shows as colour only if the Text has rich
		// text enabled.
		mainText.text += "あなたのレベル：<color=#dd7744>" + MainGameControl.self.playerMainData.lv + "</color>\n";
		// Sums lv over every hero entry, so heroes at levels 3 and 5 give 8, and an empty
		// collection gives 0.
		int HeroLv = 0;

		foreach(var item in MainGameControl.self.heroMainData){
			HeroLv += item.Value.lv;
		}

		mainText.text += "仲間のレベル合計：<color=#dd7744>" + HeroLv + "</color>\n";

		mainText.text += "タップダメージ：<color=#dd7744>" + BigCalNum.ConvertString(MainGameControl.self.playerMainData.nowDPS) + "</color>\n";

		mainText.text += "到達ステージ：<color=#dd7744>" + MainGameControl.self.stageMainData.stage + "</color>\n";

		mainText.text += "\n■累計データ\n";

		// Builds a BigCalNum from the two saved fields so the total can be formatted by
		// ConvertString, like tap damage.
		BigCalNum totalBadge = new BigCalNum(SavableSingleton<SaveData>.Instance.TotalData.totalGoldnum,SavableSingleton<SaveData>.Instance.TotalData.totalGoldcnt);
		mainText.text += "獲得バッジ合計：<color=#dd7744>" + BigCalNum.ConvertString(totalBadge) + "</color>\n";
		
		mainText.text += "合計タップ回数：<color=#dd7744>" + BigCalNum.ConvertLongString(SavableSingleton<SaveData>.Instance.TotalData.totalTap) + "</color>\n";

		mainText.text += "雑魚撃破数合計：<color=#dd7744>" + BigCalNum.ConvertLongString(SavableSingleton<SaveData>.Instance.TotalData.totalZako) + "</color>\n";

		mainText.text += "番長撃破数合計：<color=#dd7744>" + BigCalNum.ConvertLongString(SavableSingleton<SaveData>.Instance.TotalData.totalBoss) + "</color>\n";

		mainText.text += "合計クリティカル攻撃回数：<color=#dd7744>" + BigCalNum.ConvertLongString(SavableSingleton<SaveData>.Instance.TotalData.totalCritical) + "</color>\n";

		mainText.text += "お弁当開封回数：<color=#dd7744>" + BigCalNum.ConvertLongString(SavableSingleton<SaveData>.Instance.TotalData.totalChest) + "</color>\n";

		mainText.text += "特別な贈り物獲得回数：<color=#dd7744>" + BigCalNum.ConvertLongString(SavableSingleton<SaveData>.Instance.TotalData.totalSPChest) + "</color>\n";

		// Max level and max stage are appended as raw numbers, without ConvertLongString.
		mainText.text += "最高レベル：<color=#dd7744>" + SavableSingleton<SaveData>.Instance.TotalData.maxLevel + "</color>\n";

		mainText.text += "最高到達ステージ：<color=#dd7744>" + SavableSingleton<SaveData>.Instance.TotalData.maxStage + "</color>\n";

		mainText.text += "原点回帰の回数：<color=#dd7744>" + BigCalNum.ConvertLongString(SavableSingleton<SaveData>.Instance.TotalData.totalPrestage) + "</color>\n";

		mainText.text += "獲得グリット合計：<color=#dd7744>" + BigCalNum.ConvertLongString(SavableSingleton<SaveData>.Instance.TotalData.totalRelic) + "</color>\n";

	}
}
