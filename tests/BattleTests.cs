/*
 * Starts a game for each test through GameSession, feeds it tap, wait and click commands, and
 * checks both the printed screen and the live singletons. The cases are waves and badges after
 * tapping, a boss fight lost on time and won after a retry, and the enemy HP and badge formulas.
 * Line reads one value out of the text that Show prints.
 */
using UnityEngine;
using Xunit;

/// 戦闘: タップで敵を倒してバッジとウェーブが進む、ボス戦の勝ち負け、体力とドロップの式
public class BattleTests
{
	/// <summary>
	/// Returns the trimmed text after the first line that starts with "path: ", or null when no
	/// line starts so.
	/// </summary>
	static string Line(string screen, string path)
	{
		foreach (string l in screen.Split('\n')) if (l.StartsWith(path + ": ")) return l.Substring(path.Length + 2).Trim();
		return null;
	}

	[Fact]
	public void TappingDefeatsEnemiesDropsBadgesAndMovesTheWave()
	{
		using (GameSession s = GameSession.Started())
		{
			s.Run("tap 30", "wait 6");
			string screen = s.Show("UI/MainUI");
			Assert.NotEqual("1/10", Line(screen, "UI/MainUI/WaveText"));
			Assert.NotEqual("0", Line(screen, "UI/MainUI/CoinText"));
			Assert.True(SavableSingleton<SaveData>.Instance.TotalData.totalZako > 0 || MainGameControl.self.stageMainData.nowwave > 1);
		}
	}

	[Fact]
	public void BossIsBeatenForTheNextStageOrStopsTheWavesWhenTimeRunsOut()
	{
		using (GameSession s = GameSession.Started())
		{
			s.Run("click UI/Debug StageWave 10", "wait 1");
			Assert.True(WaveControl.self.enemytype == 2 || WaveControl.self.enemytype == 3);
			Assert.True(Engine.Find("UI/MainUI/BossTime").activeSelf);

			// 31 seconds outlast the boss timer, so the waves stop and the retry button appears
			// while the stage stays at 1.
			s.Run("wait 31");
			Assert.True(WaveControl.self.stopWaveStage);
			Assert.True(Engine.Find("UI/MainUI/BossBtn01").activeSelf);
			Assert.Equal(1, MainGameControl.self.stageMainData.stage);

			s.Run("click UI/MainUI/BossBtn01 BossRetry", "wait 1");
			Assert.False(WaveControl.self.stopWaveStage);
			Assert.Equal(2, WaveControl.self.enemytype);

			// 60 taps and 4 seconds are enough to beat the retried boss and move on to stage 2.
			s.Run("tap 60", "wait 4");
			Assert.Equal(2, MainGameControl.self.stageMainData.stage);
			Assert.Equal("2", Line(s.Show("UI/MainUI"), "UI/MainUI/NowStageNo"));
		}
	}

	[Fact]
	public void EnemyHpAndBadgeDropGrowWithTheStage()
	{
		using (GameSession s = GameSession.Started())
		{
			WaveControl w = WaveControl.self;
			Assert.Equal("10", BigCalNum.ConvertString(w.EnemyHpCal(1)));
			Assert.Equal("16", BigCalNum.ConvertString(w.EnemyHpCal(2)));
			Assert.True(w.EnemyHpCal(141) > w.EnemyHpCal(140) * 1.14f && w.EnemyHpCal(141) < w.EnemyHpCal(140) * 1.16f);
			BigCalNum gold = w.NowStageGoldCal("");
			Assert.Equal("2", BigCalNum.ConvertString(gold));
			MainGameControl.self.artifactCalParaData.AllGoldUp = 1f;
			Assert.Equal("4", BigCalNum.ConvertString(w.NowStageGoldCal("")));
		}
	}
}
