/*
 * Checks the player skills, their cooldowns, the B-point skills and B-point purchases by driving a
 * GameSession and reading the MainGameControl singleton and screen dumps. Game starts a session
 * past the tutorial and sets skill levels through reflection. Boss moves to a known enemy so
 * damage shows as a drop from 80 HP. Tests then compare enemy HP text, drop counts, stored end
 * times against the current Unix time, and B-point balances before and after each action.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// スキル: プレイヤースキル 1〜6 のボタンと効果、クールダウン、Bポイントスキル 1〜5、Bポイントの購入
/// スキルの解禁はゲームの状態 (playerMainData.skillNLv) で行う (ホストではデバッグパネルのお金とプレイヤーメニューで)
public class SkillTests
{
	/// <summary>
	/// Root of the B-point store list; its rows are indexed clones.
	/// </summary>
	const string Store = "UI/UnderMenu/GemMenu/ScrollMainBoard/";

	/// <summary>
	/// Same parsing as in the save tests. The null result for a missing line lets the cooldown test
	/// see that the timer text is gone.
	/// </summary>
	static string Line(string screen, string path)
	{
		foreach (string l in screen.Split('\n')) if (l.StartsWith(path + ": ")) return l.Substring(path.Length + 2).Trim();
		return null;
	}

	static MainGameControl Main { get { return MainGameControl.self; } }
	static string EnemyHP(GameSession s) { return Line(s.Show("UI/MainUI"), "UI/MainUI/EnemyHP"); }
	/// <summary>
	/// Counts only active children of the drop stock whose names start with name. Example: three
	/// active children named Coin… give 3.
	/// </summary>
	static int Drops(string name) { return FieldMainControl.self.DropItemStockParent.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name.StartsWith(name)); }
	/// <summary>
	/// Unix seconds, the same scale as skillNtime, gemskillNtime and deathtime, so differences are
	/// seconds left.
	/// </summary>
	static double Now() { return UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow); }

	/// チュートリアルを終えた新しいゲーム、スキルを解禁して
	static GameSession Game(params int[] skills)
	{
		GameSession s = GameSession.Started();
		s.Run("click UI/Debug TutoEnd", "wait 1");
		// The field name is built as "skill" + n + "Lv", so 2 gives skill2Lv. A number with no
		// such field makes GetField return null and the call fail.
		foreach (int n in skills) typeof(MainGameControl.PlayerData).GetField("skill" + n + "Lv").SetValue(Main.playerMainData, 1);
		// The 0.1 s wait runs the game once more after the levels change, before the test acts.
		s.Run("wait 0.1");
		return s;
	}

	/// ステージ 2 の強敵 (体力 80) の前に
	static void Boss(GameSession s) { s.Run("click UI/Debug StageChange 2", "click UI/Debug StageWave 10", "wait 1"); }

	/// <summary>
	/// i is 1-based and the row index is i - 1, so gem skill 3 is UIDiaSkillBase(Clone)[2].
	/// </summary>
	static void UseGemSkill(GameSession s, int i) { s.Run("click " + Store + "UIDiaSkillBase(Clone)[" + (i - 1) + "] BtnClick", "click " + Store + "UIDiaSkillBase(Clone)[" + (i - 1) + "] BtnUp"); }

	/// <summary>
	/// The skill button is hidden until skill1Lv is set. Skill 1 cuts the boss from 80 to 30 HP
	/// within 1.8 s and shows its effect objects only while it runs. It then leaves a cooldown,
	/// during which a second use does nothing.
	/// </summary>
	[Fact]
	public void Skill1ShowsOnceUnlockedAndSakiStrikesForFiftyTapsThenTheCooldownRuns()
	{
		using (GameSession s = Game())
		{
			Assert.False(Engine.Find("UI/SkillBtns/Skill1").activeSelf);
			Main.playerMainData.skill1Lv = 1;
			Boss(s);
			Assert.True(Engine.Find("UI/SkillBtns/Skill1").activeSelf);
			Assert.Equal("80 HP", EnemyHP(s));

			s.Run("click UI/SkillBtns/Skill1 SkillUseCheck 1", "wait 0.3");
			Assert.False(Engine.Find("Field/Player/playerMainObj").activeSelf);
			Assert.True(Engine.Find("Field/Player/skill1Obj").activeSelf);
			Assert.True(Engine.Find("Field/Saki/mainObj/skillEffect").activeSelf);
			s.Run("wait 1.5");
			Assert.Equal("30 HP", EnemyHP(s));
			Assert.True(Engine.Find("Field/Player/playerMainObj").activeSelf);
			Assert.False(Engine.Find("Field/Player/skill1Obj").activeSelf);
			Assert.False(Engine.Find("Field/Saki/mainObj/skillEffect").activeSelf);
			Assert.True(Main.MainDMG.AttackFlag);

			s.Run("wait 4");
			// The pattern accepts 10:00 down to 09:50, allowing for the seconds that passed during
			// the waits.
			Assert.Matches("^(10:00|09:5\\d)$", Line(s.Show("UI/SkillBtns"), "UI/SkillBtns/Skill1/timetext"));
			s.Run("click UI/SkillBtns/Skill1 SkillUseCheck 1", "wait 2");
			Assert.Equal("30 HP", EnemyHP(s));
		}
	}

	/// <summary>
	/// Two seconds in, the use time is above 27 and the timer shows 00:27. After 29 more seconds
	/// the flag and object are off, and usetime rounds to 0 at zero decimal places.
	/// </summary>
	[Fact]
	public void Skill2TapsByItselfWithAzusaUntilItsThirtySecondsEnd()
	{
		using (GameSession s = Game(2))
		{
			Boss(s);
			s.Run("click UI/SkillBtns/Skill2 SkillUseCheck 2", "wait 2");
			Assert.True(Main.playerSkillData[2].usetime > 27);
			Assert.True(SkillMainControl.self.AzusaScript.skill2Flag);
			Assert.Equal("00:27", Line(s.Show("UI/SkillBtns"), "UI/SkillBtns/Skill2/timetext"));
			Assert.NotEqual("80 HP", EnemyHP(s));

			s.Run("wait 29");
			Assert.False(SkillMainControl.self.AzusaScript.skill2Flag);
			Assert.False(Engine.Find("Field/Player/skill2Obj").activeSelf);
			Assert.Equal(0d, Main.playerSkillData[2].usetime, 0);
		}
	}

	/// <summary>
	/// Counts critical hits in 800 taps without and then with skill 3. About 40 are expected at 5%
	/// and 80 at 10%. The ranges allow for chance, and the skilled count must exceed the plain one
	/// by at least 15.
	/// </summary>
	[Fact]
	public void Skill3DoublesTheCriticalChanceOfTaps()
	{
		using (GameSession s = Game(3))
		{
			Boss(s);
			ulong before = SavableSingleton<SaveData>.Instance.TotalData.totalCritical;
			s.Run("tap 800");
			ulong plain = SavableSingleton<SaveData>.Instance.TotalData.totalCritical - before;
			s.Run("click UI/SkillBtns/Skill3 SkillUseCheck 3");
			before = SavableSingleton<SaveData>.Instance.TotalData.totalCritical;
			s.Run("tap 800");
			ulong skilled = SavableSingleton<SaveData>.Instance.TotalData.totalCritical - before;
			Assert.InRange(plain, 20ul, 65ul);		// 5% (800 回のタップは 30 秒の効果時間の内)
			Assert.InRange(skilled, plain + 15, 130ul);	// 10%
		}
	}

	/// <summary>
	/// Hiring the first heroine shows HeroDPS 5, and skill 4 doubles it to 10. Level 100 with
	/// RefreshGameData raises tap damage before skill 5, whose result must be 1.7 times it to two
	/// decimals after the long conversion.
	/// </summary>
	[Fact]
	public void Skill4DoublesTheHeroinesDpsWithErikaAndSkill5RaisesTheTapDamage()
	{
		using (GameSession s = Game(4, 5))
		{
			Main.coin = new BigCalNum(1000, 0);
			s.Run("click UI/UnderBtn/HeroBtn OnclickUnderBtn", "wait 1",
				"click UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0] BtnClick", "click UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0] BtnUp", "wait 1");
			Assert.Equal("5", Line(s.Show("UI/MainUI"), "UI/MainUI/HeroDPS"));
			s.Run("click UI/SkillBtns/Skill4 SkillUseCheck 4", "wait 1");
			Assert.Equal("10", Line(s.Show("UI/MainUI"), "UI/MainUI/HeroDPS"));
			Assert.True(SkillMainControl.self.ErikaScript.skill4Flag);

			Main.playerMainData.lv = 100;
			Main.RefreshGameData();
			double tap = BigCalNum.ConvertBCNLong(Main.MainDMG.GetMyDPS());
			s.Run("click UI/SkillBtns/Skill5 SkillUseCheck 5", "wait 1");
			Assert.Equal(1.7, BigCalNum.ConvertBCNLong(Main.MainDMG.GetMyDPS()) / tap, 2);

			// After 31 more seconds both effects have ended, and the DPS values return to their
			// values before the skills.
			s.Run("wait 31");
			Assert.Equal("5", Line(s.Show("UI/MainUI"), "UI/MainUI/HeroDPS"));
			Assert.False(SkillMainControl.self.ErikaScript.skill4Flag);
			Assert.Equal(tap, BigCalNum.ConvertBCNLong(Main.MainDMG.GetMyDPS()));
		}
	}

	/// <summary>
	/// Three taps before skill 6 leave no coin drops; three taps while it runs leave three.
	/// </summary>
	[Fact]
	public void Skill6DropsBadgesOnEveryTap()
	{
		using (GameSession s = Game(6))
		{
			Boss(s);
			s.Run("tap 3");
			Assert.Equal(0, Drops("Coin"));
			s.Run("click UI/SkillBtns/Skill6 SkillUseCheck 6", "tap 3");
			Assert.Equal(3, Drops("Coin"));
		}
	}

	/// <summary>
	/// The restart opens the same folder instead of a copy. The cooldown and the inactive button
	/// must carry over until skill1time passes.
	/// </summary>
	[Fact]
	public void CooldownLastsOverARestartAndTheButtonComesBackWhenItEnds()
	{
		string folder;
		using (GameSession s = Game(1))
		{
			folder = s.Folder;
			s.Run("click UI/SkillBtns/Skill1 SkillUseCheck 1", "wait 6", "quit");
		}
		using (GameSession s = GameSession.Started(folder))
		{
			Boss(s);
			Assert.Matches("^(10:00|09:5\\d)$", Line(s.Show("UI/SkillBtns"), "UI/SkillBtns/Skill1/timetext"));
			s.Run("click UI/SkillBtns/Skill1 SkillUseCheck 1", "wait 2");
			Assert.Equal("80 HP", EnemyHP(s));

			// A time one second in the past makes the next frame clear skill1time to 0 and remove
			// the timer line, so Line returns null.
			Main.playerMainData.skill1time = Now() - 1;
			s.Run("wait 0.1");
			Assert.Equal(0d, Main.playerMainData.skill1time);
			Assert.Null(Line(s.Show("UI/SkillBtns"), "UI/SkillBtns/Skill1/timetext"));
			s.Run("click UI/SkillBtns/Skill1 SkillUseCheck 1", "wait 2");
			Assert.Equal("30 HP", EnemyHP(s));
		}
	}

	/// <summary>
	/// With both bonuses at 0.5, usetime 44 one second in matches a 45 s effect, 30 × 1.5. The
	/// cooldown end is still 290–300 s ahead after 45 more seconds, so it was set again when the
	/// effect ended.
	/// </summary>
	[Fact]
	public void ArtifactBonusesLengthenTheEffectAndShortenTheCooldown()
	{
		using (GameSession s = Game(2))
		{
			Main.artifactCalParaData.skill2Usetime = 0.5f;
			Main.artifactCalParaData.skill2Cooltime = 0.5f;
			s.Run("click UI/SkillBtns/Skill2 SkillUseCheck 2", "wait 1");
			Assert.Equal(44, Main.playerSkillData[2].usetime, 0);
			Assert.InRange(Main.playerMainData.skill2time - Now(), 290, 300);
			s.Run("wait 45");	// 効果が終わってから始まるクールダウンも短い
			Assert.InRange(Main.playerMainData.skill2time - Now(), 290, 300);
		}
	}

	/// <summary>
	/// An unpaid purchase is logged and refused, leaving gem at 0. Calling the completion method on
	/// GameMain is rejected as a non-UI target. Once the next purchase is marked paid, the same
	/// press gives 550 B points, ten gem drops and the bought message, and after 7 s the GemPlus
	/// text shows 550.
	/// </summary>
	[Fact]
	public void StoreListsTheBPointPacksAndABuyIsRefusedUnlessPaid()
	{
		using (GameSession s = Game())
		{
			s.Run("click UI/UnderBtn/GemBtn OnclickUnderBtn", "wait 1");
			string screen = s.Show(Store.TrimEnd('/'));
			Assert.Equal("Bポイント 550", Line(screen, Store + "UIDiaBase(Clone)[1]/titleText"));

			string log = s.Run("click " + Store + "UIDiaBase(Clone)[1] BtnClick", "click " + Store + "UIDiaBase(Clone)[1] BtnUp", "wait 0.5");
			Assert.Contains("bpoint_550 (unpaid)", log);
			Assert.Contains("購入できませんでした", s.Show("UI/MainUI/UpMessageGroup"));
			Assert.Equal(0, Main.gem);
			Assert.Contains("error: GameMain is not a UI object", s.Run("click GameMain RealMoneyBuyCompGemFunc 1"));
			Assert.Equal(0, Main.gem);

			Prime31.GoogleIAB.payNextPurchaseForTest();
			s.Run("click " + Store + "UIDiaBase(Clone)[1] BtnClick", "click " + Store + "UIDiaBase(Clone)[1] BtnUp", "wait 0.5");
			Assert.Equal(550, Main.gem);
			Assert.Equal(10, Drops("Gem"));
			Assert.Contains("Bポイントを550購入しました", s.Show("UI/MainUI/UpMessageGroup"));
			s.Run("wait 7");
			Assert.Equal("550", Line(s.Show("UI/UnderMenu/GemPlus"), "UI/UnderMenu/GemPlus/RightText"));
		}
	}

	/// <summary>
	/// With 0 B points, reviving the killed heroine offers the 100-point pack. Paying for it closes
	/// that popup, and the revive popup shows the new balance of 100.
	/// </summary>
	[Fact]
	public void TooFewBPointsToReviveOffersAPackWhosePurchaseShowsInTheRevivePopup()
	{
		using (GameSession s = Game())
		{
			const string pop = "UI/Popup/PopUpAllBase/PopUpGroup/";
			Main.coin = new BigCalNum(1000, 0);
			s.Run("click UI/UnderBtn/HeroBtn OnclickUnderBtn", "wait 1",
				"click UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0] BtnClick", "click UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0] BtnUp",
				"click UI/Debug RandomMurder", "wait 1", "click " + pop + "HReviveBase BtnClick", "click " + pop + "HReviveBase BtnUp");
			Assert.Equal("Bポイント 100", Line(s.Show(pop + "DiaBuyBase"), pop + "DiaBuyBase/mainText"));

			Prime31.GoogleIAB.payNextPurchaseForTest();
			s.Run("click " + pop + "DiaBuyBase BtnClick", "click " + pop + "DiaBuyBase BtnUp", "wait 0.5");
			Assert.False(Engine.Find(pop + "DiaBuyBase").activeSelf);
			Assert.Equal(100, Main.gem);
			Assert.Equal("100", Line(s.Show(pop + "HReviveBase"), pop + "HReviveBase/nowGemText"));
		}
	}

	/// <summary>
	/// With 0 B points gem skill 3 is refused and its end time stays 0. BgClick on row [3] opens
	/// the info popup without buying.
	/// </summary>
	[Fact]
	public void GemSkillsNeedBPointsAndShowTheirInfo()
	{
		using (GameSession s = Game())
		{
			s.Run("click UI/UnderBtn/GemBtn OnclickUnderBtn", "wait 1");
			UseGemSkill(s, 3);
			Assert.Contains("Bポイントが足りません", s.Show("UI/MainUI/UpMessageGroup"));
			Assert.Equal(0d, Main.playerMainData.gemskill3time);

			s.Run("click " + Store + "UIDiaSkillBase(Clone)[3] BgClick");
			Assert.Equal("仲間との絆", Line(s.Show("UI/Popup"), "UI/Popup/PopUpAllBase/PopUpGroup/DiaSkillBase/titleText"));
		}
	}

	/// <summary>
	/// Gem skill 1 costs 50 of 100 B points and its button locks. Ten coin drops make up 2.00k, 200
	/// each, and quitCheck is cleared within 2 s. A second use followed at once by quit still adds
	/// 2.00k, giving 4.00k.
	/// </summary>
	[Fact]
	public void GemSkill1KusudamaBreaksIntoBadgesAndPaysThemIfTheGameQuits()
	{
		using (GameSession s = Game())
		{
			Main.gem = 100;
			s.Run("click UI/UnderBtn/GemBtn OnclickUnderBtn", "wait 1");
			Assert.Equal("2.00kのバッジを獲得", Line(s.Show(Store + "UIDiaSkillBase(Clone)[0]"), Store + "UIDiaSkillBase(Clone)[0]/infoText"));
			UseGemSkill(s, 1);
			Assert.Equal(50, Main.gem);
			Assert.True(Engine.Find("Field/Kusudama/mainObj").activeSelf);
			Assert.False(Engine.Find(Store + "UIDiaSkillBase(Clone)[0]").GetComponent<MenuUIDiaSkillBase>().btnFlag);
			s.Run("wait 2");
			Assert.Equal(10, Drops("Coin"));
			Assert.False(Main.gemskillMasterData[1].quitCheck);
			s.Run("wait 8");
			Assert.Equal("2.00k", BigCalNum.ConvertString(Main.coin));

			UseGemSkill(s, 1);
			s.Run("quit");
			Assert.Equal("4.00k", BigCalNum.ConvertString(Main.coin));
		}
	}

	/// <summary>
	/// Gem skill 2 costs 40 (100 to 60). While it runs ALLATTACKFLAG is false, so three taps leave
	/// 80 HP. After 1.5 s the boss is beaten and the stage is 3, taps are allowed again, quitCheck
	/// is cleared and the button is usable.
	/// </summary>
	[Fact]
	public void GemSkill2ErikaStrikesDownTheEnemyWhileTapsWait()
	{
		using (GameSession s = Game())
		{
			Main.gem = 100;
			Boss(s);
			s.Run("click UI/UnderBtn/GemBtn OnclickUnderBtn", "wait 1");
			UseGemSkill(s, 2);
			Assert.Equal(60, Main.gem);
			Assert.False(Main.ALLATTACKFLAG);
			Assert.True(Main.gemskillMasterData[2].quitCheck);
			s.Run("tap 3");
			Assert.Equal("80 HP", EnemyHP(s));
			s.Run("wait 1.5");
			Assert.Equal(3, Main.stageMainData.stage);
			Assert.True(Main.ALLATTACKFLAG);
			Assert.False(Main.gemskillMasterData[2].quitCheck);
			Assert.True(Engine.Find(Store + "UIDiaSkillBase(Clone)[1]").GetComponent<MenuUIDiaSkillBase>().btnFlag);
		}
	}

	/// <summary>
	/// Costs 30. One second in, the row shows 118 seconds left; after 120 more seconds the end time
	/// is cleared to 0.
	/// </summary>
	[Fact]
	public void GemSkill3AttacksByItselfFor120Seconds()
	{
		using (GameSession s = Game())
		{
			Main.gem = 100;
			Boss(s);
			s.Run("click UI/UnderBtn/GemBtn OnclickUnderBtn", "wait 1");
			UseGemSkill(s, 3);
			s.Run("wait 1");
			Assert.Equal(70, Main.gem);
			Assert.Equal("残り118秒", Line(s.Show(Store + "UIDiaSkillBase(Clone)[2]"), Store + "UIDiaSkillBase(Clone)[2]/levelText"));
			Assert.NotEqual("80 HP", EnemyHP(s));
			s.Run("wait 120");
			Assert.Equal(0d, Main.playerMainData.gemskill3time);
		}
	}

	/// <summary>
	/// Costs all 100 points. The end time is 86399–86400 s ahead, one day, and the row shows 23 or
	/// 24 hours left. A debug kill afterwards leaves deathtime at 0.
	/// </summary>
	[Fact]
	public void GemSkill4KeepsTheHeroinesFromRetreatingFor24Hours()
	{
		using (GameSession s = Game())
		{
			Main.coin = new BigCalNum(1000, 0);
			Main.gem = 100;
			s.Run("click UI/UnderBtn/HeroBtn OnclickUnderBtn", "wait 1",
				"click UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0] BtnClick", "click UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0] BtnUp",
				"click UI/UnderBtn/GemBtn OnclickUnderBtn", "wait 1");
			UseGemSkill(s, 4);
			Assert.Equal(0, Main.gem);
			Assert.InRange(Main.playerMainData.gemskill4time - Now(), 86399, 86400);
			s.Run("wait 0.1");
			Assert.Matches("^残り2[34]:", Line(s.Show(Store + "UIDiaSkillBase(Clone)[3]"), Store + "UIDiaSkillBase(Clone)[3]/levelText"));
			s.Run("click UI/Debug RandomMurder", "wait 1");
			Assert.Equal(0d, Main.heroMainData[1].deathtime);
		}
	}

	/// <summary>
	/// After skill 1 starts its cooldown, gem skill 5, priced 20, takes gem from 100 to 80 and
	/// clears skill1time. Skill 1 then beats the boss again, moving to stage 3.
	/// </summary>
	[Fact]
	public void GemSkill5RefreshesTheCooldownsForItsPrice()
	{
		using (GameSession s = Game(1))
		{
			Main.gem = 100;
			Boss(s);
			s.Run("click UI/SkillBtns/Skill1 SkillUseCheck 1", "wait 6", "click UI/UnderBtn/GemBtn OnclickUnderBtn", "wait 1");
			Assert.Equal("20", Line(s.Show(Store + "UIDiaSkillBase(Clone)[4]"), Store + "UIDiaSkillBase(Clone)[4]/priceText"));
			UseGemSkill(s, 5);
			Assert.Equal(80, Main.gem);
			Assert.Equal(0d, Main.playerMainData.skill1time);
			Assert.Contains("リフレッシュしました", s.Show("UI/MainUI/UpMessageGroup"));
			s.Run("click UI/SkillBtns/Skill1 SkillUseCheck 1", "wait 2");
			Assert.Equal(3, Main.stageMainData.stage);
		}
	}
}
