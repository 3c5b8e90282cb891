/*
 * Checks the bottom menus of a running game by pressing their item buttons through Host click
 * commands. It covers player levels in steps of 1, 10 and 100, player skills, hiring, levelling
 * and evolving the heroine, buying, levelling and returning an artifact, the level-600 restart,
 * the heroine's retreat and return, and buttons that stay off without badges. Most tests call
 * AllTabs, which ends the tutorial from the debug panel and then sets the badge count directly.
 * The path constants name the list items and popups the clicks go to, and Line reads one value
 * from the text that Show prints.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// 下メニュー: プレイヤーのレベルとスキル、仲間、心得、原点回帰、仲間の撤退と復帰 (項目のボタンを押して)
public class MenuTests
{
	const string Player = "UI/UnderMenu/PlayerMenu/ScrollMainBoard/UIPlayerBase(Clone)";
	/// <summary>
	/// The [n] suffix picks one of several clones with the same name, counting from 0, as the
	/// artifact items built with id - 1 show.
	/// </summary>
	const string Skill1 = "UI/UnderMenu/PlayerMenu/ScrollMainBoard/UISkillBase(Clone)[0]";
	const string PreStage = "UI/UnderMenu/PlayerMenu/ScrollMainBoard/UIPreStageBase(Clone)";
	const string Hero1 = "UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0]";
	const string Arts = "UI/UnderMenu/ArtifactMenu/ScrollMainBoard/";
	const string ArtBuy = Arts + "UIArtifcatBuy(Clone)";
	const string Pop = "UI/Popup/PopUpAllBase/PopUpGroup/";

	static string Line(string screen, string path)
	{
		foreach (string l in screen.Split('\n')) if (l.StartsWith(path + ": ")) return l.Substring(path.Length + 2).Trim();
		return null;
	}

	/// 項目のボタンを押して離す (n: "", "10", "100")
	static void Press(GameSession s, string item, string n = "") { s.Run("click " + item + " BtnClick" + n, "click " + item + " BtnUp" + n); }

	/// 長押しで ×10 / ×100 のボタンを出す
	static void LongPress(GameSession s, string item) { s.Run("click " + item + " BtnClick", "wait 0.3"); }

	/// チュートリアルを終えて (デバッグパネル) 下のタブを全部出し、バッジを持たせる
	static MainGameControl AllTabs(GameSession s, BigCalNum coin)
	{
		// The badge count is set after the tutorial ends, replacing whatever the game held.
		s.Run("click UI/Debug/baseObj/TutoEnd TutoEnd", "wait 1");
		MainGameControl.self.coin = coin;
		return MainGameControl.self;
	}

	static void HireHeroine(GameSession s)
	{
		s.Run("click UI/UnderBtn/HeroBtn OnclickUnderBtn");
		Press(s, Hero1);
	}

	[Fact]
	public void PlayerLevelRisesBy1And10And100AndTapDamageWithIt()
	{
		using (GameSession s = GameSession.Started())
		{
			// 40 taps and 6 seconds earn the badges for the first level up.
			s.Run("tap 40", "wait 6", "click UI/UnderBtn/PlayerBtn OnclickUnderBtn");
			MainGameControl m = MainGameControl.self;
			BigCalNum coin = m.coin, dmg = m.playerMainData.nowDPS;
			Press(s, Player);
			Assert.Equal(2, m.playerMainData.lv);
			Assert.True(m.coin < coin && m.playerMainData.nowDPS > dmg);
			Assert.Equal("Lv.<color=#44ccee>2</color>", Line(s.Show(Player), Player + "/levelText"));

			// BigCalNum(1, 12) is 10^12 badges, enough for the 10 and 100 steps that follow:
			// levels 2 → 12 → 112.
			m.coin = new BigCalNum(1, 12);
			s.Run("click UI/UnderBtn/PlayerBtn OnclickUnderBtn", "click UI/UnderBtn/PlayerBtn OnclickUnderBtn");
			LongPress(s, Player);
			Assert.True(Engine.Find(Player + "/btn10").activeSelf && Engine.Find(Player + "/btn100").activeSelf);
			Press(s, Player, "10");
			Assert.Equal(12, m.playerMainData.lv);
			dmg = m.playerMainData.nowDPS;
			Press(s, Player, "100");
			Assert.Equal(112, m.playerMainData.lv);
			Assert.True(m.playerMainData.nowDPS > dmg);
			// MyDPS must show nowDPS in its ConvertString form.
			Assert.Equal(BigCalNum.ConvertString(m.playerMainData.nowDPS), Line(s.Show("UI/MainUI"), "UI/MainUI/MyDPS"));

			// BgClick on an item opens its detail popup, where the level text has the same form.
			s.Run("click " + Player + " BgClick");
			Assert.Equal("Lv.<color=#44ccee>112</color>", Line(s.Show(Pop + "PlayerBase"), Pop + "PlayerBase/levelText"));
		}
	}

	[Fact]
	public void PlayerSkillUnlocksWithAMessageAndLevelsUp()
	{
		using (GameSession s = GameSession.Started())
		{
			MainGameControl m = AllTabs(s, new BigCalNum(1, 12));
			// Level 50 is set directly and 0.1 seconds pass before the player tab opens. The tab
			// then carries a NEW mark of type 1, which is gone 0.1 s after the skill is unlocked.
			m.playerMainData.lv = 50;
			s.Run("wait 0.1", "click UI/UnderBtn/PlayerBtn OnclickUnderBtn");
			Assert.Contains(NewMarks(), t => t == 1);
			Press(s, Skill1);
			Assert.Equal(1, m.playerSkillData[1].lv);
			Assert.Contains("スキル「モチベ全開」をアンロックしました", s.Show("UI/MainUI/UpMessageGroup"));
			s.Run("wait 0.1");
			Assert.DoesNotContain(NewMarks(), t => t == 1);

			BigCalNum cal = m.playerSkillData[1].cal;
			Press(s, Skill1);
			Assert.Equal(2, m.playerSkillData[1].lv);
			// Level 2's cal is 1.5 times level 1's, compared as printed strings, so differences
			// hidden by the two-decimal format don't count.
			Assert.Equal(BigCalNum.ConvertString(cal * 1.5f), BigCalNum.ConvertString(m.playerSkillData[1].cal));
			s.Run("click " + Skill1 + " BgClick");
			string pop = s.Show(Pop + "PSkillBase");
			Assert.Equal("Lv.<color=#44ccee>2</color>", Line(pop, Pop + "PSkillBase/levelText"));
			Assert.Equal(m.playerSkillData[1].info, Line(pop, Pop + "PSkillBase/infoText"));
		}
	}

	/// 下のボタンの NEW (NewUIBase.type 1: プレイヤー、2: 仲間)
	static int[] NewMarks()
	{
		// Collects the type of each NewUIBase found directly under UI/UnderBtn, in child order;
		// children without one are skipped.
		Transform bar = Engine.Find("UI/UnderBtn").transform;
		return Enumerable.Range(0, bar.childCount).Select(i => bar.GetChild(i).GetComponent<NewUIBase>()).Where(n => n != null).Select(n => n.type).ToArray();
	}

	[Fact]
	public void HeroineIsHiredLevelledGetsASkillAndFightsWithoutTaps()
	{
		using (GameSession s = GameSession.Started())
		{
			// BigCalNum(1, 5) is 100,000 badges.
			MainGameControl m = AllTabs(s, new BigCalNum(1, 5));
			s.Run("click UI/UnderBtn/HeroBtn OnclickUnderBtn");
			Assert.Contains(NewMarks(), t => t == 2);
			Press(s, Hero1);
			Assert.Equal(1, m.heroMainData[1].lv);
			GameObject field = Engine.Find("Field/HeroPos/Heroine1");
			Assert.True(field.activeInHierarchy);
			// The hired heroine takes the first slot of HeroPos.poslist.
			Assert.Same(m.HeroPos.poslist[0], field);

			LongPress(s, Hero1);
			// From level 1 the ×10 step gives 11. The item then offers the skill unlock instead of
			// a level, and that press raises skill to 1 with parDPS 0.5.
			Press(s, Hero1, "10");
			Assert.Equal(11, m.heroMainData[1].lv);
			Assert.Equal("アンロック / 陽菜の気合", Line(s.Show(Hero1), Hero1 + "/updText"));
			BigCalNum dps = m.heroMainData[1].finalDPS;
			Press(s, Hero1);
			Assert.Equal(1, m.heroMainData[1].skill);
			Assert.Equal(0.5f, m.heroMainData[1].parDPS);
			Assert.True(m.heroMainData[1].finalDPS > dps);

			ulong zako = SavableSingleton<SaveData>.Instance.TotalData.totalZako;
			// Eight seconds pass without a tap, and the zako count must still rise.
			s.Run("wait 8");
			Assert.True(SavableSingleton<SaveData>.Instance.TotalData.totalZako > zako);

			s.Run("click " + Hero1 + " BgClick");
			string pop = s.Show(Pop + "HeroBase");
			Assert.Equal("陽菜の気合", Line(pop, Pop + "HeroBase/skillparent/skill1/nameText"));
			// Null means the popup prints no unlockText line for the already unlocked first skill.
			Assert.Null(Line(pop, Pop + "HeroBase/skillparent/skill1/unlockText"));
			Assert.Equal("アンロック / Lv.<color=#44ccee>25</color>", Line(pop, Pop + "HeroBase/skillparent/skill2/unlockText"));
		}
	}

	[Fact]
	public void HeroineEvolvesAfterHerSeventhSkillAndThenLearnsTheStrongerSet()
	{
		using (GameSession s = GameSession.Started())
		{
			MainGameControl m = AllTabs(s, new BigCalNum(1, 30));
			HireHeroine(s);
			// Level, skill count and HeroSkillProcessFlag are set by hand so that one press brings
			// the item to the evolution offer.
			m.heroMainData[1].lv = 249;
			m.heroMainData[1].skill = 7;
			m.HeroSkillProcessFlag = true;
			Press(s, Hero1);
			Assert.Equal("アンロック / 陽菜の進化", Line(s.Show(Hero1), Hero1 + "/updText"));
			float tap = m.gameCalParaData.AllTapDamageUp;
			Press(s, Hero1);
			Assert.Equal(1, m.heroMainData[1].evolution);
			Assert.Equal(tap - 0.1f, m.gameCalParaData.AllTapDamageUp, 3);	// 陽菜の声援 (スキル3) はもう効かない
			Assert.True(Engine.Find(Hero1 + "/evoImage").activeSelf);
			s.Run("click " + Hero1 + " BgClick");
			Assert.Equal("陽菜の気合・改", Line(s.Show(Pop + "HeroBase"), Pop + "HeroBase/skillparent/skill1/nameText"));
		}
	}

	[Fact]
	public void ArtifactIsBoughtWithGritLevelledAndReturnedForBPoints()
	{
		using (GameSession s = GameSession.Started())
		{
			// With no badges, the artifact is bought with grit (m.artifact) after RelicSpawn,
			// which is why grit drops by one.
			MainGameControl m = AllTabs(s, new BigCalNum(0, 0));
			s.Run("click UI/Debug/baseObj/RelicSpawn RelicSpawn", "click UI/UnderBtn/ArtifactBtn OnclickUnderBtn");
			long grit = m.artifact;
			m.playerMainData.lv = 100;
			// Damage at level 100 before buying, to show that the artifact raises it.
			BigCalNum dmg = m.TotalDMGPlayerCal(100);
			Press(s, ArtBuy);
			// Single fails unless exactly one artifact is owned; its id picks the list item and
			// the master data.
			int id = m.artifactMainData.Keys.Single();
			Assert.Equal(grit - 1, m.artifact);
			Assert.Equal(m.artifactMasterData[id].name, Line(s.Show("UI/CutInEffect"), "UI/CutInEffect/ArtifactCutIn/ArtifactText"));
			Assert.True(m.artifactCalParaData.AllDamageUp > 0 && m.playerMainData.nowDPS > dmg);

			string item = Arts + "UIArtifcatBase(Clone)[" + (id - 1) + "]";
			Press(s, item);
			Assert.Equal(2, m.artifactMainData[id].lv);
			Assert.Equal("Lv.<color=#44ccee>2</color>", Line(s.Show(item), item + "/levelText"));

			s.Run("click " + item + " BgClick");
			// The return button first fails for want of B points and opens the B point shop popup;
			// GemSpawn then supplies them.
			Press(s, Pop + "ArtifactBase/btnImage");
			Assert.Equal(2, m.artifactMainData[id].lv);
			Assert.Contains("Bポイントが足りません", s.Show("UI/MainUI/UpMessageGroup"));
			Assert.True(Engine.Find(Pop + "DiaBuyBase").activeSelf);
			s.Run("click " + Pop + "DiaBuyBase/Close CloseProc", "click UI/Debug/baseObj/GemSpawn GemSpawn");
			Assert.False(Engine.Find(Pop + "DiaBuyBase").activeSelf);

			// Returning costs breakPrice B points, sets the level to 0, gives back the grit spent
			// and removes the damage bonus.
			long price = m.artifactMainData[id].breakPrice, gem = m.gem;
			Press(s, Pop + "ArtifactBase/btnImage");
			Assert.Equal(0, m.artifactMainData[id].lv);
			Assert.Equal(grit, m.artifact);
			Assert.Equal(gem - price, m.gem);
			Assert.False(Engine.Find(Pop + "ArtifactBase").activeSelf);
			Assert.Equal(0f, m.artifactCalParaData.AllDamageUp);
		}
	}

	[Fact]
	public void PrestigeFromLevel600RestartsAtStageOneWithGrit()
	{
		using (GameSession s = GameSession.Started())
		{
			MainGameControl m = AllTabs(s, new BigCalNum(1, 6));
			// StageChange 100 moves the stage on. The restart item stays locked until level 600,
			// and its text grows once it is unlocked.
			s.Run("click UI/Debug/baseObj/StageChange StageChange 100", "click UI/UnderBtn/PlayerBtn OnclickUnderBtn");
			Assert.Equal("レベル600 / でアンロック", Line(s.Show(PreStage), PreStage + "/updText"));
			float locked = Engine.Find(PreStage + "/updText").transform.localScale.x;
			// Level 599 plus one press reaches 600.
			m.playerMainData.lv = 599;
			Press(s, Player);
			Assert.Equal("原点回帰", Line(s.Show(PreStage), PreStage + "/updText"));
			Assert.True(Engine.Find(PreStage + "/updText").transform.localScale.x > locked);

			s.Run("click " + PreStage + " BgClick");
			Assert.True(Engine.Find(Pop + "PreStageInfoBase").activeSelf);
			s.Run("click " + Pop + "PreStageInfoBase/Close ClosePopUp");
			Press(s, PreStage);
			// The popup's grit breakdown ends in a total of 4, the grit held after the restart.
			Assert.Equal("4 / 0 / 0 /  / 4", Line(s.Show(Pop + "PreStageBase"), Pop + "PreStageBase/artinfoText2"));
			s.Run("click " + Pop + "PreStageBase/btnOKImage Btn1Click", "click " + Pop + "PreStageBase/btnOKImage Btn1Up");
			Assert.True(m.PRESTAGEEFFECT);
			Assert.True(Engine.Find("Field/Player/prestageObj").activeSelf);
			// The save is already back at stage 1 while the restart effect runs. After 3.5 s the
			// effect ends, the live stage, level, grit and badges are reset, and a relic lies on
			// the field.
			Assert.Equal(1, SavableSingleton<SaveData>.Instance.STData.stage);

			s.Run("wait 3.5");
			Assert.False(m.PRESTAGEEFFECT);
			Assert.False(Engine.Find("Field/Player/prestageObj").activeSelf);
			Assert.Equal(1, m.stageMainData.stage);
			Assert.Equal(1, m.playerMainData.lv);
			Assert.Equal(4, m.artifact);
			Assert.True(m.coin <= new BigCalNum(0, 0));
			Assert.Contains(Engine.Find("Field/Drops").transform.Cast<Transform>(), t => t.name == "Relic(Clone)" && t.gameObject.activeSelf);

			s.Run("tap 3");
			Assert.True(m.stageMainData.addDMG > new BigCalNum(0, 0));	// タップがまた効く
		}
	}

	[Fact]
	public void RetreatedHeroineCountsDownAndIsRevivedWithBPoints()
	{
		using (GameSession s = GameSession.Started())
		{
			// BigCalNum(1, 3) is 1,000 badges.
			MainGameControl m = AllTabs(s, new BigCalNum(1, 3));
			HireHeroine(s);
			// RandomMurder retreats the hired heroine: a deathtime is set and her DPS counts as 0.
			s.Run("click UI/Debug/baseObj/RandomMurder RandomMurder", "wait 1");
			Assert.True(m.heroMainData[1].deathtime > 0);
			Assert.Equal("0", Line(s.Show("UI/MainUI"), "UI/MainUI/HeroDPS"));
			string pop = s.Show(Pop + "HReviveBase");
			Assert.StartsWith("<color=#da502b>00:0", Line(pop, Pop + "HReviveBase/timerText"));
			Assert.Equal("1", Line(pop, Pop + "HReviveBase/priceText"));	// 撤退直後の表示は半額
			Assert.StartsWith("復帰まで <color=#44ccee>00:0", Line(s.Show(Hero1), Hero1 + "/deathTime"));

			// Without B points the revive fails, with a message that is gone after 3 seconds.
			Press(s, Pop + "HReviveBase/btnImage");
			Assert.True(m.heroMainData[1].deathtime > 0);
			Assert.Contains("Bポイントが足りません", s.Show("UI/MainUI/UpMessageGroup"));
			s.Run("wait 3");
			Assert.DoesNotContain("Bポイントが足りません", s.Show("UI/MainUI/UpMessageGroup"));

			s.Run("click " + Pop + "HReviveBase/Close CloseProc", "click UI/Debug/baseObj/GemSpawn GemSpawn");
			// Pressing the retreated heroine's item reopens the revive popup. Paying there leaves
			// the B points at 10,000 - 1, the price of 1 the popup showed.
			Press(s, Hero1);
			Press(s, Pop + "HReviveBase/btnImage");
			Assert.Equal(0, m.heroMainData[1].deathtime);
			Assert.Equal(10000 - 1, m.gem);
			Assert.False(Engine.Find(Pop + "HReviveBase").activeSelf);
			Assert.NotEqual("0", Line(s.Show("UI/MainUI"), "UI/MainUI/HeroDPS"));
		}
	}

	[Fact]
	public void RetreatedHeroineComesBackByHerselfWhenHerTimeIsUp()
	{
		using (GameSession s = GameSession.Started())
		{
			MainGameControl m = AllTabs(s, new BigCalNum(1, 3));
			HireHeroine(s);
			s.Run("click UI/Debug/baseObj/RandomMurder RandomMurder", "wait 1");
			// Setting deathtime one second in the past (Unix seconds) lets the countdown end
			// within the next 1.5 seconds, after which the item offers a level up again.
			m.heroMainData[1].deathtime = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow) - 1;
			s.Run("wait 1.5");
			Assert.Equal(0, m.heroMainData[1].deathtime);
			Assert.False(Engine.Find(Pop + "HReviveBase").activeSelf);
			Assert.False(Engine.Find(Hero1 + "/deathTime").activeSelf);
			Assert.Equal("レベルアップ / +5DPS", Line(s.Show(Hero1), Hero1 + "/updText"));
		}
	}

	[Fact]
	public void ButtonsStayOffWithoutEnoughBadges()
	{
		using (GameSession s = GameSession.Started())
		{
			// Ten badges are too few for any of these presses, so none of them changes anything.
			MainGameControl m = AllTabs(s, new BigCalNum(10, 0));
			s.Run("click UI/UnderBtn/HeroBtn OnclickUnderBtn");
			Press(s, Hero1);
			Assert.False(m.heroMainData.ContainsKey(1));
			s.Run("click UI/UnderBtn/PlayerBtn OnclickUnderBtn");
			LongPress(s, Player);
			Press(s, Player, "10");
			Assert.Equal(1, m.playerMainData.lv);
			Assert.Equal("10", BigCalNum.ConvertString(m.coin));
		}
	}

	[Fact]
	public void PlayerSkillEffectsGrowWithTheirLevel()
	{
		// A pure formula check with no game: each row holds the expected effect of skills 1 to 6
		// at levels 1 and 2 for a tap damage of 2, e.g. skill 2 gives 5 and then 6.
		BigCalNum tap = new BigCalNum(2, 0);
		int[,] byLevel = { { 100, 150 }, { 5, 6 }, { 100, 120 }, { 100, 150 }, { 70, 100 }, { 10, 15 } };
		for (int skill = 1; skill <= 6; skill++)
			for (int lv = 1; lv <= 2; lv++)
				Assert.Equal(byLevel[skill - 1, lv - 1].ToString(), BigCalNum.ConvertString(PlayerSkillCalData.SkillCal(skill, lv, tap)));
	}
}
