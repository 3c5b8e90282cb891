/*
 * Runs one game per test on a Host over a fresh temp folder, unless a folder is given, with
 * Console output redirected into a buffer and a fixed random seed. Run returns only the text that
 * its own commands printed, and Dispose puts the console back and checks the engine's error list.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// 全部のテストが同じエンジン (静的な状態) を使うので、並列にしない
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// テスト用: 一時フォルダを保存先にしてホストでゲームを起動し、プレイヤーの入力を渡す
public sealed class GameSession : IDisposable
{
	public readonly string Folder;
	public readonly Host Host;
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	public GameSession(string folder = null, int seed = 1)
	{
		Folder = folder ?? Path.Combine(Path.GetTempPath(), "tapgame-test-" + Guid.NewGuid().ToString("N"));
		Console.SetOut(output);
		UnityEngine.Random.InitState(seed);
		Engine.Errors.Clear();
		Host = new Host(Folder);
		Host.Start();
	}

	/// タイトルからゲームを始める
	public static GameSession Started(string folder = null)
	{
		GameSession s = new GameSession(folder);
		s.Run("click Title/title PushStart", "wait 1");
		return s;
	}

	/// コマンドを順に実行し、その間の出力を返す
	public string Run(params string[] commands)
	{
		// Buffer length before the commands; everything after it is this call's output.
		int from = output.GetStringBuilder().Length;
		foreach (string c in commands) Host.Execute(c);
		return output.ToString().Substring(from);
	}

	public string Show(string path = null) { return Run("show" + (path == null ? "" : " " + path)); }

	public void Dispose()
	{
		Console.SetOut(console);
		// The console is restored first, then any errors the engine recorded during the session
		// fail the test.
		Assert.Empty(Engine.Errors);
	}
}
