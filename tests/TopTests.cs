/*
 * Exercises the top menu and the debug panel in an already started session. Every command goes
 * through Do, which fails on any error output, and Press sends a click and then a release to one
 * button. Each test then reads screen text with Show or inspects live objects and the SaveData
 * singleton directly, so both what is displayed and the saved state are checked.
 */
using UnityEngine;
using Xunit;

/// 上のメニュー (設定、統計、ヘルプ、クレジット、ミッション、タイトルへ) とデバッグパネル
public class TopTests
{
	/// <summary>
	/// Rows names the cloned mission rows, which the tests index as Rows + "[3]".
	/// </summary>
	const string G = "UI/TopUI/TopUIAllBase/TopUIGroup/", Set = G + "TopSetting/", Ach = G + "TopAchievement/";
	const string Rows = Ach + "ScrollMainBoard/Mission(Clone)", D = "UI/Debug/baseObj/";

	/// コマンドを実行する (ホストが error: を返さないこと)
	static string Do(GameSession s, params string[] commands)
	{
		// Any host error therefore fails the test at the step that caused it, not at a later
		// assertion.
		string output = s.Run(commands);
		Assert.DoesNotContain("error:", output);
		return output;
	}
	/// <summary>
	/// A full press is BtnClick followed by BtnUp on the same object. The combined output is
	/// returned so the link buttons' OpenURL lines can be checked.
	/// </summary>
	static string Press(GameSession s, string button) { return Do(s, "click " + button + " BtnClick", "click " + button + " BtnUp"); }
	static GameObject Obj(string path) { return Engine.Find(path); }
	static SaveData Save { get { return SavableSingleton<SaveData>.Instance; } }

	[Fact]
	public void SettingVolumesCycleAndReachTheAudioSourcesAndTheLinksOpen()
	{
		using (GameSession s = GameSession.Started())
		{
			Do(s, "click UI/TopBtn/Setting SettingUIView");
			Assert.Contains("BGMVolText: BGM音量：大", s.Show(Set + "BGMVolText"));
			// BGM starts at loud (1.0), and each press moves one step. Four presses go to medium
			// 0.65, low 0.35, mute 0 and back to loud 1.0. The arrays pair the label expected
			// after press i with the AudioSource volume.
			string[] names = { "中", "小", "消音", "大" };
			float[] vols = { 0.65f, 0.35f, 0f, 1f };
			for (int i = 0; i < 4; i++)
			{
				Press(s, Set + "BGM");
				Assert.Contains("BGM音量：" + names[i], s.Show(Set + "BGMVolText"));
				Assert.Equal(vols[i], Obj("GameMain/BGM").GetComponent<AudioSource>().volume);
			}
			Assert.Contains("SE音量：中", s.Show(Set + "SEVolText"));
			// SE starts at medium, so two presses step through low to mute, which is volume 0.
			Press(s, Set + "SE");
			Press(s, Set + "SE");
			Assert.Contains("SE音量：消音", s.Show(Set + "SEVolText"));
			Assert.Equal(0f, Obj("GameMain/SE").GetComponent<AudioSource>().volume);
			Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=jp.co.norlera.games.bg", Press(s, Set + "RATE"));
			Assert.Contains("OpenURL: http://www.norlera.co.jp/book/", Press(s, Set + "GENSAKU"));
		}
	}

