/*
 * Builds the BGroup top menu. A TopUIMain holds popups for settings, missions, cloud save, the
 * fairy, credits, help and statistics, all under the single TopUIGroup transform inside
 * TopUIAllBase, and a separate bar of buttons opens them. The mission list gets one template row,
 * which Engine.Prefab turns into TopAchievement's ScrollPrefab. The help and credit bodies are
 * constant strings written into the popups' mainText. Debugging builds a debug panel on
 * DebugControl with buttons, two sliders and two input fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// シーン BGroup の上のメニュー (設定、ミッション、統計、ヘルプ、クレジット) とデバッグパネル
public static partial class Scenes
{
	/// 上のメニュー: TopUIMain の画面と、上のボタン
	static void Top()
	{
		GameObject go = Panel("TopUI", ui.transform);
		TopUIMain tm = go.AddComponent<TopUIMain>();
		tm.TopUIAllBase = Panel("TopUIAllBase", go.transform, false);
		tm.TopUIGroup = Panel("TopUIGroup", tm.TopUIAllBase.transform).transform;
		Transform g = tm.TopUIGroup;

		// TopSetting is built before Cloud is called below, because Cloud adds its account and
		// iCloud buttons to this popup.
		tm.TopSetting = Popup<TopSetting>("TopSetting", g);
		// Each settings button uses the same word for its object name and its caption.
		foreach (string b in new[] { "BGM", "SE", "SAVE", "STATISTICS", "HELP", "CREDIT", "TITLE", "RATE", "GENSAKU" })
			Button(b, tm.TopSetting.transform, b);

		tm.TopAchievement = Panel("TopAchievement", g, false);
		TopAchievement ach = tm.TopAchievement.AddComponent<TopAchievement>();
		// The mission row is created with no parent and sized 560 by 110. It serves only as the
		// template for ScrollPrefab.
		GameObject row = new GameObject("Mission", typeof(RectTransform));
		((RectTransform)row.transform).sizeDelta = new Vector2(560, 110);
		TopUIAchievementBase rb = row.AddComponent<TopUIAchievementBase>();
		// This makes five stars, star0 to star4, and one-element background arrays.
		rb.starObj = Enumerable.Range(0, 5).Select(i => Panel("star" + i, row.transform, false)).ToArray();
		rb.bg_base = new[] { Panel("bg_base", row.transform) };
		rb.bg_clear = new[] { Panel("bg_clear", row.transform, false) };
		rb.btnImage = Ui<Image>("btn", row.transform);	// 受け取るボタン (BtnClick / BtnUp)
		rb.btnText = Label("btnText", rb.btnImage.transform, "受け取る");
		// Wire runs after the explicit assignments, and Wire skips fields that are already set, so
		// it only fills what is still empty on the row.
		Wire(rb);
		ach.ScrollPrefab = Engine.Prefab(row);
		// These are three placeholder sprites, missionBtn0 to missionBtn2.
		ach.BtnSprite = Sprites("missionBtn", 3);
		Wire(ach);

		Cloud(tm, g);
		tm.TopFairy = Popup<TopFairyBase>("TopFairy", g);
		tm.TopiOSWait = Panel("TopiOSWait", g, false);
		Label("text", tm.TopiOSWait.transform, "通信中…");
		tm.TopCredit = Popup<TopCreditBase>("TopCredit", g);
		// The text is written into the mainText of the component Popup added, so Popup must have
		// given that field a value.
		tm.TopCredit.GetComponent<TopCreditBase>().mainText.text = CreditText;
		tm.TopHelp = Popup<TopHelpBase>("TopHelp", g);
		tm.TopHelp.GetComponent<TopHelpBase>().mainText.text = HelpText;
		tm.TopStatistics = Popup<TopStatisticsBase>("TopStatistics", g);
		// 閉じるボタン (押すと画面の CloseProc)
		foreach (GameObject s in new[] { tm.TopSetting, tm.TopAchievement, tm.TopCredit, tm.TopHelp, tm.TopStatistics })
			Button("Close", s.transform, "閉じる");

		GameObject bar = Panel("TopBtn", ui.transform);
		TopBtnScript tb = bar.AddComponent<TopBtnScript>();
		// btnObj holds the normal mission button and its cleared variant. Only the second receives
		// the trailing false argument.
		tb.btnObj = new[] { Button("Mission", bar.transform, "ミッション", tm), Button("MissionClear", bar.transform, "ミッション！", tm, false) };
		Button("Setting", bar.transform, "設定", tm);
	}

	/// ヘルプとクレジットの本文 (シーンの Text に入っていた文)
	const string HelpText = "■遊び方\n画面をタップして敵を攻撃しよう。敵を倒すとバッジが手に入ります。\n"
		+ "■レベルアップ\nバッジを使って自分のレベルを上げると、タップのダメージが上がります。\n"
		+ "■仲間\nバッジで仲間を雇うと、自動で敵を攻撃してくれます。\n"
		+ "■ステージ\n敵を10体倒すと番長が現れます。時間内に倒すと次のステージへ進めます。\n"
		+ "■スキル\nレベルを上げるとスキルが使えるようになります。\n"
		+ "■原点回帰\nステージ1からやり直す代わりにグリットが手に入ります。グリットで心得を手に入れると、ずっと強くなれます。\n"
		+ "■Bポイント\nミッションの達成やお弁当で手に入ります。ショップで特別なスキルに使えます。";
	/// <summary>
	/// Lines are split by newlines, and Host.Show prints them joined with " / " on one line.
	/// </summary>
	const string CreditText = "■企画・開発\nnorlera\n\n■原作\n設定の「原作」からご覧いただけます\n\n"
		+ "■使用ライブラリ\niTween\nSQLiteUnityKit\nParse\nPrime31 Google In-App Billing\nGoogle Play Games\nADFURiKUN";

	/// デバッグパネル (DebugControl のボタンとスライダー)。ボタンは押すと親の DebugControl の同名の関数を呼ぶ
	static void Debugging()
	{
		GameObject go = Panel("Debug", ui.transform);
		DebugControl d = go.AddComponent<DebugControl>();
		Button("OnOff", go.transform, "DEBUG");
		d.baseObj = Panel("baseObj", go.transform);
		((RectTransform)d.baseObj.transform).sizeDelta = new Vector2(400, 800);
		Transform b = d.baseObj.transform;
		d.fpstext = Label("fpstext", b);
		d.versiontext = Label("versiontext", go.transform);	// パネルを開いている間だけ出る
		d.versiontext.gameObject.SetActive(false);
		d.dbtextObj = Panel("dbtextObj", b, false);
		d.dbtexttext = Label("dbtexttext", d.dbtextObj.transform);
		Button("MoneyGenerateONOFF", b, "お金生成スライダー");
		d.moneySlider = Panel("moneySlider", b, false);
		Slider ms = d.moneySlider.AddComponent<Slider>();
		// Only the maximums are set: 100 for the money slider and 30 for the auto-attack slider.
		ms.maxValue = 100;
		d.nowMoneySliderpar = Label("nowMoneySliderpar", b);
		d.moneyGenerateBtn = Button("moneyGenerateBtn", b, "お金生成", d, false);
		Button("SliderONOFF", b, "自動攻撃スライダー");
		d.AASlider = Panel("AASlider", b, false);
		Slider aa = d.AASlider.AddComponent<Slider>();
		aa.maxValue = 30;
		d.nowSliderpar = Label("nowSliderpar", b);
		// ステージ / ウェーブ番号の入力欄 (onEndEdit が StageChange / StageWave に入力を渡す)
		foreach (string n in new[] { "StageChange", "StageWave" })
			Ui<InputField>(n, b);
		// Row i gives the button's object name in btns[i,0] and its caption in btns[i,1];
		// GetLength(0) covers all twelve rows.
		string[,] btns = {
			{ "BossRespawn", "ボス再出現" }, { "ChestSpawn", "宝箱出現" }, { "FairySpawn", "お弁当(コイン)" }, { "FairySpawnDef", "お弁当(抽選)" },
			{ "RelicSpawn", "グリット" }, { "GemSpawn", "Bポイント" }, { "GigaMoneySpawn", "巨額のバッジ" }, { "ResetGame", "リセット" },
			{ "TutoEnd", "チュートリアル終了" }, { "RandomMurder", "ランダム撤退" }, { "DBTextONOFF", "DBテキスト" }, { "AutoAttack", "自動攻撃" } };
		for (int i = 0; i < btns.GetLength(0); i++)
			Button(btns[i, 0], b, btns[i, 1]);
	}
}
