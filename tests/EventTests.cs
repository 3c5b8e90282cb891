/*
 * Checks field events in a running game: bento boxes that Erika brings and throws and that pay out
 * when tapped, video bentos that go through the ad popups, bento skill rewards, the gold chest
 * wave and the full first-run tutorial. Most tests start from Game, which skips the tutorial with
 * the debug panel. Until steps single frames until a condition holds and fails otherwise.
 * FlyingBox waits until some box can be touched and returns its path for a tap command, and Coins
 * lists the dropped badges still waiting to be picked up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// フィールドの出来事: お弁当 (えりかが投げる箱を触ると中身)、動画のお弁当と広告、宝箱、チュートリアル、くす玉
public class EventTests
{
	static MainGameControl Main { get { return MainGameControl.self; } }
	static FieldMainControl Field { get { return FieldMainControl.self; } }

	/// 落ちているバッジ (拾われる前) の数と一つの量
	static DropItemScript[] Coins() { return Field.CoinList.Where(c => c.activeSelf && c.GetComponent<BoxCollider2D>().enabled).Select(c => c.GetComponent<DropItemScript>()).ToArray(); }

	/// 条件が満たされるまでフレームを進める (seconds 秒まで)
	static void Until(System.Func<bool> done, float seconds)
	{
		// The limit is counted as 30 frames per second, so 20 seconds allows 600 frames; the
		// assert after the loop fails the test on a timeout.
		for (int i = 0; i < seconds * 30 && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	/// 飛んで来て触れるようになったお弁当箱のパス (えりかが歩いて行き、持って来て投げるまで待つ)
	static string FlyingBox()
	{
		// The lambda searches the stock again on every call, since boxes are added and removed
		// while frames run.
		System.Func<GameObject> box = () => Field.BentoBoxObjStock.FirstOrDefault(b => b.GetComponent<BentoShot>().GetOKFlag);
		Until(() => box() != null, 20);
		return Engine.PathOf(box());
	}

	static GameSession Game()
	{
		GameSession s = GameSession.Started();
		s.Run("click UI/Debug TutoEnd", "wait 1");
		return s;
	}

	[Fact]
	public void BentoFromTheDebugPanelIsThrownAndTouchingItDropsItsBadges()
	{
		using (GameSession s = Game())
		{
			// Read before the bento is opened, because tapping it raises totalChest by one.
			ulong opened = SavableSingleton<SaveData>.Instance.TotalData.totalChest;
			s.Run("click UI/Debug FairySpawn");
			string box = FlyingBox();
			Assert.Contains(box + "/label: お弁当", s.Show("Field/BentoRoute"));
			Assert.Empty(Coins());
			s.Run("tap " + box);
			// Ten badges of 2.00T each, so once they are collected within 7 seconds the purse
			// holds at least 20.00T.
			Assert.Equal(10, Coins().Length);
			Assert.All(Coins(), c => Assert.Equal("2.00T", BigCalNum.ConvertString(c.getcoinnum)));
			Assert.Empty(Field.BentoBoxObjStock);
			Assert.Equal(opened + 1, SavableSingleton<SaveData>.Instance.TotalData.totalChest);
			s.Run("wait 7");
			Assert.True(Main.coin >= new BigCalNum("20.00T"));
		}
	}

	/// 咲は箱が x > -20 を過ぎてから回り込むので、続けて来るお弁当の最初の箱は落ちる。次の箱から咲が打ち返し
	/// (梓の順番待ちに入る)、梓も並ぶと打ち返す。打ち返された箱も触れば中身
	[Fact]
	public void FirstBoxOfAStreakLandsThenSakiAndAzusaPassTheNextOnesOnAndErikaGoesBackAndWaveControlDrawsBentos()
	{
		using (GameSession s = Game())
		{
			// Five spawns queue a streak of five bentos.
			for (int i = 0; i < 5; i++) s.Run("click UI/Debug FairySpawn");
			BentoShot first = Engine.Find(FlyingBox()).GetComponent<BentoShot>();
			Until(() => !first.GetOKFlag, 2);
			Assert.Equal("rightdown", first.shotMode);
			Assert.Empty(Coins());
			Until(() => Field.MainAzusaScript.BentoXminusObjStock.Count > 0, 15);
			System.Func<GameObject> azusa = () => Field.BentoBoxObjStock.FirstOrDefault(b => b.GetComponent<BentoShot>().shotMode == "azusa" && b.GetComponent<BentoShot>().GetOKFlag);
			Until(() => azusa() != null, 40);
			s.Run("tap " + Engine.PathOf(azusa()));
			Assert.Equal(10, Coins().Length);
			Until(() => Field.MainErikaScript.phase == 0 && Field.BentoDataStock.Count == 0, 20);
			// Precision 0 compares after rounding to whole units, so Erika must stand back at -45.
			Assert.Equal(-45f, Field.MainErikaScript.transform.localPosition.x, 0);

			// With BentoPar at 1 no debug click is needed: the test waits up to 31 seconds for
			// WaveControl to queue a bento on its own.
			WaveControl.self.BentoPar = 1f;
			Until(() => Field.BentoDataStock.Count > 0, 31);
		}
	}

	[Fact]
	public void ResetAllBentoClearsTheQueueTheFlyingBoxAndErikasBentoAndSheGoesBack()
	{
		using (GameSession s = Game())
		{
			Field.SetUpBento("coin", "100", false);
			Field.SetUpBento("gem", "5", false);
			FlyingBox();
			Field.ResetAllBento();
			s.Run("wait 0.1");
			Assert.Empty(Field.BentoDataStock);
			Assert.Empty(Field.BentoBoxObjStock);
			// Show prints nothing for the route once the queue, the flying box and its clone are
			// gone.
			Assert.Equal("", s.Show("Field/BentoRoute"));
			Assert.Null(Engine.Find("Field/BentoRoute/Bento(Clone)"));
			// Six more seconds let Erika return to phase 0, and no badges appear from the cleared
			// bentos.
			s.Run("wait 6");
			Assert.Equal(0, Field.MainErikaScript.phase);
			Assert.Empty(Coins());
		}
	}

	[Fact]
	public void VideoBentoAsksForTheAdDecliningPaysNothingWatchingPaysAfterTheVideo()
	{
		using (GameSession s = Game())
		{
			PopFairyBase pop = PopupUIMain.self.FairyBase.GetComponent<PopFairyBase>();
			TopFairyBase top = TopUIMain.self.TopFairy.GetComponent<TopFairyBase>();
			// The last argument marks a video bento: tapping it opens the fairy popup and the ad
			// window instead of dropping badges.
			Field.SetUpBento("coin", "100", true);
			s.Run("tap " + FlyingBox());
			Assert.True(pop.gameObject.activeInHierarchy);
			Assert.Equal("100のバッジを獲得", pop.rewardText.text);
			Assert.True(AdfurikunControl.self.VideoWindowView);
			string no = Engine.PathOf(pop.btnNGImage.gameObject);
			// Declining takes the NG button's click and release; after 5 seconds both popups are
			// closed and nothing was paid.
			s.Run("click " + no + " Btn2Click", "click " + no + " Btn2Up", "wait 5");
			Assert.False(pop.gameObject.activeInHierarchy);
			Assert.False(top.gameObject.activeInHierarchy);
			Assert.Empty(Coins());

			Field.SetUpBento("gem", "5", true);
			s.Run("tap " + FlyingBox());
			long gem = Main.gem;
			string yes = Engine.PathOf(pop.btnOKImage.gameObject);
			// Run returns the log written by these commands, where the ad control reports the
			// reward movie.
			string log = s.Run("click " + yes + " Btn1Click", "click " + yes + " Btn1Up", "wait 1");
			Assert.Contains("Adfurikun: movie reward playing", log);
			Assert.True(AdfurikunControl.self.VideoWindowView);
			Assert.False(top.gameObject.activeInHierarchy);
			// The reward popup opens only after the movie time, and the 5 B points are added by
			// its OK button, not before.
			s.Run("wait 2.5");
			Assert.True(top.gameObject.activeInHierarchy);
			Assert.Equal("Bポイントを5獲得", top.rewardText.text);
			Assert.Equal(gem, Main.gem);
			string ok = Engine.PathOf(top.btnOKImage.gameObject);
			s.Run("click " + ok + " Btn1Click", "click " + ok + " Btn1Up");
			Assert.Equal(gem + 5, Main.gem);
			Assert.False(top.gameObject.activeInHierarchy);
			Assert.False(AdfurikunControl.self.VideoWindowView);
		}
	}

	[Fact]
	public void BentoSkillRunsHalfItsTimeWithoutCooldownAndAddsTimeWhenRunning()
	{
		using (GameSession s = Game())
		{
			MainGameControl.PlayerSkillData skill = Main.playerSkillData[3];
			// A bento skill reward while skill 3 is idle gives about 15 seconds, so usetime lies
			// in (14, 15] after 0.1 s; a second reward while it runs adds time beyond 29.
			Field.BentoRewardGet(Vector3.zero, "skill", "3");
			s.Run("wait 0.1");
			Assert.True(skill.usetime > 14 && skill.usetime <= 15);
			Assert.True(Engine.Find("UI/SkillBtns/Skill3").activeSelf);
			Assert.True(SkillMainControl.self.PlayerScript.skill3Obj.activeSelf);
			Field.BentoRewardGet(Vector3.zero, "skill", "3");
			Assert.True(skill.usetime > 29);
			s.Run("wait 31");
			Assert.False(SkillMainControl.self.PlayerScript.skill3Obj.activeSelf);
			Assert.Equal(0d, Main.playerMainData.skill3time);

			Field.BentoRewardGet(Vector3.zero, "skill", "2");
			s.Run("wait 0.1");
			Assert.True(Field.MainAzusaScript.skill2Flag);
		}
	}

	[Fact]
	public void GoldChestWaveChestIsBeatenThenLandsAndBreaksIntoBadges()
	{
		using (GameSession s = Game())
		{
			s.Run("click UI/Debug ChestSpawn", "wait 0.5");
			Assert.Contains("UI/MainUI/EnemyName: 宝箱", s.Show("UI/MainUI"));
			// The chest is the single child of the zako enemy holder that has a ChestMainControl.
			ChestMainControl chest = EnemyZakoControl.self.transform.Cast<Transform>().Select(t => t.GetComponent<ChestMainControl>()).Single(c => c != null);
			ulong opened = SavableSingleton<SaveData>.Instance.TotalData.totalChest;
			// Ten taps beat the chest: the wave moves to 2 at once, but its badges only land after
			// 2 seconds.
			s.Run("tap 10");
			Assert.Equal(opened + 1, SavableSingleton<SaveData>.Instance.TotalData.totalChest);
			Assert.Empty(Coins());
			Assert.Equal(2, Main.stageMainData.nowwave);
			s.Run("wait 2");
			Assert.Equal(10, Coins().Length);
			Assert.All(Coins(), c => Assert.Equal("2", BigCalNum.ConvertString(c.getcoinnum)));
			// Uses the engine's == operator, so a destroyed chest counts as null.
			Assert.True(chest == null);
		}
	}

	[Fact]
	public void FirstStartWalksThroughTheTutorialStepsToTheEnd()
	{
		using (GameSession s = GameSession.Started())
		{
			TutorialControl t = TutorialControl.self;
			System.Collections.Generic.List<int> seen = new System.Collections.Generic.List<int>();
			bool bento = false;
			// コマンドを done まで繰り返し、出たチュートリアルを順に覚える
			System.Action<string, System.Func<bool>> play = (cmd, done) =>
			{
				// Each pass runs the command once and notes the index of any newly shown tutorial,
				// in first-seen order. While tutorial 4 is shown it records whether a 100-badge
				// coin bento is queued, and 400 passes is the limit.
				for (int i = 0; i < 400 && !done(); i++)
				{
					s.Run(cmd);
					int shown = System.Array.FindIndex(t.TutoObj, o => o.activeInHierarchy);
					if (shown >= 0 && !seen.Contains(shown)) seen.Add(shown);
					if (shown == 4) bento |= Field.BentoDataStock.Any(b => b.type == "coin" && b.value == "100");
				}
				Assert.True(done());
			};
			string[] tabs = { "PlayerBtn", "HeroBtn", "ArtifactBtn", "GemBtn" };
			System.Func<string, bool> tab = n => Engine.Find("UI/UnderBtn/" + n).activeSelf;

			play("wait 0.1", () => seen.Count == 1);
			Assert.All(tabs, n => Assert.False(tab(n)));
			// Taps until the badges cover the next player level price; the next line then waits
			// for the second tutorial.
			play("tap", () => Main.coin >= Main.playerMainData.nextPrice);
			play("wait 0.1", () => seen.Count == 2);
			Assert.True(tab("PlayerBtn"));
			s.Run("click UI/Tutorial/TutoUIAllBase/Close CloseTutoUI");
			Assert.False(t.TutoUIAllBase.activeSelf);

			// Taps up to the boss (enemytype 2), then lets the boss time run out so the waves stop
			// and the fourth distinct tutorial shows, which sets tutorialA in the save.
			play("tap", () => WaveControl.self.enemytype == 2);
			play("wait 1", () => WaveControl.self.stopWaveStage);
			play("wait 0.1", () => seen.Count == 4);
			Assert.Equal(1, SavableSingleton<SaveData>.Instance.SETData.tutorialA);
			s.Run("click UI/MainUI/BossBtn01 BossRetry");
			play("tap", () => Main.stageMainData.stage == 2);
			// Beating the boss reaches stage 2; the hero tab stays hidden at tutorial step 8 and
			// shows at 9.
			play("wait 0.5", () => Main.settingData.tutorial >= 8);
			Assert.False(tab("HeroBtn"));
			play("tap", () => Main.settingData.tutorial == 9);
			Assert.True(tab("HeroBtn"));
			// Tutorials 0 to 5 must each have appeared, in exactly this order.
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, seen);
			Assert.True(bento);

			// Hiring the first heroine ends the tutorial: the step becomes 1000 in both
			// settingData and the save, and every tab shows.
			s.Run("click UI/UnderBtn/HeroBtn OnclickUnderBtn",
				"click UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0] BtnClick", "click UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0] BtnUp", "wait 0.1");
			Assert.Equal(1000, Main.settingData.tutorial);
			Assert.Equal(1000, SavableSingleton<SaveData>.Instance.SETData.tutorial);
			Assert.All(tabs, n => Assert.True(tab(n)));
		}
	}
}
