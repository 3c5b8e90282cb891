/*
 * Builds the BGroup player, its skill effects and the six skill buttons, and connects animation
 * events to the scripts that handle them. Player must run before SkillButtons because Player
 * creates skillMain, the static that SkillButtons fills. Player also expects the field object to
 * hold Saki, Azusa and Erika already. Events are routed by Relay and RelayEvents: these put an
 * AnimFuncScript on the animated object, store each target method name in one of its sendFunc
 * fields, and return clip events that call AnimFunc with the slot number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// シーン BGroup のプレイヤーとスキル: 主人公の演出、スキルボタン
public static partial class Scenes
{
	/// 主人公: 通常の姿、原点回帰の演出、スキル 1〜6 の演出
	static void Player()
	{
		GameObject player = Obj("Player", field.transform);
		player.transform.localPosition = new Vector3(0, -35, 0);
		PlayerMainControl pc = player.AddComponent<PlayerMainControl>();
		// Wire fills the still-empty reference fields with new children named after them, which is
		// where prestageObj and skill1Obj to skill6Obj come from before the next line hides them.
		Wire(pc);
		foreach (GameObject o in new[] { pc.prestageObj, pc.skill1Obj, pc.skill2Obj, pc.skill3Obj, pc.skill4Obj, pc.skill5Obj, pc.skill6Obj }) o.SetActive(false);
		// 原点回帰の演出が終わると MainGameControl.EndPreStage (アニメーションイベントの中継)
		Relay(pc.prestageObj, game, 3f, (2.9f, 0, "EndPreStage"));
		// EffectAutoHide is added first, and GetComponent then finds the Animator that Relay just
		// made. Its first clip gains DestroyMe at 3 s, the clip's full length, after EndPreStage
		// at 2.9 s.
		pc.prestageObj.AddComponent<EffectAutoHide>().GetComponent<Animator>().clips[0].events.Add(Ev(3f, "DestroyMe"));	// 最後に隠れる (次の原点回帰で頭から)
		// skillMain gets the player script here; SkillButtons reads skillMain later, so it must
		// already be set.
		skillMain = Obj("SkillMain", player.transform).AddComponent<SkillMainControl>();
		skillMain.PlayerScript = pc;
		// スキル 1: 咲の攻撃。ダメージ、終わり、演出の終わり
		Relay(pc.skill1Obj, skillMain.gameObject, 1.5f, (0.6f, 0, "SKill1DamageFunc"), (1.0f, 1, "SKill1DamageEnd"), (1.4f, 2, "Skill1AnimEnd"));
		// Find returns null when the child is missing, and GetComponent would then throw, so the
		// heroines must be built under field before this runs.
		skillMain.SakiScript = field.transform.Find("Saki").GetComponent<HSakiControl>();
		skillMain.AzusaScript = field.transform.Find("Azusa").GetComponent<HAzusaControl>();
		skillMain.ErikaScript = field.transform.Find("Erika").GetComponent<HErikaControl>();
		HeroineSkillEvents(skillMain.SakiScript, skillMain.ErikaScript);
	}

	/// ヒロインのスキルのクリップのイベント: 咲の一撃の絵の終わり (Skill1DrawFuncEnd、姿の Animator から本人へ中継)、
	/// えりかの猛攻 (Bポイントスキル 2) の一撃 (GemSkillAttack) と終わり (GemSkillEnd)
	static void HeroineSkillEvents(HSakiControl saki, HErikaControl erika)
	{
		// Erika's clip is taken from index 9 of animList, so that list needs at least ten entries.
		AnimationClip draw = saki.skillAnimClip, attack = erika.animList[9];
		// The relay sits on the object holding Saki's Animator and targets Saki's own object. Its
		// single event fires at the draw clip's own length.
		draw.events.AddRange(RelayEvents(saki.mainAnim.gameObject, saki.gameObject, (draw.length, 0, "Skill1DrawFuncEnd")));
		// These two events go straight onto Erika's clip with no relay: the hit at half the clip's
		// length and the end at its full length. For example, a 2 s clip hits at 1 s.
		attack.events.Add(Ev(attack.length / 2, "GemSkillAttack"));
		attack.events.Add(Ev(attack.length, "GemSkillEnd"));
	}

	/// <summary>
	/// Shared state: Player creates it, and SkillButtons fills its skillBtn array.
	/// </summary>
	static SkillMainControl skillMain;

	/// スキルボタン 1〜6 (押すと SkillMainControl.SkillUseCheck)
	static void SkillButtons()
	{
		GameObject btns = Panel("SkillBtns", ui.transform);
		// There are six slots, and index i holds the button for skill number i + 1.
		skillMain.skillBtn = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject b = Panel("Skill" + (i + 1), btns.transform, false);
			SkillBtnControl sb = b.AddComponent<SkillBtnControl>();
			sb.skillno = i + 1;
			Wire(sb);
			// Host.Click adds Targets entries to its candidate list, so this mapping lets a click
			// on a skill button reach SkillMainControl methods.
			Targets[b] = skillMain;
			skillMain.skillBtn[i] = b;
		}
	}

	/// AnimFuncScript: クリップのイベント AnimFunc(n) を targetObj の sendFunc / sendFunc2 / sendFunc3 へ送る
	static void Relay(GameObject go, GameObject target, float length, params (float time, int type, string func)[] events)
	{
		// The clip is non-looping and named after the object. It carries the relay events and is
		// added to a new Animator on go.
		go.AddComponent<Animator>().clips.Add(new AnimationClip(go.name, length, false, RelayEvents(go, target, events)));
	}

	static AnimationEvent[] RelayEvents(GameObject go, GameObject target, params (float time, int type, string func)[] events)
	{
		AnimFuncScript relay = go.AddComponent<AnimFuncScript>();
		relay.targetObj = target;
		foreach (var e in events)
			typeof(AnimFuncScript).GetField(e.type == 0 ? "sendFunc" : "sendFunc" + (e.type + 1)).SetValue(relay, e.func);
		// Each event is made by Ev at its time for AnimFunc, with the same slot number that chose
		// the field above.
		return events.Select(e => Ev(e.time, "AnimFunc", e.type)).ToArray();
	}
}
