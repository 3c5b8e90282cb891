/*
 * Drives the game without a window. It builds SQLite databases from SQL scripts, points Unity's
 * application paths at them, builds scenes through Scenes.Build and steps frames through Engine.
 * Start must run before Execute, because Start clears the engine, installs the scene loader and
 * builds Title. Execute turns one text command into Engine calls. The tap, click, slide and resume
 * commands end with Engine.Frame so the game reacts before the next line. Failures are printed as
 * error lines instead of thrown, so a script keeps going after a bad command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;

/// Does Unity's part for the game: makes the databases, builds the scenes, runs the frames and passes the player's
/// input in, one command a line.
public class Host
{
	/// <summary>
	/// This is made absolute once in the constructor, and Start later gives it to
	/// Application.persistentDataPath.
	/// </summary>
	public readonly string DataFolder;
	public bool Quit;
	/// <summary>
	/// pause sets this and resume clears it. While it is set, wait sleeps in real time instead of
	/// running frames.
	/// </summary>
	bool paused;

	public Host(string dataFolder) { DataFolder = Path.GetFullPath(dataFolder); }

	/// example/data, beside the host project, so a save lasts from one run to the next
	public static string DefaultDataFolder()
	{
		// Walks up from the build output folder to the first folder holding Example.csproj, for
		// example from a bin subfolder up to the project. If none is found, it falls back to data
		// under the output folder.
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "Example.csproj"))) return Path.Combine(d.FullName, "data");
		return Path.Combine(AppContext.BaseDirectory, "data");
	}

	public void Start()
	{
		// Invariant culture is set for this thread and as the default for new ones, so numbers
		// parse and print the same on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string streaming = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		Directory.CreateDirectory(DataFolder);
		// Every run rebuilds each .db from its .sql script, so the databases in StreamingAssets
		// always start from the scripts.
		MakeDatabases(streaming);
		Application.streamingAssetsPath = streaming;
		Application.persistentDataPath = DataFolder;
		Engine.Clear();
		// Every later scene change goes through this loader. The first Title build below calls
		// Scenes.Build directly, so no pause-false broadcast is sent for it.
		Engine.SceneLoader = s => { Scenes.Build(s); Engine.Broadcast("OnApplicationPause", false); };	// Unity もシーンの開始時に OnApplicationPause(false) を送る
		Scenes.Build("Title");
		Engine.Frame();
	}

	/// StreamingAssets の SQL テキストから .db を作る
	static void MakeDatabases(string folder)
	{
		foreach (string sql in Directory.GetFiles(folder, "*.sql"))
		{
			// For example, items.sql becomes items.db, built first as items.db.new.
			string db = Path.ChangeExtension(sql, ".db");
			string tmp = db + ".new";
			// A leftover .new file is removed so the script runs on an empty database; File.Delete
			// does nothing if the file is absent.
			File.Delete(tmp);
			using (SqliteConnection c = new SqliteConnection("Data Source=" + tmp))
			{
				c.Open();
				// The whole file is sent as one command text, and Microsoft.Data.Sqlite runs each
				// statement in it.
				using (SqliteCommand cmd = c.CreateCommand()) { cmd.CommandText = File.ReadAllText(sql); cmd.ExecuteNonQuery(); }
			}
			// Pooled connections can keep the file open. Clearing the pools releases it so the
			// move below can replace the old database.
			SqliteConnection.ClearAllPools();
			// The old .db is replaced only here, after the script succeeded, so a failing script
			// leaves the previous database in place.
			File.Move(tmp, db, true);
		}
	}

	public void Execute(string line)
	{
		// Splits on spaces and tabs and drops empty pieces, so "tap   3" gives two words; a blank
		// line returns at once.
		string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try
		{
			switch (w[0])
			{
				// wait defaults to 1 s; for example, "wait 0.5" advances half a second.
				case "wait": Wait(w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : 1f); break;
				case "tap": Tap(w.Length > 1 ? w[1] : null); break;
				case "click": Click(w); break;
				case "show": Console.Write(Show(w.Length > 1 ? w[1] : null)); break;
				// type needs a path. All words after it are joined with single spaces, so runs of
				// spaces collapse. A missing path word throws, and the catch below prints the
				// error.
				case "type": Need(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); break;
				case "slide": Slide(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
				// pause broadcasts before setting the flag. resume clears the flag first, then
				// broadcasts and runs a frame.
				case "pause": Engine.Broadcast("OnApplicationPause", true); paused = true; break;
				case "resume": paused = false; Engine.Broadcast("OnApplicationPause", false); Engine.Frame(); break;
				// quit only broadcasts and sets Quit; the reading loop stops on that flag.
				case "quit": Engine.Broadcast("OnApplicationQuit"); Quit = true; break;
				default: Console.WriteLine("error: unknown command '" + w[0] + "' (wait, tap, click, type, slide, show, pause, resume, quit)"); break;
			}
		}
		catch (Exception e)
		{
			// Reflection wraps exceptions thrown inside invoked methods, so the inner message is
			// printed instead.
			Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
	}

	/// 時間を進める。バックグラウンドの間はフレームが回らず、時計だけが進む
	void Wait(float seconds)
	{
		if (paused) Thread.Sleep(TimeSpan.FromSeconds(seconds));
		else Engine.Run(seconds);
	}

	void Tap(string arg)
	{
		// A numeric argument is a tap count: "tap 3" makes three field touches, each with its own
		// frame, and "tap 0" does nothing. When TryParse fails, the word is treated as an object
		// path.
		int n = 1;
		if (arg == null || int.TryParse(arg, out n))
		{
			for (int i = 0; i < n; i++) { Engine.Touch(Scenes.FieldTouchPoint()); Engine.Frame(); }
			return;
		}
		GameObject go = Need(arg);
		// The object's world position becomes a screen point through the main camera. Engine.Touch
		// is also told whether the object carries a RectTransform.
		Engine.Touch(Camera.main.WorldToScreenPoint(go.transform.position), go.transform is RectTransform);
		Engine.Frame();
	}

	/// ボタンが呼ぶ public メソッド: ボタン自身、その親、シーンが onClick につないだ先の順に探す (UI の物だけ押せる)
	void Click(string[] w)
	{
		if (w.Length < 3) throw new ArgumentException("click OBJECT-PATH [Component.]Method [ARG]");
		GameObject go = Need(w[1]);
		if (!(go.transform is RectTransform)) throw new InvalidOperationException(w[1] + " is not a UI object");
		if (!go.activeInHierarchy) throw new InvalidOperationException(w[1] + " is not on the screen");
		string comp = null, method = w[2];
		// Text before the last dot names the component type. For example, "TopSetting.CloseProc"
		// gives TopSetting and CloseProc, and only the type's short name is compared below.
		if (method.Contains(".")) { comp = method.Substring(0, method.LastIndexOf('.')); method = method.Substring(method.LastIndexOf('.') + 1); }
		string arg = w.Length > 3 ? string.Join(" ", w.Skip(3)) : null;
		List<Component> candidates = new List<Component>();
		// Candidates come in this order: every MonoBehaviour from the object up to the root,
		// nearest first, then the Scenes.Targets entries along the same chain. The first candidate
		// with a usable public method wins.
		for (Transform t = go.transform; t != null; t = t.parent) candidates.AddRange(t.gameObject.GetComponents<MonoBehaviour>());
		for (Transform t = go.transform; t != null; t = t.parent)
			if (Scenes.Targets.ContainsKey(t.gameObject)) candidates.Add(Scenes.Targets[t.gameObject]);
		string hidden = null;	// 同じ名前の public でないメソッド (ボタンからは届かない)
		foreach (Component b in candidates)
		{
			if (comp != null && b.GetType().Name != comp) continue;
			MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
			if (m == null) continue;
			// A non-public match is only remembered for the error message, and the search
			// continues; the first such match is the one kept.
			if (!m.IsPublic) { hidden = hidden ?? b.GetType().Name + "." + method; continue; }
			ParameterInfo[] ps = m.GetParameters();
			object a = null;
			if (ps.Length == 1)
				a = arg != null ? Arg(arg, ps[0].ParameterType)
					: ps[0].ParameterType == typeof(GameObject) ? go
					: ps[0].HasDefaultValue ? ps[0].DefaultValue : null;
			try { m.Invoke(b, ps.Length == 0 ? null : new[] { a }); }
			catch (TargetInvocationException e) { Engine.Error(e.InnerException); }
			Engine.Frame();
			return;
		}
		// The not-public error is given only when no public method matched anywhere.
		if (hidden != null) throw new InvalidOperationException(hidden + " is not public");
		throw new ArgumentException("no " + (comp ?? "script") + "." + method + " for " + w[1]);
	}

	/// スライダーをその値まで動かす (Slider.value、範囲の中に収まる)
	void Slide(string path, float value)
	{
		GameObject go = Need(path);
		if (!go.activeInHierarchy) throw new InvalidOperationException(path + " is not on the screen");
		go.GetComponent<Slider>().value = value;
		Engine.Frame();
	}

	static object Arg(string s, Type t)
	{
		// GameObject and component parameters take an object path, and a component the object
		// lacks comes back null. Strings pass as they are. Anything else goes through
		// Convert.ChangeType with invariant culture, so "2.5" works for a float.
		if (t == typeof(GameObject)) return Need(s);
		if (typeof(Component).IsAssignableFrom(t)) return Need(s).GetComponent(t);
		if (t == typeof(string) || t == typeof(object)) return s;
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static GameObject Need(string path)
	{
		GameObject go = Engine.Find(path);
		if (go == null) throw new ArgumentException("no object '" + path + "'");
		return go;
	}

	/// 画面: 表示中のテキストをパスと一緒に
	public static string Show(string path)
	{
		StringWriter o = new StringWriter();
		// With no path, every root object is walked.
		IEnumerable<GameObject> tops = path == null ? Engine.Roots : new[] { Need(path) };
		foreach (GameObject go in tops) Texts(go.transform, o);
		return o.ToString();
	}
	static void Texts(Transform t, StringWriter o)
	{
		// An inactive object is skipped together with all of its children.
		if (!t.gameObject.activeInHierarchy) return;
		string s = null;
		Text text = t.GetComponent<Text>();
		if (text != null && text.enabled) s = text.text;
		TextMesh mesh = t.GetComponent<TextMesh>();
		if (mesh != null) s = mesh.text;
		InputField input = t.GetComponent<InputField>();
		// Checks run in order, so on one object an InputField overrides a TextMesh, which
		// overrides a Text. An empty field still prints "[]" because the brackets are never empty.
		if (input != null) s = "[" + input.text + "]";
		// Line breaks become " / " so each text stays on one output line; empty or null texts
		// print nothing.
		if (!string.IsNullOrEmpty(s)) o.WriteLine(Engine.PathOf(t.gameObject) + ": " + s.Replace("\r", "").Replace("\n", " / "));
		for (int i = 0; i < t.childCount; i++) Texts(t.GetChild(i), o);
	}
}
