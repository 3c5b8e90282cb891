using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// シーン BGroup のフィールドの出来事: ヒロインたち、お弁当の道筋、くす玉
public static partial class Scenes
{
	/// 三人のヒロイン (咲・梓・えりか) とお弁当の道筋、くす玉
	static void Heroines(FieldMainControl fmc)
	{
		GameObject route = Obj("BentoRoute", field.transform);
		BentoRouteScript rs = route.AddComponent<BentoRouteScript>();
		Wire(rs);
		Place(rs.startpos, -90, -35); Place(rs.anotherstartpos, 90, -35); Place(rs.anotherstartpos2, 95, -35);
		Place(rs.triggerpos, 0, -20); Place(rs.erikapos, -45, -35); Place(rs.sakipos, -25, -35); Place(rs.azusapos, 25, -35);
		Place(rs.sakibentopos, -25, -10); Place(rs.azusabentopos, 25, -10);
		fmc.BentoRouteGroup = route;

		HSakiControl saki = Heroine<HSakiControl>("Saki", -25);
		saki.images = new[] { saki.mainObj.GetComponent<SpriteRenderer>() };
		saki.UseAnimClip = HeroineClips(saki.mainAnim, "saki", 8);
		saki.skillAnimClip = Clip(saki.mainAnim, "saki_skill", 1f, false);
		saki.mainColl = saki.mainObj.AddComponent<BoxCollider2D>();
		saki.mainColl.isTrigger = true;
		fmc.MainSakiScript = saki;

		HAzusaControl azusa = Heroine<HAzusaControl>("Azusa", 25);
		azusa.images = new[] { azusa.mainObj.GetComponent<SpriteRenderer>() };
		azusa.UseAnimClip = HeroineClips(azusa.mainAnim, "azusa", 8);
		azusa.skillDefAnimClip = azusa.UseAnimClip[0];
		azusa.skillAnimClip = Clip(azusa.mainAnim, "azusa_skill", 1f, true);
		azusa.mainColl = azusa.mainObj.AddComponent<BoxCollider2D>();
		azusa.mainColl.isTrigger = true;
		fmc.MainAzusaScript = azusa;

		HErikaControl erika = Heroine<HErikaControl>("Erika", -45);
		erika.animList = HeroineClips(erika.mainAnim, "erika", 11);
		erika.skillDefAnimClip = erika.animList[0];
		erika.skillAnimClip = Clip(erika.mainAnim, "erika_skill", 1f, true);
		fmc.MainErikaScript = erika;

		GameObject kusudama = Obj("Kusudama", field.transform);
		KusudamaControl kc = kusudama.AddComponent<KusudamaControl>();
		kc.mainObj = Obj("mainObj", kusudama.transform, typeof(SpriteRenderer));
		kc.coinPos = Obj("coinPos", kusudama.transform);
		kc.mainAnim = kusudama.AddComponent<Animator>();
		kc.animList = new[] { Clip(kc.mainAnim, "kusudama", 2f, false, (1.5f, "KusudamaEnd")) };
		kusudama.SetActive(false);
	}

	static void Place(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y, 0); }

	static T Heroine<T>(string name, float x) where T : MonoBehaviour
	{
		GameObject root = Obj(name, field.transform);
		T h = root.AddComponent<T>();
		GameObject body = Obj("mainObj", root.transform, typeof(SpriteRenderer));
		body.transform.localPosition = new Vector3(x, -35, 0);
		Animator anim = body.AddComponent<Animator>();
		typeof(T).GetField("mainObj").SetValue(h, body);
		typeof(T).GetField("mainAnim").SetValue(h, anim);
		typeof(T).GetField("skillOnOffObj").SetValue(h, new[] { Obj("skillEffect", body.transform) });
		((GameObject[])typeof(T).GetField("skillOnOffObj").GetValue(h))[0].SetActive(false);
		return h;
	}

	static AnimationClip[] HeroineClips(Animator anim, string name, int n)
	{
		return Enumerable.Range(0, n).Select(i => Clip(anim, name + i, 1f, i == 0)).ToArray();
	}
}