	[Fact]
	public void StatisticsCountThePlayAndHelpAndCreditOpenAndClose()
	{
		using (GameSession s = GameSession.Started())
		{
			// Thirty taps and three seconds of play give the statistics a tap count and kill count
			// to show.
			Do(s, "tap 30", "wait 3", "click UI/TopBtn/Setting SettingUIView");
			Press(s, Set + "STATISTICS");
			string stats = s.Show(G + "TopStatistics");
			Assert.Contains("合計タップ回数：<color=#dd7744>30</color>", stats);
			// Kill and critical counts vary with play, so the expected text is built from the
			// saved totals, not fixed numbers.
			Assert.True(Save.TotalData.totalZako > 0);
			Assert.Contains("雑魚撃破数合計：<color=#dd7744>" + Save.TotalData.totalZako + "</color>", stats);
			Assert.Contains("合計クリティカル攻撃回数：<color=#dd7744>" + Save.TotalData.totalCritical + "</color>", stats);
			Do(s, "click " + G + "TopStatistics/Close CloseProc");
			// Closing a panel hides the whole top UI base, which is why each panel is reopened
			// through the setting button first.
			Assert.False(Obj("UI/TopUI/TopUIAllBase").activeSelf);

			Do(s, "click UI/TopBtn/Setting SettingUIView");
			Press(s, Set + "HELP");
			Assert.Contains("TopHelp/mainText: ■遊び方", s.Show("UI/TopUI"));
			Do(s, "click " + G + "TopHelp/Close CloseProc", "click UI/TopBtn/Setting SettingUIView");
			Press(s, Set + "CREDIT");
			string credit = s.Show("UI/TopUI");
			Assert.Contains("TopCredit/mainText: ■企画・開発", credit);
			Assert.DoesNotContain("TopHelp", credit);
			Do(s, "click " + G + "TopCredit/Close CloseProc");
			// Once the credit panel closes, nothing under UI/TopUI is shown at all.
			Assert.Equal("", s.Show("UI/TopUI"));
		}
	}

	[Fact]
	public void BackToTitleSavesAndStartingAgainKeepsTheGame()
	{
		using (GameSession s = GameSession.Started())
		{
			Do(s, "tap 30", "wait 6", "click UI/TopBtn/Setting SettingUIView");
			// One SE press steps medium to low (0.35), which must survive the title round trip
			// along with coins, wave and the 30 taps.
			Press(s, Set + "SE");
			// Coin and wave text are captured just before leaving, so the restarted game can be
			// compared exactly.
			string before = s.Show("UI/MainUI/CoinText") + s.Show("UI/MainUI/WaveText");
			Press(s, Set + "TITLE");
			Do(s, "wait 1");
			Assert.Contains("Title/title: タップしてスタート", s.Show());
			Do(s, "click Title/title PushStart", "wait 1");
			Assert.Equal(before, s.Show("UI/MainUI/CoinText") + s.Show("UI/MainUI/WaveText"));
			Assert.Equal(30UL, Save.TotalData.totalTap);
			Assert.Equal(0.35f, Obj("GameMain/SE").GetComponent<AudioSource>().volume);
		}
	}

	[Fact]
	public void ADoneMissionMarksTheTopButtonAndItsClaimPaysBPoints()
	{
		using (GameSession s = GameSession.Started())
		{
			// 1000 taps meet the first goal of the tap mission in row 7, which shows the clear
			// marker on the top button.
			Do(s, "tap 1000", "wait 0.1");
			Assert.Contains("UI/TopBtn/MissionClear/label", s.Show("UI/TopBtn"));
			Do(s, "click UI/TopBtn/MissionClear TrophyUIView");
			string row = Rows + "[7]";
			Assert.Contains(row + "/dataText: 1.00k / 1.00k", s.Show(row));
			Assert.Contains("DiaNum: 0", s.Show(Ach + "DiaNum"));
			// Claiming pays 5 B points (DiaNum 0 to 5). It also advances the row to the 10000-tap
			// goal and lights its first star.
			Press(s, row + "/btn");
			Assert.Contains("DiaNum: 5", s.Show(Ach + "DiaNum"));
			Assert.Equal(5L, MainGameControl.self.gem);
			Assert.Contains(row + "/titleText: 10000回タップする", s.Show(row));
			Assert.True(Obj(row + "/star0").activeSelf);
			// The top marker is checked again only after a short wait, by which time it is gone.
			Do(s, "wait 0.1");
			Assert.DoesNotContain("MissionClear", s.Show("UI/TopBtn"));
		}
	}

