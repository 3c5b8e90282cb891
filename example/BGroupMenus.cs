/*
 * Builds the bottom menu: four tabs, each with a hidden scroll panel and a hidden plus panel, and
 * a button bar whose buttons carry a tab index and a proc name. It also builds templates for the
 * list rows and a popup group whose panels all start hidden. Item and Popup attach a script of the
 * given type and fill it. Item also fills fields by reflection on names like btn10 and
 * priceText10. The bar's UnderBtnScript is passed on to Tutorial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// シーン BGroup のメニュー: 下のタブとその項目、ポップアップ
public static partial class Scenes
{
	static void Menus()
	{
		GameObject go = Panel("UnderMenu", ui.transform);
		UnderMenuMain um = go.AddComponent<UnderMenuMain>();
		// tabs, procs and labels are parallel arrays. Index i gives the panels, the button label,
		// BtnProcNum and BtnProcName, so all three must keep the same length and order.
		string[] tabs = { "Player", "Hero", "Artifact", "Gem" };
		// Each tab panel starts hidden and gets one active ScrollMainBoard child.
		um.UIScrollObj = tabs.Select(t => Panel(t + "Menu", go.transform, false)).ToArray();
		um.ScrollMainBoard = um.UIScrollObj.Select(t => Panel("ScrollMainBoard", t.transform)).ToArray();
		um.UIPlusObj = tabs.Select(t => { GameObject p = Panel(t + "Plus", go.transform, false); Wire(p.AddComponent<MenuUIOtherView>()); return p; }).ToArray();
		um.btnSprite = Sprites("btn", 4);
		um.moneySprite = Sprites("money", 3);
		GameObject newMark = new GameObject("New", typeof(RectTransform));
		newMark.AddComponent<NewUIBase>();
		Label("label", newMark.transform, "NEW");
		// This is a template for a NEW marker with its own label.
		um.NewObj = Engine.Prefab(newMark);
		um.UIPlayerBase = Item<MenuUIBase>("UIPlayerBase");
		um.UISkillBase = Item<MenuUIBase>("UISkillBase");
		um.UIPreStageBase = Item<MenuUIBase>("UIPreStageBase");
		um.UIPreStageBase.GetComponent<MenuUIBase>().updText.gameObject.AddComponent<BitmapFontScaler>().FontScale = 22;
		um.UIHeroBase = Item<MenuUIHeroBase>("UIHeroBase");
		um.UIArtifcatBuy = Item<MenuUIArtifactBase>("UIArtifcatBuy");
		um.UIArtifcatBase = Item<MenuUIArtifactBase>("UIArtifcatBase");
		um.UIDiaSkillBase = Item<MenuUIDiaSkillBase>("UIDiaSkillBase");
		um.UIDiaBase = Item<MenuUIDiaBase>("UIDiaBase");

		GameObject bar = Panel("UnderBtn", ui.transform);
		UnderBtnScript ub = bar.AddComponent<UnderBtnScript>();
		string[] procs = { "ViewPlayerMenuUI", "ViewHeroMenuUI", "ViewArtifactMenuUI", "ViewGemMenuUI" };
		string[] labels = { "プレイヤー", "仲間", "心得", "ショップ" };
		// Each button registers um in Targets, so its clicks go to UnderMenuMain when neither the
		// button nor its parents handle them.
		ub.btnObj = tabs.Select((t, i) =>
		{
			GameObject b = Button(t + "Btn", bar.transform, labels[i], um);
			BtnScript bs = b.AddComponent<BtnScript>();
			bs.BtnSprite = Sprites(t + "Btn", 2);
			bs.BtnProcNum = i;
			bs.BtnProcName = procs[i];
			// x = −450 + 300·i gives −450, −150, 150 and 450, evenly spread across the 1200-wide
			// canvas. y = −900 is near its bottom edge at −960.
			Place(b, -450 + 300 * i, -900);
			return b;
		}).ToArray();
		// Tutorial is built here because it needs this bar's UnderBtnScript.
		Tutorial(ub);

		GameObject pop = Panel("Popup", ui.transform);
		PopupUIMain pm = pop.AddComponent<PopupUIMain>();
		// PopUpAllBase starts hidden, while PopUpGroup and each popup under it are active
		// children.
		pm.PopUpAllBase = Panel("PopUpAllBase", pop.transform, false);
		pm.PopUpGroup = Panel("PopUpGroup", pm.PopUpAllBase.transform).transform;
		pm.PlayerBase = Popup<PopPlayerBase>("PlayerBase", pm.PopUpGroup);
		pm.PSkillBase = Popup<PopPSkillBase>("PSkillBase", pm.PopUpGroup);
		pm.HeroBase = Popup<PopHeroBase>("HeroBase", pm.PopUpGroup);
		PopHeroBase ph = pm.HeroBase.GetComponent<PopHeroBase>();
		ph.skillobj = Enumerable.Range(0, 8).Select(i =>
		{
			// The eight skill panels need ph.skillparent to be set on PopHeroBase by the time this
			// runs.
			GameObject s = Panel("skill" + (i + 1), ph.skillparent.transform);
			Wire(s.AddComponent<PopHSkillBase>());
			return s;
		}).ToArray();
		pm.HSkillBase = Popup<PopHSkillBase>("HSkillBase", pm.PopUpGroup);
		pm.ArtifactBase = Popup<PopArtifactBase>("ArtifactBase", pm.PopUpGroup);
		pm.PreStageBase = Popup<PopPreStageBase>("PreStageBase", pm.PopUpGroup);
		pm.HReviveBase = Popup<PopHeroRevive>("HReviveBase", pm.PopUpGroup);
		pm.DiaBuyBase = Popup<PopDiaBuy>("DiaBuyBase", pm.PopUpGroup);
		// PreStageInfoBase is a plain text panel with no script.
		pm.PreStageInfoBase = Panel("PreStageInfoBase", pm.PopUpGroup, false);
		Label("text", pm.PreStageInfoBase.transform, "原点回帰：ステージと仲間をリセットしてグリットを獲得します（レベル600から）");
		// DiaSkillBase reuses the PopPSkillBase script type.
		pm.DiaSkillBase = Popup<PopPSkillBase>("DiaSkillBase", pm.PopUpGroup);
		pm.FairyBase = Popup<PopFairyBase>("FairyBase", pm.PopUpGroup);
		// 閉じるボタン (押すと親の CloseProc、無いものは PopupUIMain.ClosePopUp)
		foreach (Transform p in pm.PopUpGroup.Cast<Transform>().ToList())
			Button("Close", p, "閉じる");
	}

	/// 下メニューの項目のプレハブ (スクリプトと、そのフィールド名の子オブジェクト)。
	/// ×10 / ×100 のボタン btn10 / btn100 (画像と価格が子) は長押しか連打で出る
	static GameObject Item<T>(string name) where T : MonoBehaviour
	{
		GameObject item = new GameObject(name, typeof(RectTransform));
		((RectTransform)item.transform).sizeDelta = new Vector2(560, 110);
		T script = item.AddComponent<T>();
		foreach (string n in new[] { "10", "100" })
		{
			// A script without btn10 or btn100 gets no button for that count. A script that has
			// btnN must also have btnImageN and priceTextN, or SetValue throws.
			FieldInfo btn = typeof(T).GetField("btn" + n);
			if (btn == null) continue;
			GameObject b = Panel("btn" + n, item.transform, false);
			Label("label", b.transform, "×" + n);
			typeof(T).GetField("btnImage" + n).SetValue(script, Ui<Image>("btnImage" + n, b.transform));
			typeof(T).GetField("priceText" + n).SetValue(script, Label("priceText" + n, b.transform));
			btn.SetValue(script, b);
		}
		MenuUIHeroBase hero = script as MenuUIHeroBase;
		if (hero != null)
		{
			// A 40×40 template for a skill icon.
			GameObject icon = new GameObject("iconObj", typeof(RectTransform));
			((RectTransform)icon.transform).sizeDelta = new Vector2(40, 40);
			Wire(icon.AddComponent<MenuUIMiniSkillIcon>());
			hero.iconObj = Engine.Prefab(icon);
			hero.deathTime = Label("deathTime", item.transform).gameObject;
			// The death timer and cover start hidden, and BgImg is an empty array rather than
			// null.
			hero.deathTime.SetActive(false);
			hero.deathObjs = new[] { Panel("deathCover", item.transform, false) };
			hero.BgImg = new Image[0];
		}
		MenuUIArtifactBase art = script as MenuUIArtifactBase;
		if (art != null)
		{
			Wire(art);
			// btnImages holds just the single btnImage.
			art.btnImages = new[] { art.btnImage };
		}
		Wire(script);
		return Engine.Prefab(item);
	}

	static GameObject Popup<T>(string name, Transform parent) where T : MonoBehaviour
	{
		// The script is attached before the panel is hidden.
		GameObject p = Panel(name, parent);
		Wire(p.AddComponent<T>());
		p.SetActive(false);
		return p;
	}
}
