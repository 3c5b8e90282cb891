/*
 * Builds the top-of-screen MainUI, the front cut-ins and effects, and the tutorial overlay. It
 * also holds the helpers Panel, Button and CutIn, which the other BGroup builders use. Button
 * records an optional target in the static Targets map, keyed by the button object. CutIn panels
 * start hidden and carry a one-shot clip whose final event calls DestroyMe. MainUi needs main to
 * be set, since the boss buttons target main.MainDMG.waveCtrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// シーン BGroup の UI: 画面上部の表示、カットイン、チュートリアル
public static partial class Scenes
{
	/// ボタンの onClick / EventTrigger が呼ぶ先 (ボタン自身やその親にないとき)
	public static readonly Dictionary<GameObject, Component> Targets = new Dictionary<GameObject, Component>();

	static GameObject Panel(string name, Transform parent, bool active = true)
	{
		GameObject go = Obj(name, parent, typeof(RectTransform));
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The target is registered before SetActive, so even a button that starts hidden has its
	/// entry. With no target, nothing is added.
	/// </summary>
	static GameObject Button(string name, Transform parent, string label, Component target = null, bool active = true)
	{
		GameObject b = Obj(name, parent, typeof(RectTransform));
		b.AddComponent<Image>();
		Label("label", b.transform, label);
		if (target != null) Targets[b] = target;
		b.SetActive(active);
		return b;
	}

	/// 出るとしばらくして自分を隠す演出 (クリップの最後に EffectAutoHide.DestroyMe)
	static GameObject CutIn(string name, Transform parent, string label, float seconds = 1.5f)
	{
		// With a null label, no label child is made. The DestroyMe event sits at the clip's end.
		// For example, the default 1.5 s gives an event at 1.5 s, and StageClearCutIn's 2 s gives
		// one at 2 s.
		GameObject c = Panel(name, parent, false);
		if (label != null) Label("label", c.transform, label);
		c.AddComponent<EffectAutoHide>();
		c.AddComponent<Animator>().clips.Add(new AnimationClip(name, seconds, false, Ev(seconds, "DestroyMe")));
		return c;
	}

	static void MainUi(UnityEngine.Camera uiCam)
	{
		GameObject go = Panel("MainUI", ui.transform);
		MainUI m = go.AddComponent<MainUI>();
		m.UICam = uiCam;
		m.tapEffect = Effect("TapEffect", 0.3f);
		// Damage and drop texts are templates. The damage text has font size 40.
		GameObject dmg = new GameObject("DMGText", typeof(RectTransform));
		dmg.AddComponent<Text>().fontSize = 40;
		dmg.AddComponent<DMGTextScript>();
		m.DMGTextObj = Engine.Prefab(dmg);
		GameObject drop = new GameObject("DropText", typeof(RectTransform));
		drop.AddComponent<Text>();
		drop.AddComponent<DropTextScript>();
		m.DropTextObj = Engine.Prefab(drop);
		GameObject up = new GameObject("UpMessage", typeof(RectTransform));
		UpMessageText ut = up.AddComponent<UpMessageText>();
		ut.mainText = Label("mainText", up.transform);
		ut.backImg = Ui<Image>("backImg", up.transform);
		((RectTransform)ut.backImg.transform).sizeDelta = new Vector2(600, 30);
		// The message is hidden before being made a template.
		up.SetActive(false);
		m.UpMessageObj = Engine.Prefab(up);
		m.UpMessageGroup = Panel("UpMessageGroup", go.transform).transform;

		m.CoinText = Label("CoinText", go.transform);
		m.CoinTextRect = (RectTransform)m.CoinText.transform;
		m.CoinImage = Panel("CoinImage", go.transform);
		// y = 880 is near the top edge of the canvas, which is at 960.
		Place(m.CoinImage, -250, 880);
		m.RelicObj = Panel("RelicObj", go.transform, false);
		m.RelicText = Label("RelicText", m.RelicObj.transform);
		m.RelicTextRect = (RectTransform)m.RelicText.transform;
		m.RelicImage = Panel("RelicImage", m.RelicObj.transform);
		// Each TimerView gets its own object as its only target. Relic sits at y = 800 and gem 60
		// below at 740.
		m.RelicObj.AddComponent<TimerView>().target = new[] { m.RelicObj };
		Place(m.RelicObj, 300, 800);
		m.GemObj = Panel("GemObj", go.transform, false);
		m.GemText = Label("GemText", m.GemObj.transform);
		m.GemTextRect = (RectTransform)m.GemText.transform;
		m.GemImage = Panel("GemImage", m.GemObj.transform);
		m.GemObj.AddComponent<TimerView>().target = new[] { m.GemObj };
		Place(m.GemObj, 300, 740);

		m.NowStageNo = Label("NowStageNo", go.transform);
		m.NowStageNo.fontSize = 26;
		m.NowStageNo.gameObject.AddComponent<BitmapFontScaler>().FontScale = 26;
		m.BossTime = Label("BossTime", go.transform).gameObject;
		m.BossTime.SetActive(false);
		// Both boss buttons start hidden and send their clicks to WaveControl through Targets.
		m.BossBtn01 = Button("BossBtn01", go.transform, "ボスに挑戦", main.MainDMG.waveCtrl, false);
		m.BossBtn02 = Button("BossBtn02", go.transform, "逃げる", main.MainDMG.waveCtrl, false);
		Wire(m);
		// BossTimebar starts at width 0, while both HP bars are 300 wide.
		m.EnemyHPbarbase.sizeDelta = new Vector2(300, 20);
		m.EnemyHPbar.sizeDelta = new Vector2(300, 20);
		m.BossTimebar.sizeDelta = new Vector2(0, 20);
	}

	/// 前面の演出 (FrontUI、CutInEffectControl)
	static void Front()
	{
		GameObject go = Panel("Front", ui.transform);
		FrontUI f = go.AddComponent<FrontUI>();
		f.MiniBossCutIn = CutIn("MiniBossCutIn", go.transform, "強敵出現！");
		f.BossCutIn = CutIn("BossCutIn", go.transform, "番長出現！");
		f.WhiteOutBg = Ui<Image>("WhiteOutBg", go.transform).gameObject;
		// The white-out starts fully transparent with raycastTarget off, so it does not block taps
		// while invisible.
		f.WhiteOutBg.GetComponent<Image>().color = new Color(1, 1, 1, 0);
		f.WhiteOutBg.GetComponent<Image>().raycastTarget = false;
		f.StageCTbg1 = Panel("StageCTbg1", go.transform);
		f.StageCTbg2 = Panel("StageCTbg2", go.transform);
		// x = ±700 lies outside the canvas's visible half-width of 600, so both backgrounds start
		// off screen.
		Place(f.StageCTbg1, -700, 0);
		Place(f.StageCTbg2, 700, 0);
		f.StageCTtext1 = Label("StageCTtext1", go.transform).gameObject;
		f.StageCTtext1.AddComponent<Outline>();
		f.StageCTtext2 = Label("StageCTtext2", go.transform).gameObject;
		// Both stage texts start transparent.
		foreach (GameObject t in new[] { f.StageCTtext1, f.StageCTtext2 }) t.GetComponent<Text>().color = new Color(1, 1, 1, 0);
		f.PrestageWhite = Panel("PrestageWhite", go.transform, false);
		f.PrestageHit = Panel("PrestageHit", go.transform, false);
		f.CutInGroup = Panel("CutInGroup", go.transform);
		GameObject cut = new GameObject("CutInBase", typeof(RectTransform));
		Wire(cut.AddComponent<CutInScript>());
		f.CutInBase = Engine.Prefab(cut);
		f.StageClearCutIn = CutIn("StageClearCutIn", go.transform, null, 2f);
		f.StageText = Label("StageText", f.StageClearCutIn.transform);

		GameObject ce = Panel("CutInEffect", ui.transform);
		CutInEffectControl c = ce.AddComponent<CutInEffectControl>();
		c.ArtifactCutIn = Panel("ArtifactCutIn", ce.transform, false);
		c.ArtifactImage = Ui<Image>("ArtifactImage", c.ArtifactCutIn.transform);
		c.ArtifactText = Label("ArtifactText", c.ArtifactCutIn.transform);
		// For each name, CutInEffectControl must have both an nameCutIn and an nameCutInUI field.
		// If either is missing, GetField returns null and SetValue throws.
		foreach (string n in new[] { "Erika", "Saki", "Azusa", "Ryou" })
		{
			typeof(CutInEffectControl).GetField(n + "CutIn").SetValue(c, CutIn(n + "CutIn", ce.transform, null));
			typeof(CutInEffectControl).GetField(n + "CutInUI").SetValue(c, CutIn(n + "CutInUI", ce.transform, null));
		}
	}

	static void Tutorial(UnderBtnScript under)
	{
		GameObject go = Panel("Tutorial", ui.transform);
		TutorialControl t = go.AddComponent<TutorialControl>();
		t.TutoUIAllBase = Panel("TutoUIAllBase", go.transform, false);
		t.TutoUIGroup = Panel("TutoUIGroup", t.TutoUIAllBase.transform).transform;
		string[] steps = {
			"画面をタップして敵を攻撃しよう", "バッジがたまったらレベルアップしよう", "ボスが出た！時間内に倒そう",
			"ボスに負けてしまった…レベルを上げて再挑戦しよう", "お弁当を届けてもらおう", "仲間を雇おう", "仲間が撤退してしまった…" };
		// Step i becomes TutoObj i, and all seven start hidden, so the order of steps is the index
		// order.
		t.TutoObj = steps.Select((s, i) => { GameObject o = Panel("TutoObj" + i, t.TutoUIGroup); Label("text", o.transform, s); o.SetActive(false); return o; }).ToArray();
		t.UBtnScript = under;
		Button("Close", t.TutoUIAllBase.transform, "閉じる");	// 押すと TutorialControl.CloseTutoUI
	}
}