	[Fact]
	public void MissionProgressStopsAtTheLastGoalAndOnlyDoneStagesPay()
	{
		using (GameSession s = GameSession.Started())
		{
			// Two grit spawns add 200000 grit, enough to pass every goal of row 3 at once.
			Do(s, "click " + D + "RelicSpawn RelicSpawn", "click " + D + "RelicSpawn RelicSpawn", "click UI/TopBtn/MissionClear TrophyUIView");
			string grit = Rows + "[3]";
			Assert.Contains(grit + "/dataText: 100.00k / 10", s.Show(grit));
			Assert.Equal(100000L, Save.TData[3].longnum);	// 200000 は最後の目標 100000 で止まる
			Press(s, Rows + "[0]/btn");	// 雑魚 0/100: 受け取れない
			Assert.Equal(0L, MainGameControl.self.gem);
			// Six presses yield only five payouts, 5 + 10 + 20 + 30 + 50 = 115. The row ends at
			// stage 5 and shows completed.
			for (int i = 0; i < 6; i++) Press(s, grit + "/btn");
			Assert.Equal(5L + 10 + 20 + 30 + 50, MainGameControl.self.gem);
			Assert.Equal(5, Save.TData[3].stage);
			Assert.Contains(grit + "/btn/btnText: コンプ済", s.Show(grit));
			Assert.True(Obj(grit + "/bg_clear").activeSelf);
		}
	}

	[Fact]
	public void DebugPanelOpensAndItsSlidersMakeMoneyAndAttack()
	{
		using (GameSession s = GameSession.Started())
		{
			// The panel is hidden at x = -400 and shown at x = 0, and OnOff moves it between the
			// two.
			Assert.Equal(-400f, Obj("UI/Debug/baseObj").transform.localPosition.x);
			Do(s, "click UI/Debug/OnOff OnOff");
			Assert.Equal(0f, Obj("UI/Debug/baseObj").transform.localPosition.x);
			Assert.Contains("UI/Debug/versiontext: playerDB Ver:", s.Show("UI/Debug"));

			// Money generation is switched on first. Slider value 12 then sets the amount shown as
			// 100.00T, which the generate button adds to the coins.
			Do(s, "click " + D + "MoneyGenerateONOFF MoneyGenerateONOFF", "slide " + D + "moneySlider 12", "click " + D + "moneyGenerateBtn MoneyGenerateNow");
			Assert.Contains("nowMoneySliderpar: 100.00T", s.Show(D + "nowMoneySliderpar"));
			Assert.Contains("CoinText: 100.00T", s.Show("UI/MainUI/CoinText"));

			Do(s, "click " + D + "SliderONOFF SliderONOFF", "slide " + D + "AASlider 10", "wait 1");
			Assert.Contains("nowSliderpar: 10回/秒", s.Show(D + "nowSliderpar"));
			// At 10 taps per second, one second counts at most 10 taps. The lower bound of 5
			// leaves room for timing.
			Assert.InRange(Save.TotalData.totalTap, 5UL, 10UL);
			// Switching the slider off stops tapping: the total stays put over another second and
			// the slider hides.
			Do(s, "click " + D + "SliderONOFF SliderONOFF");
			ulong taps = Save.TotalData.totalTap;
			Do(s, "wait 1");
			Assert.Equal(taps, Save.TotalData.totalTap);
			Assert.False(Obj(D + "AASlider").activeSelf);

			Do(s, "click UI/Debug/OnOff OnOff");
			Assert.Equal(-400f, Obj("UI/Debug/baseObj").transform.localPosition.x);
		}
	}

	[Fact]
	public void DebugChangesStageAndWaveRespawnsTheBossAndBringsAChest()
	{
		using (GameSession s = GameSession.Started())
		{
			// Stage 25 is read after a wait. A request of 99999 is clamped to MAXSTAGE.
			Do(s, "click " + D + "StageChange StageChange 25", "wait 1");
			Assert.Contains("NowStageNo: 25", s.Show("UI/MainUI/NowStageNo"));
			Do(s, "click " + D + "StageChange StageChange 99999");
			Assert.Equal(MainGameControl.self.MAXSTAGE, MainGameControl.self.stageMainData.stage);
			// Wave 10 is the boss with 50 HP, and five taps at the starting 1 damage each leave
			// 45.
			Do(s, "click " + D + "StageChange StageChange 0", "click " + D + "StageWave StageWave 10", "wait 3", "tap 5");
			Assert.Contains("EnemyHP: 45 HP", s.Show("UI/MainUI/EnemyHP"));
			Do(s, "click " + D + "ChestSpawn ChestSpawn", "wait 1");	// ボス戦では出ない
			Assert.Contains("EnemyName: 風紀委員", s.Show("UI/MainUI/EnemyName"));
			// Respawning the boss restores its full 50 HP.
			Do(s, "click " + D + "BossRespawn BossRespawn", "wait 1");
			Assert.Contains("EnemyHP: 50 HP", s.Show("UI/MainUI/EnemyHP"));
			// On normal wave 3 the chest does appear as the enemy.
			Do(s, "click " + D + "StageWave StageWave 3", "wait 1", "click " + D + "ChestSpawn ChestSpawn", "wait 1");
			Assert.Contains("EnemyName: 宝箱", s.Show("UI/MainUI/EnemyName"));
			Assert.Contains("WaveText: 3/10", s.Show("UI/MainUI/WaveText"));
		}
	}

