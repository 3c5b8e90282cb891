/*
 * Starts at the title screen, presses start and checks stage one's opening values and that
 * playerDB.db is written into the session folder.
 */
using System.IO;
using Xunit;

/// 起動: タイトルから本編へ、初回の画面
public class StartTests
{
	[Fact]
	public void TitleStartsTheMainSceneAtStageOne()
	{
		using (GameSession s = new GameSession())
		{
			Assert.Contains("Title/title: タップしてスタート", s.Show());
			// The one-second wait comes before any main UI value is read.
			s.Run("click Title/title PushStart", "wait 1");
			string screen = s.Show("UI/MainUI");
			Assert.Contains("UI/MainUI/NowStageNo: 1", screen);
			Assert.Contains("UI/MainUI/WaveText: 1/10", screen);
			Assert.Contains("UI/MainUI/EnemyHP: 10 HP", screen);
			Assert.Contains("UI/MainUI/CoinText: 0", screen);
			Assert.Contains("UI/MainUI/MyDPS: 1", screen);
			Assert.True(File.Exists(Path.Combine(s.Folder, "playerDB.db")));
		}
	}
}
