/*
 * Builds the BGroup scene in code. BGroup sets up two cameras and a UI root scaled by 0.25, then
 * calls the builders in a fixed order. Game must come first because it fills the static main, and
 * Field and MainUi read main.MainDMG.waveCtrl from it. Field builds the world-space play area
 * under the field root and creates enemy, drop and effect templates through Engine.Prefab. The
 * factories set the layer constants on those templates so that Field can end by turning off
 * heroine collisions layer by layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// シーン BGroup: ゲーム本体。フィールド (ワールド座標、メインカメラ) と UI (UI カメラ、1 px = 0.25 単位のキャンバス)
public static partial class Scenes
{
	/// フィールドをタップする画面上の点 (敵のいるあたり)
	public static Vector3 FieldTouchPoint() { return UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(0, -30, 0)); }

	/// <summary>
	/// These shared roots are set by BGroup, Game and Field. The builders in the other partial
	/// files parent their objects under field and ui, so those builders work only after these have
	/// been set.
	/// </summary>
	static GameObject game, field, ui;
	// レイヤー: 仲間のトリガーはお弁当箱とだけ当たる (Unity のレイヤー衝突マトリクスの代わり)
	const int DropLayer = 8, EnemyLayer = 9, HeroineLayer = 10, BentoLayer = 11;
	static MainGameControl main;

	static void BGroup()
	{
		// Targets is static and outlives a scene build. Clearing it first drops entries for
		// buttons from an earlier build before the new buttons register themselves.
		Targets.Clear();
		Camera(null).AddComponent<SetScreen>();
		// The UI camera is kept so that MainUi can hand its Camera component to MainUI.
		GameObject uiCam = Camera("UICamera");
		uiCam.AddComponent<SetScreenUICam>();
		ui = Obj("UI", null, typeof(RectTransform));
		// With a scale of 0.25, the 1200 × 1920 canvas covers 300 × 480 world units.
		ui.transform.localScale = new Vector3(0.25f, 0.25f, 1);
		((RectTransform)ui.transform).sizeDelta = new Vector2(1200, 1920);

		// Game must run before Field and MainUi, since both read main.MainDMG.waveCtrl.
		Game();
		Field();
		MainUi(uiCam.GetComponent<UnityEngine.Camera>());
		Front();
		SkillButtons();
		Menus();
		Top();
		Debugging();
	}

	/// ゲームの中心: MainGameControl と、シーン全体で一つずつのコントローラー
	static void Game()
	{
		game = Obj("GameMain");
		main = game.AddComponent<MainGameControl>();
		main.BGMAS = Obj("BGM", game.transform).AddComponent<AudioSource>();
		main.SEAS = Obj("SE", game.transform).AddComponent<AudioSource>();
		main.MainDMG = game.AddComponent<MainDMGControl>();
		// WaveControl lives on the game object and is reached only through MainDMG.waveCtrl. Field
		// stores the boss and chest templates on it, and MainUi makes it the target of the boss
		// buttons.
		main.MainDMG.waveCtrl = game.AddComponent<WaveControl>();
		Sound(game);
		game.AddComponent<BGMControl>().BGMs = Clips("bgm", 3);
		ImageDataBank bank = game.AddComponent<ImageDataBank>();
		// Reflection fills every public Sprite[] field of ImageDataBank. Each field's name and a
		// count go to Sprites: ArtifactImg gets ARTIFACTMAX, AchievementImg gets TROPHYMAX, a name
		// ending in Skill gets 16, and any other field gets 30. A new Sprite[] field is therefore
		// picked up without changing this loop.
		foreach (System.Reflection.FieldInfo f in typeof(ImageDataBank).GetFields())
			if (f.FieldType == typeof(Sprite[])) f.SetValue(bank, Sprites(f.Name, f.Name == "ArtifactImg" ? MainGameControl.ARTIFACTMAX : f.Name == "AchievementImg" ? MainGameControl.TROPHYMAX : f.Name.EndsWith("Skill") ? 16 : 30));
		game.AddComponent<BackGroundSaveControl>();
		game.AddComponent<RankingControl>();
		game.AddComponent<AdfurikunControl>();
		game.AddComponent<Prime31.GoogleIABEventListener>();
	}

	/// フィールド: 背景、地面、敵、ドロップ、仲間、プレイヤー
	static void Field()
	{
		field = Obj("Field");
		FieldMainControl fmc = field.AddComponent<FieldMainControl>();

		GameObject bg = Obj("BG", field.transform);
		BGMainControl bgc = bg.AddComponent<BGMainControl>();
		bgc.bg1 = Obj("bg1", bg.transform).AddComponent<SpriteRenderer>();
		bgc.bg2 = Obj("bg2", bg.transform).AddComponent<SpriteRenderer>();
		bgc.bg5 = Obj("bg5", bg.transform).AddComponent<SpriteRenderer>();
		bgc.bg4 = Renderers(bg, "bg4", 2);
		bgc.bg4a = Renderers(bg, "bg4a", 1);
		bgc.bg4b = Renderers(bg, "bg4b", 1);
		bgc.bg4c = Renderers(bg, "bg4c", 2);
		// bg3 is made as a template, not as a child of bg. bg3trans is a separate child transform.
		bgc.bg3 = Engine.Prefab(new GameObject("bg3", typeof(SpriteRenderer)));
		bgc.bg3trans = Obj("bg3trans", bg.transform).transform;
		fmc.bgGroupScript = bgc;

		fmc.EffectGroup = Obj("Effects", field.transform);
		fmc.DropItemStockParent = Obj("Drops", field.transform).transform;
		// Both effects last 0.5 s. In EffectPrefab, pick is at index 0 and retreat at index 1.
		GameObject pick = Effect("PickEffect", 0.5f), retreat = Effect("RetreatEffect", 0.5f);
		fmc.EffectPrefab = new[] { pick, retreat };
		fmc.CoinPrefab = Drop("Coin", typeof(DropItemScript));
		fmc.GemPrefab = Drop("Gem", typeof(DropItemOtherScript));
		fmc.RelicPrefab = Drop("Relic", typeof(DropItemOtherScript));

		GameObject ground = Obj("Ground", field.transform);
		ground.transform.localPosition = new Vector3(0, -55, 0);
		// The ground spans x −75..75 at y = −55. Drops fall with a gravity scale of 10, and their
		// layer still collides with it, because only HeroineLayer pairs are turned off at the end
		// of Field.
		ground.AddComponent<BoxCollider2D>().size = new Vector2(150, 10);
		GameObject floor = Obj("EnemyDestroyFloor", field.transform);
		floor.transform.localPosition = new Vector3(0, -160, 0);
		// This floor sits 105 units below the ground and is 600 units wide, wide enough to catch
		// what falls past the ground's edges.
		floor.AddComponent<BoxCollider2D>().size = new Vector2(600, 10);
		floor.AddComponent<EnemyDestroyToHide>();

		GameObject enemies = Obj("Enemies", field.transform);
		enemies.AddComponent<EnemyZakoControl>().ZakoPrefab = Zako();
		WaveControl wave = main.MainDMG.waveCtrl;
		wave.MiniBossPrefab = Boss("MiniBoss");
		wave.BossPrefab = new[] { Boss("Boss1"), Boss("Boss2") };
		// The gold chest starts as a plain Boss object. Heroines later adds its body and collider,
		// so Heroines must run after this assignment.
		wave.GoldChestPrefab = Boss("GoldChest");

		GameObject heroPos = Obj("HeroPos", field.transform);
		main.HeroPos = heroPos.AddComponent<HeroPosScript>();
		// The 30 slots form a grid of 6 columns by 5 rows. x = −60 + 20·(i mod 6) runs from −60 to
		// 40, and y = −40 − 4·(i / 6) runs from −40 to −56. For example, i = 13 lands at (−40,
		// −48). Every slot starts inactive.
		main.HeroPos.poslist = new GameObject[30];
		for (int i = 0; i < 30; i++)
		{
			GameObject h = Obj("Hero" + (i + 1), heroPos.transform);
			h.transform.localPosition = new Vector3(-60 + 20 * (i % 6), -40 - 4 * (i / 6), 0);
			h.AddComponent<SpriteRenderer>();
			h.AddComponent<HeroPrefabScript>().mainScript = h.AddComponent<HeroMainScript>();
			h.SetActive(false);
			main.HeroPos.poslist[i] = h;
		}
		Heroines(fmc);
		Player();
		// Layers 1–7 and 12 upward are left alone. Of the four layers defined here, only
		// BentoLayer still meets HeroineLayer.
		foreach (int layer in new[] { 0, DropLayer, EnemyLayer, HeroineLayer }) Physics2D.IgnoreLayerCollision(HeroineLayer, layer);
	}

	static SpriteRenderer[] Renderers(GameObject parent, string name, int n)
	{
		// Makes n children, each with its own SpriteRenderer. For example, "bg4" with n = 2 gives
		// bg4_0 and bg4_1.
		return Enumerable.Range(0, n).Select(i => Obj(name + "_" + i, parent.transform).AddComponent<SpriteRenderer>()).ToArray();
	}

	/// しばらくすると消えるエフェクトのプレハブ
	static GameObject Effect(string name, float seconds)
	{
		GameObject e = new GameObject(name, typeof(SpriteRenderer));
		ParticleSystem ps = e.AddComponent<ParticleSystem>();
		ps.duration = seconds;
		ParticleAutoDestroy d = e.AddComponent<ParticleAutoDestroy>();
		d.PSmain = ps;
		// SubPS is given an empty array rather than being left null.
		d.SubPS = new GameObject[0];
		return Engine.Prefab(e);
	}

	static GameObject Drop(string name, Type script)
	{
		GameObject d = new GameObject(name, typeof(SpriteRenderer));
		// The drop is a dynamic body with gravity scale 10 and an 8×8 box. The caller picks the
		// script: DropItemScript for coins, DropItemOtherScript for gems and relics.
		d.AddComponent<Rigidbody2D>().gravityScale = 10;
		d.AddComponent<BoxCollider2D>().size = new Vector2(8, 8);
		d.AddComponent(script);
		d.layer = DropLayer;
		return Engine.Prefab(d);
	}

	static AnimationEvent Ev(float time, string func, int i = 0)
	{
		return new AnimationEvent { time = time, functionName = func, intParameter = i };
	}

	static GameObject Zako()
	{
		GameObject zako = new GameObject("Zako");
		// The body starts kinematic with a disabled 30×40 collider, so it neither falls nor
		// collides until other code switches these on. Gravity scale 10 applies only once the body
		// is dynamic.
		Rigidbody2D rb = zako.AddComponent<Rigidbody2D>();
		rb.isKinematic = true;
		rb.gravityScale = 10;
		BoxCollider2D col = zako.AddComponent<BoxCollider2D>();
		col.size = new Vector2(30, 40);
		col.enabled = false;
		EnemyZakoMain zm = zako.AddComponent<EnemyZakoMain>();
		GameObject anim = Obj("anim", zako.transform);
		zm.mainAnim = anim.AddComponent<Animator>();
		anim.AddComponent<EnemyZakoAnimControl>().EnemyZakoMainObject = zako;
		zm.bodySprite = Obj("body", anim.transform).AddComponent<SpriteRenderer>();
		zm.weaponSprite = Obj("weapon", anim.transform).AddComponent<SpriteRenderer>();
		// There are three faces, face0 to face2. The ChangeFace events from EnemyClips pass 0, 1
		// and 2, the same range.
		zm.FaceSpriteObj = Enumerable.Range(0, 3).Select(i => Obj("face" + i, anim.transform, typeof(SpriteRenderer))).ToArray();
		EnemyClips(zm.mainAnim, "wait1", "wait2");
		zako.layer = EnemyLayer;
		return Engine.Prefab(zako);
	}

	static GameObject Boss(string name)
	{
		GameObject boss = new GameObject(name);
		EnemyBossMain bm = boss.AddComponent<EnemyBossMain>();
		GameObject anim = Obj("anim", boss.transform);
		bm.mainAnim = anim.AddComponent<Animator>();
		anim.AddComponent<EnemyBossAnimControl>().EnemyBossMainObject = boss;
		bm.allSprite = new[] { Obj("body", anim.transform).AddComponent<SpriteRenderer>() };
		bm.FaceSpriteObj = Enumerable.Range(0, 3).Select(i => Obj("face" + i, anim.transform, typeof(SpriteRenderer))).ToArray();
		EnemyClips(bm.mainAnim, "wait");
		boss.layer = EnemyLayer;
		return Engine.Prefab(boss);
	}

	static void EnemyClips(Animator a, params string[] waits)
	{
		// Wait clips are 1 s loops. Damage is 0.3 s: it sets face 1 at the start and face 0 at the
		// end, so the face resets once the hit is over. Dead sets face 2 and does not loop.
		foreach (string w in waits) a.clips.Add(new AnimationClip(w, 1f, true));
		a.clips.Add(new AnimationClip("damage", 0.3f, false, Ev(0, "ChangeFace", 1), Ev(0.3f, "ChangeFace", 0)));
		a.clips.Add(new AnimationClip("dead", 1f, false, Ev(0, "ChangeFace", 2)));
	}
}