	[Fact]
	public void DebugSpawnsGritBPointsBadgesAndBento()
	{
		using (GameSession s = GameSession.Started())
		{
			// The totals are read after the eight-second wait. Grit lands at 100000 and B points
			// at 10000.
			Do(s, "click " + D + "RelicSpawn RelicSpawn", "click " + D + "GemSpawn GemSpawn", "click " + D + "GigaMoneySpawn GigaMoneySpawn", "wait 8");
			string screen = s.Show("UI/MainUI");
			Assert.Contains("RelicText: 100.00k", screen);
			Assert.Contains("GemText: 10.00k", screen);
			Assert.Contains("CoinText: 999.90mm", screen);
			Assert.Equal(100000L, MainGameControl.self.artifact);
			Assert.Equal(10000L, MainGameControl.self.gem);
			Do(s, "click " + D + "FairySpawnDef FairySpawnDef");	// 確率を通さずにお弁当を抽選し、えりかが来るのを待つ
			// Exactly one bento is stocked after the draw.
			Assert.Single(FieldMainControl.self.BentoDataStock);
		}
	}

	[Fact]
	public void DebugEndsTheTutorialRetreatsAHeroineTogglesAndResets()
	{
		using (GameSession s = GameSession.Started())
		{
			// Ending the tutorial sets its progress to 1000 and shows the heroes button.
			Do(s, "click " + D + "TutoEnd TutoEnd", "wait 1");
			Assert.Equal(1000, Save.SETData.tutorial);
			Assert.Contains("UI/UnderBtn/HeroBtn/label: 仲間", s.Show("UI/UnderBtn"));

			string hero = "UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0]";
			// Generated money pays for the first hero, which adds 5 hero DPS.
			Do(s, "click " + D + "MoneyGenerateONOFF MoneyGenerateONOFF", "click " + D + "moneyGenerateBtn MoneyGenerateNow", "click UI/UnderBtn/HeroBtn OnclickUnderBtn");
			Press(s, hero);
			Assert.Contains("HeroDPS: 5", s.Show("UI/MainUI/HeroDPS"));
			// Retreating the one hired heroine drops hero DPS to 0 and shows the resting popup.
			Do(s, "click " + D + "RandomMurder RandomMurder", "wait 1");
			Assert.Contains("HeroDPS: 0", s.Show("UI/MainUI/HeroDPS"));
			Assert.Contains("疲れて保健室で休んでいます", s.Show("UI/Popup"));

			Do(s, "click " + D + "DBTextONOFF DBTextONOFF");
			Assert.True(Obj(D + "dbtextObj").activeSelf);
			Do(s, "click " + D + "DBTextONOFF DBTextONOFF");
			Assert.False(Obj(D + "dbtextObj").activeSelf);

			ulong zako = Save.TotalData.totalZako;
			// Four seconds of auto attack must raise the kill count.
			Do(s, "click " + D + "AutoAttack AutoAttack", "wait 4");
			Assert.True(MainGameControl.self.AutoAttackFlag);
			Assert.True(Save.TotalData.totalZako > zako);
			Do(s, "click " + D + "AutoAttack AutoAttack");
			Assert.False(MainGameControl.self.AutoAttackFlag);

			// Reset is started from stage 25, so landing on stage 1 with tutorial 0 shows that
			// progress was cleared.
			Do(s, "click " + D + "StageChange StageChange 25", "click " + D + "ResetGame ResetGame", "wait 1");
			Assert.Contains("NowStageNo: 1", s.Show("UI/MainUI/NowStageNo"));
			Assert.Equal(0, Save.SETData.tutorial);
		}
	}
}
