/*
 * Builds, under the field root, the heroines, the bento route markers, the bento and bento box
 * templates, the kusudama, and the gold chest's physics. Saki and Azusa go through the generic
 * Heroine, which fills their script fields by reflection. Erika is built by hand because her root,
 * not a child, carries the Animator. Clips come from Clip with optional (time, event) pairs that
 * the attached scripts receive. The code reads field and main and modifies GoldChestPrefab, so it
 * runs from Field after those are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// シーン BGroup のフィールドの出来事: ヒロインたち、お弁当の道筋、くす玉、宝箱
public static partial class Scenes
{
	/// 三人のヒロイン (咲・梓・えりか) とお弁当の道筋、お弁当のプレハブ、くす玉、宝箱。
	/// お弁当の道筋はフィールドの座標 (原点、倍率 1) で、お弁当の地面は y = 0 (BentoShot.deletey が -0.8):
	/// えりかが左の外 (startpos) へ歩いて行き、お弁当を持ったえりか (BentoMainControl) が triggerpos まで来て投げる。
	/// 咲は右 (anotherstartpos から sakibentopos)、梓は左 (anotherstartpos2 から azusabentopos) で打ち返す
	static void Heroines(FieldMainControl fmc)
	{
		GameObject route = Obj("BentoRoute", field.transform);
		BentoRouteScript rs = route.AddComponent<BentoRouteScript>();
		// Place writes to the transforms of the marker objects on rs, so these must exist before
		// the Place calls.
		Wire(rs);
		Place(rs.startpos, -90, 8); Place(rs.anotherstartpos, 85, 8); Place(rs.anotherstartpos2, -85, 8);
		// erikapos, sakipos and azusapos use y = −35 and x = −45, −25 and 25. These match where
		// Heroine and the Erika root put the figures, so change them together.
		Place(rs.triggerpos, -65, 8); Place(rs.erikapos, -45, -35); Place(rs.sakipos, -25, -35); Place(rs.azusapos, 25, -35);
		Place(rs.sakibentopos, 20, 8); Place(rs.azusabentopos, -20, 8);
		fmc.BentoRouteGroup = route;

		// 咲と梓: 姿 (mainObj) が歩き、そのトリガーでお弁当を打ち返す
		HSakiControl saki = Heroine<HSakiControl>("Saki", -25);
		// Array order is the index the control reads. Wait, walk and stand loop; the rest play
		// once.
		saki.UseAnimClip = HeroineClips(saki.mainAnim, "saki", "wait", "walk", "stand", "hit", "miss", "get", "6", "7");
		// Saki's skill clip plays once, while Azusa's and Erika's loop.
		saki.skillAnimClip = Clip(saki.mainAnim, "saki_skill", 1f, false);
		fmc.MainSakiScript = saki;

		HAzusaControl azusa = Heroine<HAzusaControl>("Azusa", 25);
		azusa.UseAnimClip = HeroineClips(azusa.mainAnim, "azusa", "wait", "walk", "stand", "hit", "miss", "get", "6", "7");
		// Azusa's default clip after a skill is her wait clip at index 0.
		azusa.skillDefAnimClip = azusa.UseAnimClip[0];
		azusa.skillAnimClip = Clip(azusa.mainAnim, "azusa_skill", 1f, true);
		fmc.MainAzusaScript = azusa;

		// えりか: 自分 (と Animator) が歩き、mainObj は姿。クリップのイベント MoveStart (animList[9] のイベントは BGroupSkills)
		GameObject eroot = Obj("Erika", field.transform);
		// The root starts at (−45, −35), the same point as rs.erikapos.
		Place(eroot, -45, -35);
		HErikaControl erika = eroot.AddComponent<HErikaControl>();
		erika.mainObj = Obj("mainObj", eroot.transform, typeof(SpriteRenderer));
		// The Animator is on the root, not on mainObj, so Erika's clips act on the whole root.
		erika.mainAnim = eroot.AddComponent<Animator>();
		AnimationClip ewait = Clip(erika.mainAnim, "erika_wait", 1f, true);
		// animList indices run 0 to 10. Index 0 fires MoveStart at its 0.5 s end, index 5 is the
		// same clip object as skillDefAnimClip, and index 9 is the attack clip.
		erika.animList = new[] {
			Clip(erika.mainAnim, "erika_start", 0.5f, false, (0.5f, "MoveStart")),
			Clip(erika.mainAnim, "erika1", 1f, false), Clip(erika.mainAnim, "erika2", 1f, false), Clip(erika.mainAnim, "erika3", 1f, false),
			Clip(erika.mainAnim, "erika_back", 1f, true), ewait, Clip(erika.mainAnim, "erika_cheer", 1f, false),
			Clip(erika.mainAnim, "erika7", 1f, false), Clip(erika.mainAnim, "erika8", 1f, false),
			Clip(erika.mainAnim, "erika_attack", 1f, false),
			Clip(erika.mainAnim, "erika_walkin", 1f, true) };
		erika.skillDefAnimClip = ewait;
		erika.skillAnimClip = Clip(erika.mainAnim, "erika_skill", 1f, true);
		erika.skillOnOffObj = new[] { Obj("skillEffect", eroot.transform) };
		// The skill effect starts hidden.
		erika.skillOnOffObj[0].SetActive(false);
		fmc.MainErikaScript = erika;

		fmc.BentoPrefab = BentoPrefab();
		fmc.BentoBoxPrefab = BentoBoxPrefab();

		// くす玉: 待ちのクリップが既定。割れるクリップの最後に KusudamaEnd
		GameObject kusudama = Obj("Kusudama", field.transform);
		// The kusudama hangs at y = 60. coinPos, 10 below it, ends up at (0, 50) in field
		// coordinates.
		Place(kusudama, 0, 60);
		KusudamaControl kc = kusudama.AddComponent<KusudamaControl>();
		kc.mainObj = Obj("mainObj", kusudama.transform, typeof(SpriteRenderer));
		// The visible body starts hidden and only the root is active.
		kc.mainObj.SetActive(false);
		kc.coinPos = Obj("coinPos", kusudama.transform);
		Place(kc.coinPos, 0, -10);
		kc.mainAnim = kusudama.AddComponent<Animator>();
		kc.animList = new[] { Clip(kc.mainAnim, "kusudama_wait", 1f, true), Clip(kc.mainAnim, "kusudama", 2f, false, (1.5f, "KusudamaEnd")) };
		fmc.KusudamaScript = kc;

		// 宝箱 (WaveControl の GoldChestPrefab): 倒すと跳ねて、地面に落ちると ChestMainControl がバッジにする
		GameObject chest = main.MainDMG.waveCtrl.GoldChestPrefab;
		Rigidbody2D crb = chest.AddComponent<Rigidbody2D>();
		// This is the same pattern as Zako: kinematic and gravity scale 10, with a 20×20 collider
		// that starts disabled.
		crb.isKinematic = true;
		crb.gravityScale = 10;
		BoxCollider2D ccol = chest.AddComponent<BoxCollider2D>();
		ccol.size = new Vector2(20, 20);
		ccol.enabled = false;
		chest.AddComponent<ChestMainControl>();
	}

	/// <summary>
	/// Sets the local position, relative to the parent, with z = 0.
	/// </summary>
	static void Place(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y, 0); }

	/// 咲・梓: スクリプトと Rigidbody2D (動かない) の下に、動く姿 mainObj (Animator、お弁当を打ち返すトリガー、スキルの演出)。
	/// Unity ではトリガーの知らせが Rigidbody2D の付いた親のスクリプトにも届く
	static T Heroine<T>(string name, float x) where T : MonoBehaviour
	{
		// The root gets T and a kinematic body. The child mainObj goes on HeroineLayer at (x, −35)
		// with an 8×16 trigger.
		GameObject root = Obj(name, field.transform);
		T h = root.AddComponent<T>();
		root.AddComponent<Rigidbody2D>().isKinematic = true;
		GameObject body = Obj("mainObj", root.transform, typeof(SpriteRenderer));
		body.layer = HeroineLayer;
		Place(body, x, -35);
		BoxCollider2D coll = body.AddComponent<BoxCollider2D>();
		coll.size = new Vector2(8, 16);
		coll.isTrigger = true;
		// T must have public fields named mainObj, mainAnim, mainColl, images and skillOnOffObj.
		// For any missing name, GetField returns null and SetValue throws.
		typeof(T).GetField("mainObj").SetValue(h, body);
		typeof(T).GetField("mainAnim").SetValue(h, body.AddComponent<Animator>());
		typeof(T).GetField("mainColl").SetValue(h, coll);
		typeof(T).GetField("images").SetValue(h, new[] { body.GetComponent<SpriteRenderer>() });
		GameObject effect = Obj("skillEffect", body.transform);
		effect.SetActive(false);
		typeof(T).GetField("skillOnOffObj").SetValue(h, new[] { effect });
		return h;
	}

	/// 最初が待ち (既定のステート、繰り返し)、歩きも繰り返し
	static AnimationClip[] HeroineClips(Animator anim, string name, params string[] clips)
	{
		// Each clip is named name_c and lasts 1 s. For example, "saki" with "hit" gives saki_hit.
		return clips.Select(c => Clip(anim, name + "_" + c, 1f, c == "wait" || c == "walk" || c == "stand")).ToArray();
	}

	/// お弁当を持ったえりか: 歩いて来て、投げるクリップのイベント BentoShot (BentoAnimControl → FieldMainControl.PutBento)
	static GameObject BentoPrefab()
	{
		GameObject b = new GameObject("Bento", typeof(SpriteRenderer));
		// In animList, index 3 is the throw, and it fires BentoShot at 0.3 s.
		BentoMainControl bm = b.AddComponent<BentoMainControl>();
		GameObject anim = Obj("anim", b.transform);
		bm.mainAnim = anim.AddComponent<Animator>();
		anim.AddComponent<BentoAnimControl>().mainObj = b;
		bm.animList = new[] {
			Clip(bm.mainAnim, "bento_wait", 1f, true), Clip(bm.mainAnim, "bento1", 1f, false), Clip(bm.mainAnim, "bento_walk", 1f, true),
			Clip(bm.mainAnim, "bento_throw", 1f, false, (0.3f, "BentoShot")), Clip(bm.mainAnim, "bento_back", 1f, true) };
		bm.BentoShotPosObj = Obj("BentoShotPos", b.transform);
		// The throw origin is 5 right and 4 up from the bento figure.
		Place(bm.BentoShotPosObj, 5, 4);
		bm.skillOnOffObj = new[] { Obj("skillEffect", b.transform) };
		bm.skillOnOffObj[0].SetActive(false);
		return Engine.Prefab(b);
	}

	/// 投げるお弁当箱: トリガー (咲・梓が打ち返す、指で触る)、飛ぶ・開く・落ちるクリップ (落ちたら最後に ResetData)
	static GameObject BentoBoxPrefab()
	{
		GameObject box = new GameObject("BentoBox");
		// BentoLayer is the one layer the heroine triggers still meet.
		box.layer = BentoLayer;
		BentoShot bs = box.AddComponent<BentoShot>();
		BoxCollider2D col = box.AddComponent<BoxCollider2D>();
		col.size = new Vector2(8, 8);
		// The box has no Rigidbody2D of its own. The kinematic bodies on the heroine roots supply
		// the body that a 2D trigger pair needs.
		col.isTrigger = true;
		bs.mainAnim = box.AddComponent<Animator>();
		bs.AnimList = new[] { Clip(bs.mainAnim, "box_fly", 0.5f, true), Clip(bs.mainAnim, "box_open", 0.5f, false),
			Clip(bs.mainAnim, "box_land", 1f, false, (1f, "ResetData")) };
		bs.BoxImage = Obj("BoxImage", box.transform, typeof(SpriteRenderer));
		bs.xlong = 1f;	// 横へはねらった分だけ進み、setParabola の行き先 (x 58..66) に落ちる
		bs.firstImg = new Sprite("bento");
		// The first sprite is shown from the start.
		bs.BoxImage.GetComponent<SpriteRenderer>().sprite = bs.firstImg;
		bs.particleObj = new[] { Obj("particle", box.transform) };
		Obj("label", box.transform).AddComponent<TextMesh>().text = "お弁当";
		return Engine.Prefab(box);
	}
}
