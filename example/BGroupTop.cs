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

		tm.TopSetting = Popup<TopSetting>("TopSetting", g);
		foreach (string b in new[] { "BGM", "SE", "SAVE", "STATISTICS", "HELP", "CREDIT", "TITLE", "RATE", "GENSAKU" })
			Button(b, tm.TopSetting.transform, b);

		tm.TopAchievement = Panel("TopAchievement", g, false);
		TopAchievement ach = tm.TopAchievement.AddComponent<TopAchievement>();
		GameObject row = new GameObject("Mission", typeof(RectTransform));
		((RectTransform)row.transform).sizeDelta = new Vector2(560, 110);
		TopUIAchievementBase rb = row.AddComponent<TopUIAchievementBase>();
		rb.starObj = Enumerable.Range(0, 5).Select(i => Panel("star" + i, row.transform, false)).ToArray();
		rb.bg_base = new[] { Panel("bg_base", row.transform) };
		rb.bg_clear = new[] { Panel("bg_clear", row.transform, false) };
		Wire(rb);
		ach.ScrollPrefab = Engine.Prefab(row);
		ach.BtnSprite = Sprites("missionBtn", 3);
		Wire(ach);

		Cloud(tm, g);
		tm.TopFairy = Popup<TopFairyBase>("TopFairy", g);
		tm.TopiOSWait = Panel("TopiOSWait", g, false);
		Label("text", tm.TopiOSWait.transform, "通信中…");
		tm.TopCredit = Popup<TopCreditBase>("TopCredit", g);
		tm.TopHelp = Popup<TopHelpBase>("TopHelp", g);
		tm.TopStatistics = Popup<TopStatisticsBase>("TopStatistics", g);

		GameObject bar = Panel("TopBtn", ui.transform);
		TopBtnScript tb = bar.AddComponent<TopBtnScript>();
		tb.btnObj = new[] { Button("Mission", bar.transform, "ミッション", tm), Button("MissionClear", bar.transform, "ミッション！", tm, false) };
		Button("Setting", bar.transform, "設定", tm);
	}

	/// デバッグパネル (DebugControl のボタンとスライダー)
	static void Debugging()
	{
		GameObject go = Panel("Debug", ui.transform);
		DebugControl d = go.AddComponent<DebugControl>();
		d.baseObj = Panel("baseObj", go.transform);
		((RectTransform)d.baseObj.transform).sizeDelta = new Vector2(400, 800);
		Transform b = d.baseObj.transform;
		d.fpstext = Label("fpstext", b);
		d.versiontext = Label("versiontext", b);
		d.dbtextObj = Panel("dbtextObj", b, false);
		d.dbtexttext = Label("dbtexttext", d.dbtextObj.transform);
		d.moneySlider = Panel("moneySlider", b, false);
		Slider ms = d.moneySlider.AddComponent<Slider>();
		ms.maxValue = 100;
		d.nowMoneySliderpar = Label("nowMoneySliderpar", b);
		d.moneyGenerateBtn = Button("moneyGenerateBtn", b, "お金生成", d, false);
		d.AASlider = Panel("AASlider", b, false);
		Slider aa = d.AASlider.AddComponent<Slider>();
		aa.maxValue = 30;
		d.nowSliderpar = Label("nowSliderpar", b);
	}
}
