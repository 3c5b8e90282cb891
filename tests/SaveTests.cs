/*
 * Drives the game through a scripted GameSession and checks that state survives quitting, pausing
 * and the cloud-save screens. Each test issues click, tap, type, wait, pause, resume and quit
 * commands, then reads screen text through Line and values from the game singletons. Restarts go
 * through StartAgain, so only what was written to disk reaches the next session. Account tests use
 * Net to let Parse replies arrive. Two tests change static state (the Parse client's lock, the
 * Google Play save folder) and put it back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Parse;
using UnityEngine;
using Xunit;

/// 保存: 終了と再開、離れていた間のバッジ、アカウントのクラウドセーブ (Parse)、Google Play のセーブデータ、iOS の画面
public class SaveTests
{
	/// <summary>
	/// Acc is the account cloud-save panel and GP the Google Play panel, both built on the Top
	/// group path.
	/// </summary>
	const string Top = "UI/TopUI/TopUIAllBase/TopUIGroup/";
	const string Acc = Top + "TopCloudSave/";
	const string GP = Top + "TopCloudSaveA/";
	/// <summary>
	/// The [0] index picks the first of the cloned rows in the heroine list.
	/// </summary>
	const string Hero = "UI/UnderMenu/HeroMenu/ScrollMainBoard/UIHeroBase(Clone)[0]";

	/// <summary>
	/// Returns the text after "path: " on the first line of a Show dump that starts with that exact
	/// prefix, or null when no such line exists. Example: for the line "UI/MainUI/CoinText: 12" it
	/// skips path.Length + 2 characters and returns "12".
	/// </summary>
	static string Line(string screen, string path)
	{
		foreach (string l in screen.Split('\n')) if (l.StartsWith(path + ": ")) return l.Substring(path.Length + 2).Trim();
		return null;
	}

	/// ボタンを押して離す (BtnClick → BtnUp)
	static string Press(GameSession s, string path) { return s.Run("click " + path + " BtnClick", "click " + path + " BtnUp"); }

	/// Parse の答えは別スレッドで実時間に来る: 答えが画面に出るまで (既定: 通信中・取得中が消えるまで) 実時間とゲーム時間を待つ
	static void Net(GameSession s, Func<bool> done = null)
	{
		// By default the panel counts as answered once neither the connecting text nor the
		// fetching text remains on the account panel.
		done = done ?? (() => { string a = s.Show(Acc); return !a.Contains("通信中") && !a.Contains("取得中"); });
		// Polls at most 50 times, each time sleeping 50 ms of real time and advancing 0.2 s of
		// game time. After about 2.5 s real and 10 s game time it returns without error, so the
		// caller's next assertion reports the failure.
		for (int i = 0; i < 50; i++) { Thread.Sleep(50); s.Run("wait 0.2"); if (done()) return; }
	}

	/// タップでバッジを貯めてステージ2へ、最初の仲間 (陽菜) を雇い、レベルを1つ上げる
	static void PlayAndHire(GameSession s)
	{
		// The extra taps and the player row pressed last leave player level 2 and heroine level 1,
		// which the resume test asserts.
		for (int i = 0; i < 30; i++) s.Run("tap 10", "wait 1");
		s.Run("wait 5", "click UI/UnderBtn/HeroBtn OnclickUnderBtn");
		Press(s, Hero);
		s.Run("tap 20", "wait 5", "click UI/UnderBtn/PlayerBtn OnclickUnderBtn");
		Press(s, "UI/UnderMenu/PlayerMenu/ScrollMainBoard/UIPlayerBase(Clone)");
		s.Run("wait 1");
	}

	/// 離れていた秒数で払われるバッジ: 仲間の DPS × 秒/5 を今のステージの敵の体力で割った周回分のドロップ
	static BigCalNum AwayPay(double seconds)
	{
		// Reads the live singletons, so it must run inside the session whose state is checked.
		// Example: heroine DPS 5 over 3600 s gives 5 × 720 = 3600 damage; against an enemy with 80
		// HP that is 45 kills, each paying the stage gold.
		int stage = MainGameControl.self.stageMainData.stage;
		BigCalNum total = MainGameControl.self.GetHeroNowDPS(1) * (seconds / 5);
		return WaveControl.self.NowStageGoldCal("restart") * (total / WaveControl.self.EnemyHpCal(stage));
	}

	/// もう一度起動する: 同じ保存ファイルを新しいフォルダに写して始める (プロセスの中に残ったデータや Parse のログインは持ち越さない)
	static GameSession StartAgain(string folder)
	{
		// The copy sits beside the original with "-again" appended. File.Copy without overwrite
		// throws if a copied file already exists there, so each folder can be started again only
		// once.
		string copy = folder + "-again";
		foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
		{
			// GetRelativePath keeps subfolders, such as parse/PlayData, in the same layout under
			// the copy.
			string to = Path.Combine(copy, Path.GetRelativePath(folder, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		return GameSession.Started(copy);
	}

	/// <summary>
	/// Opens settings, then the account panel, and waits until its connecting text has gone before
	/// the test reads it.
	/// </summary>
	static void OpenAccount(GameSession s)
	{
		s.Run("click UI/TopBtn/Setting SettingUIView", "click " + Top + "TopSetting/CLOUD CloudSaveUIView");
		Net(s);
	}

	/// <summary>
	/// Text of the account panel's message popup, or null when that text line is absent from the
	/// dump.
	/// </summary>
	static string Message(GameSession s) { return Line(s.Show(Acc + "MessageObj"), Acc + "MessageObj/MessageText"); }

	/// <summary>
	/// Plays, hires, changes the BGM setting and quits, then starts from a copy of the save. The
	/// coin text, stage and DPS texts, levels, stage, wave and BGM label must match what was seen
	/// before quitting.
	/// </summary>
	[Fact]
	public void QuitAndStartAgainResumesLevelBadgesHeroinesStageAndSettings()
	{
		string folder, main, coin;
		int lv, stage, wave;
		using (GameSession s = GameSession.Started())
		{
			folder = s.Folder;
			PlayAndHire(s);
			s.Run("click UI/TopBtn/Setting SettingUIView");
			Press(s, Top + "TopSetting/BGM");
			s.Run("click " + Top + "TopSetting CloseProc", "wait 6");
			main = s.Show("UI/MainUI");
			// Level, stage and wave are read before quit. Coin is read after it, because quitting
			// can still change it.
			lv = MainGameControl.self.playerMainData.lv;
			stage = MainGameControl.self.stageMainData.stage;
			wave = MainGameControl.self.stageMainData.nowwave;
			s.Run("quit");
			coin = BigCalNum.ConvertString(MainGameControl.self.coin);	// 落ちていたバッジも拾って保存
		}
		// Level 2 confirms the upgrade in PlayAndHire took place, so the later equality shows the
		// upgrade was saved.
		Assert.Equal(2, lv);
		using (GameSession s = StartAgain(folder))
		{
			string again = s.Show("UI/MainUI");
			Assert.Equal(coin, Line(again, "UI/MainUI/CoinText"));
			foreach (string p in new[] { "NowStageNo", "MyDPS", "HeroDPS" })
				Assert.Equal(Line(main, "UI/MainUI/" + p), Line(again, "UI/MainUI/" + p));
			Assert.Equal(lv, MainGameControl.self.playerMainData.lv);
			// heroMainData[1] at level 1 matches the single hire made before quitting.
			Assert.Equal(1, MainGameControl.self.heroMainData[1].lv);
			Assert.Equal(stage, MainGameControl.self.stageMainData.stage);
			Assert.Equal(wave, MainGameControl.self.stageMainData.nowwave);
			s.Run("click UI/TopBtn/Setting SettingUIView");
			Assert.Contains("BGM音量：中", s.Show(Top + "TopSetting"));
		}
	}

	/// <summary>
	/// A pause and resume shorter than a minute leaves endtime at 0. Winding the stored endtime
	/// back by 3600, once while paused and once after quit, must pay at least AwayPay(3600) each
	/// time.
	/// </summary>
	[Fact]
	public void BadgesEarnedWhileAwayArePaidOnResumeAndAtTheNextStart()
	{
		string folder;
		BigCalNum saved, away;
		using (GameSession s = GameSession.Started())
		{
			folder = s.Folder;
			PlayAndHire(s);
			// 1分未満の離席では何も払わない (離席時刻は消える)
			s.Run("wait 6", "pause", "resume", "wait 6");
			Assert.Equal(0, SavableSingleton<SaveData>.Instance.SETData.endtime);

			// 1時間離れていた: 戻るとバッジが5つ落ちて、拾われる
			s.Run("pause");
			BigCalNum before = MainGameControl.self.coin;
			away = AwayPay(3600);
			// Subtracting an hour from the stored pause time makes resume measure an hour away
			// without waiting that long.
			SavableSingleton<SaveData>.Instance.SETData.endtime -= 3600;
			s.Run("resume", "wait 8");
			// One badge of slack covers rounding. Example: with before = 100 and away = 45, coin
			// must reach at least 144.
			Assert.True(MainGameControl.self.coin + new BigCalNum(1d, 0) >= before + away);
			Assert.Equal(0, SavableSingleton<SaveData>.Instance.SETData.endtime);

			// 終了して1時間後に起動しても払われる
			s.Run("quit");
			// After quit the time is wound back and Save is called again, so the copied file
			// carries the earlier endtime.
			SavableSingleton<SaveData>.Instance.SETData.endtime -= 3600;
			SavableSingleton<SaveData>.Instance.Save();
			// saved and away are taken from the state just written, which the restarted session is
			// compared against.
			saved = MainGameControl.self.coin;
			away = AwayPay(3600);
		}
		using (GameSession s = StartAgain(folder))
		{
			s.Run("wait 8");
			Assert.True(MainGameControl.self.coin + new BigCalNum(1d, 0) >= saved + away);
		}
	}

	/// <summary>
	/// Hires the first heroine with 1000 coins, kills her through the debug command and restarts
	/// from a copy. Her death time and revive price must come back from the save.
	/// </summary>
	[Fact]
	public void ARetreatedHeroineIsStillAwayAfterARestartAndHerPriceIsForTheTimeLeft()
	{
		string folder;
		using (GameSession s = GameSession.Started())
		{
			folder = s.Folder;
			s.Run("click UI/Debug TutoEnd", "wait 1");
			MainGameControl.self.coin = new BigCalNum(1000, 0);
			s.Run("click UI/UnderBtn/HeroBtn OnclickUnderBtn", "wait 1");
			Press(s, Hero);
			s.Run("click UI/Debug RandomMurder", "wait 1", "quit");
		}
		using (GameSession s = StartAgain(folder))
		{
			// deathtime is a Unix time in seconds, so subtracting the current Unix time gives the
			// seconds still left.
			double left = MainGameControl.self.heroMainData[1].deathtime - UnixTimeLib.DateTimeToUnixTime(DateTime.UtcNow);
			Assert.InRange(left, 1, 60);	// レベル1: 撤退は1分
			Assert.Equal(1L, MainGameControl.self.heroMainData[1].deathgem);	// 5分につき1
		}
	}

	/// <summary>
	/// Creates an account, uploads, and checks the download summary. The test then plays on and
	/// downloads, expecting a scene reload that restores the uploaded coin text and BGM volume.
	/// </summary>
	[Fact]
	public void AccountIsCreatedTheSaveUploadedAndDownloadedBack()
	{
		using (GameSession s = GameSession.Started())
		{
			s.Run("tap 30", "wait 6", "click UI/TopBtn/Setting SettingUIView");
			Press(s, Top + "TopSetting/BGM");	// 設定もアップロードされる
			s.Run("click " + Top + "TopSetting CloseProc");
			string coin = Line(s.Show("UI/MainUI"), "UI/MainUI/CoinText");
			OpenAccount(s);
			// Both fields are filled before Create reads them.
			s.Run("type " + Acc + "FormObj/IDform alice", "type " + Acc + "FormObj/PWform secret");
			Press(s, Acc + "SinginLogin/Create");
			Net(s);
			Assert.Equal("アカウント作成に成功しました。 / ログイン後の画面に移動します。", Message(s));
			Press(s, Acc + "MessageObj/close");
			Net(s);
			Assert.Contains("aliceでログイン中です。", s.Show(Acc + "UpDownObj"));
			// A new account has no upload yet, so the last-update line reads none.
			Assert.Contains("最終更新日時 / なし", s.Show(Acc + "UpDownObj"));

			Press(s, Acc + "UpDownObj/UpIcon");
			Press(s, Acc + "UpWaitObj/upload");
			Net(s);
			Assert.Equal("セーブデータの / アップロードが完了しました。", Message(s));
			Press(s, Acc + "MessageObj/close");
			Net(s);
			Press(s, Acc + "UpDownObj/DownIcon");
			// The download view only shows a summary of the uploaded save; downcancel leaves the
			// local game as it is.
			string summary = Line(s.Show(Acc + "DownWaitObj"), Acc + "DownWaitObj/DownDataText");
			Assert.Contains("レベル：1 / バッジ：" + coin + " / グリット：0 / Bポイント：0 / ステージ：1", summary);
			Press(s, Acc + "DownWaitObj/downcancel");
			s.Run("click " + Acc + " CloseTopFunc");

			// 手元で進めてから、アップロードしたデータに戻す
			s.Run("tap 30", "wait 6");
			Assert.NotEqual(coin, Line(s.Show("UI/MainUI"), "UI/MainUI/CoinText"));
			OpenAccount(s);
			Press(s, Acc + "UpDownObj/DownIcon");
			Press(s, Acc + "DownWaitObj/download");
			// The processing message is already shown before any wait.
			Assert.Equal("処理中… / しばらくお待ち下さい。", Message(s));
			string reload = s.Run("wait 3");
			// Three seconds of game time lets the download reload the scene, which writes the
			// LoadLevel line to the log.
			Assert.Contains("LoadLevel: BGroup", reload);
			Assert.Equal(coin, Line(s.Show("UI/MainUI"), "UI/MainUI/CoinText"));
			// The one BGM press made before uploading must come back as volume 0.65 after the
			// download, so settings travel with the save.
			Assert.Equal(0.65f, Engine.Find("GameMain/BGM").GetComponent<AudioSource>().volume);
			Assert.Equal("alice", SavableSingleton<AccountSaveData>.Instance.parseId);
		}
	}

	[Fact]
	public void EmptyFieldsTakenNameWrongPasswordTimeOutAndServerFailureEachGiveTheirMessage()
	{
		using (GameSession s = GameSession.Started())
		{
			OpenAccount(s);
			// No Net follows, because the empty-field check answers at once.
			Press(s, Acc + "SinginLogin/Login");
			Assert.Equal("ユーザー名が空です。 / 入力内容を確認してください。", Message(s));
			Press(s, Acc + "MessageObj/close");
			s.Run("type " + Acc + "FormObj/IDform bob");
			Press(s, Acc + "SinginLogin/Create");
			Assert.Equal("パスワードが空です。 / 入力内容を確認してください。", Message(s));
			Press(s, Acc + "MessageObj/close");
			s.Run("type " + Acc + "FormObj/PWform pw1");
			Press(s, Acc + "SinginLogin/Create");
			// This Create succeeds; its message is closed without checking, leaving the account
			// logged in.
			Net(s);
			Press(s, Acc + "MessageObj/close");
			Net(s);

			// ログアウトすると入力欄に戻り、アカウントの記録も消える
			s.Run("click " + Acc + "UpDownObj/Logout LogOutFunc");
			Net(s);
			Assert.Contains(Acc + "SinginLogin/Create", s.Show(Acc));
			Assert.Equal("", SavableSingleton<AccountSaveData>.Instance.parseId);

			// The name field still holds the earlier name, so only the password is typed, and
			// Create then hits the taken name.
			s.Run("type " + Acc + "FormObj/PWform pw2");
			Press(s, Acc + "SinginLogin/Create");
			Net(s);
			Assert.Equal("すでに使われているユーザー名です。 / 別のユーザー名を入力してください。", Message(s));
			Press(s, Acc + "MessageObj/close");
			// Logging in with the second password fails, because the account was created with the
			// first.
			Press(s, Acc + "SinginLogin/Login");
			Net(s);
			Assert.Equal("ログインに失敗しました。 / 入力内容を確認してください。", Message(s));
			Assert.Null(ParseUser.CurrentUser);

			// 答えが20秒来ないとタイムアウト: 閉じると入力欄に戻る
			Press(s, Acc + "MessageObj/close");
			// The Parse client's private static Lock is taken by reflection and held, so no reply
			// can come back and the 20-second timeout fires. The finally block releases it, after
			// which the pending login completes late.
			object parseLock = typeof(ParseClient).GetField("Lock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Monitor.Enter(parseLock);
			try
			{
				s.Run("type " + Acc + "FormObj/PWform pw1");
				Press(s, Acc + "SinginLogin/Login");
				// 21 s of game time passes the 20-second limit.
				s.Run("wait 21");
				Assert.Equal("通信がタイムアウトしました。 / 通信環境をお確かめの上 / 再度時間をおいてお試し下さい。", Message(s));
				Press(s, Acc + "MessageObj/close");
				Assert.Contains(Acc + "SinginLogin/Login", s.Show(Acc));
			}
			finally { Monitor.Exit(parseLock); }

			// 遅れてログインした。保存先の答えが壊れている (通信が切れた) と、取得もアップロードも失敗を表示する
			string broken = Path.Combine(s.Folder, "parse", "PlayData");
			Directory.CreateDirectory(broken);
			File.WriteAllText(Path.Combine(broken, "broken.json"), "");
			Net(s, () => s.Show(Acc + "UpDownObj").Contains("最終更新日時 / 取得できませんでした"));
			Press(s, Acc + "UpDownObj/UpIcon");
			Press(s, Acc + "UpWaitObj/upload");
			Net(s);
			Assert.Equal("セーブデータの / アップロードに失敗しました。 / 時間をおいて再度お試し下さい。", Message(s));
		}
	}

	[Fact]
	public void SavedAccountLogsInByItselfAndUploadsWhenTheAppGoesToTheBackground()
	{
		string folder;
		using (GameSession s = GameSession.Started())
		{
			folder = s.Folder;
			OpenAccount(s);
			s.Run("type " + Acc + "FormObj/IDform carol", "type " + Acc + "FormObj/PWform pw");
			Press(s, Acc + "SinginLogin/Create");
			Net(s);
			// Quitting right after Create keeps the account in the save, so the next start can log
			// in by itself.
			s.Run("quit");
		}
		using (GameSession s = StartAgain(folder))
		{
			// The debug text collects BackGroundSave lines. Waiting for the Login prefix first,
			// then asserting success, tells a missing attempt apart from a failed one.
			Net(s, () => DebugControl.self.dbtexttext.text.Contains("BackGroundSave:Login"));
			Assert.Contains("BackGroundSave:Login success", DebugControl.self.dbtexttext.text);
			s.Run("tap 30", "wait 6", "pause", "wait 1");
			// 裏ではフレームが進まない: アップロードはバックグラウンドに行く間に済む
			string coin = Line(s.Show("UI/MainUI"), "UI/MainUI/CoinText");
			// The parse/PlayData folder must hold exactly one file (Single throws on zero or
			// several), and it must already contain the current coin text as a JSON field.
			Assert.Contains("\"coin\":\"" + coin + "\"", File.ReadAllText(Directory.GetFiles(Path.Combine(s.Folder, "parse", "PlayData")).Single()));
			s.Run("resume");
			// The save result line is awaited only after resume.
			Net(s, () => DebugControl.self.dbtexttext.text.Contains("BackGroundSave:save"));
			Assert.Contains("BackGroundSave:save success", DebugControl.self.dbtexttext.text);

			// 画面を開くと保存したアカウントでログイン済み、裏でアップロードしたデータが見える
			OpenAccount(s);
			Assert.Contains("carolでログイン中です。", s.Show(Acc + "UpDownObj"));
			Press(s, Acc + "UpDownObj/DownIcon");
			// The download summary must show the coin that was uploaded in the background.
			Assert.Contains("バッジ：" + coin, s.Show(Acc + "DownWaitObj"));
		}
	}

	[Fact]
	public void GooglePlayScreenUploadsAndDownloadsTheSave()
	{
		using (GameSession s = GameSession.Started())
		{
			s.Run("tap 30", "wait 6", "click UI/TopBtn/Setting SettingUIView");
			string coin = Line(s.Show("UI/MainUI"), "UI/MainUI/CoinText");
			Press(s, Top + "TopSetting/SAVE");
			// Before any upload the data line reads none, and DownIcon must not open the download
			// dialog.
			Assert.Equal("なし", Line(s.Show(GP), GP + "dataText"));
			Press(s, GP + "DownIcon");
			Assert.False(Engine.Find(GP + "DownFinObj").activeSelf);	// データがないとダウンロードできない

			Press(s, GP + "UpIcon");
			Press(s, GP + "UpCheckObj/upload");
			// This panel needs no Net: 0.1 s of game time after the upload, the finished text is
			// shown.
			s.Run("wait 0.1");
			string screen = s.Show(GP);
			Assert.Equal("アップロードが / 完了しました", Line(screen, GP + "UpFinObj/upText1"));
			Assert.Contains("レベル：1 / バッジ：" + coin + " / グリット：0 / Bポイント：0 / ステージ：1", Line(screen, GP + "dataText"));
			Press(s, GP + "UpFinObj/closeUp");
			s.Run("click " + GP + " CloseTopFunc", "tap 30", "wait 6");
			Assert.NotEqual(coin, Line(s.Show("UI/MainUI"), "UI/MainUI/CoinText"));

			s.Run("click UI/TopBtn/Setting SettingUIView");
			Press(s, Top + "TopSetting/SAVE");
			Press(s, GP + "DownIcon");
			Press(s, GP + "DownFinObj/download");
			// The download reloads the scene, as the LoadLevel line shows, and the coin text
			// returns to the uploaded value.
			Assert.Contains("LoadLevel: BGroup", s.Run("wait 3"));
			Assert.Equal(coin, Line(s.Show("UI/MainUI"), "UI/MainUI/CoinText"));

			// 保存先に書けないとアップロード失敗の表示
			GooglePlayGames.PlayGamesSavedGames.Folder = Path.Combine(s.Folder, "SaveData.json");
			try
			{
				s.Run("click UI/TopBtn/Setting SettingUIView");
				Press(s, Top + "TopSetting/SAVE");
				Press(s, GP + "UpIcon");
				Press(s, GP + "UpCheckObj/upload");
				s.Run("wait 0.1");
				Assert.Equal("アップロードに失敗しました / 通信環境をお確かめ下さい。", Line(s.Show(GP), GP + "UpFinObj/upText1"));
			}
			finally { GooglePlayGames.PlayGamesSavedGames.Folder = null; }
		}
	}

	/// <summary>
	/// Checks only the first state of the iOS panel: both texts show connecting, and DownIcon does
	/// not open the download dialog.
	/// </summary>
	[Fact]
	public void IosScreenOpensAndShowsItsState()
	{
		using (GameSession s = GameSession.Started())
		{
			s.Run("click UI/TopBtn/Setting SettingUIView", "click " + Top + "TopSetting/ICLOUD CloudSaveUIViewI");
			string screen = s.Show(Top + "TopCloudSaveI");
			Assert.Equal("最終更新日時 / 通信中…", Line(screen, Top + "TopCloudSaveI/UpDownTimeText"));
			Assert.Equal("通信中…", Line(screen, Top + "TopCloudSaveI/dataText"));
			Press(s, Top + "TopCloudSaveI/DownIcon");
			Assert.False(Engine.Find(Top + "TopCloudSaveI/DownFinObj").activeSelf);
		}
	}
}
