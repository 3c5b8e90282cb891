// Stand-in for the Unity engine's player loop and its static services (Time, Input, Application, Screen, Debug,
// Resources, QualitySettings, WWW). `Engine` is the host's side: the console host (example/) and the tests build a
// scene, pass the player's input in and run frames through it; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 1f / 30f;
		public static Action<string> SceneLoader;
		public static readonly List<string> Errors = new List<string>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<GameObject> destroyQueue = new List<GameObject>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		internal static bool Loading;
		static Vector3? pendingTouch;
		static bool pendingOverUI;
		internal static bool touchOverUI;

		internal static List<GameObject> AllLive() { return objects.FindAll(o => !o.destroyed && o.activeInHierarchy); }

		public static IEnumerable<GameObject> Roots
		{
			get { return objects.Where(o => !o.destroyed && !o.asset && o.transform.parent == null).ToList(); }
		}

		/// シーンを組む間は Awake を待たせる (Unity がシーンを読み込むときと同じく、フィールドが入ってから Awake)
		public static void BeginScene() { Loading = true; }
		public static void EndScene()
		{
			Loading = false;
			foreach (GameObject go in AllLive()) foreach (Animator a in go.GetComponents<Animator>()) a.Restart();
			foreach (MonoBehaviour b in behaviours.ToList()) if (!b.awoken && b.go.activeInHierarchy) Awake(b);
		}

		/// プレハブ: シーンの外に置く元オブジェクト (Instantiate で複製する)
		public static GameObject Prefab(GameObject go)
		{
			go.transform.SetParent(null, false);
			Mark(go.transform);
			return go;
		}
		static void Mark(Transform t) { t.go.asset = true; foreach (Transform c in t.children) Mark(c); }

		/// "Root/Child/Leaf"; 同じ名前が並ぶときは "Name[2]" (0 から数える)
		public static GameObject Find(string path)
		{
			List<Transform> level = Roots.Select(r => r.transform).ToList();
			Transform t = null;
			foreach (string part in path.Trim('/').Split('/'))
			{
				string n = part;
				int index = 0;
				int b = part.LastIndexOf('[');
				if (b > 0 && part.EndsWith("]") && int.TryParse(part.Substring(b + 1, part.Length - b - 2), out index)) n = part.Substring(0, b);
				t = level.Where(x => x.name == n).Skip(index).FirstOrDefault();
				if (t == null) return null;
				level = t.children;
			}
			return t == null ? null : t.gameObject;
		}
		public static string PathOf(GameObject go)
		{
			string p = null;
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				List<Transform> level = t.parent == null ? Roots.Select(r => r.transform).ToList() : t.parent.children;
				List<Transform> same = level.Where(x => x.name == t.name).ToList();
				string n = same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name;
				p = p == null ? n : n + "/" + p;
			}
			return p;
		}

		public static void Touch(Vector3 screenPos, bool overUI = false) { pendingTouch = screenPos; pendingOverUI = overUI; }

		/// 全スクリプトへメッセージ (OnApplicationPause など)
		public static void Broadcast(string method, object arg = null)
		{
			foreach (MonoBehaviour b in behaviours.ToList())
				if (!b.destroyed && b.go.activeInHierarchy) Invoke(b, method, arg, arg != null);
		}

		public static void Clear()
		{
			foreach (GameObject o in objects.ToList()) Kill(o);
			objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); pendingLevel = null;
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / Step);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame()
		{
			Time.time += Step;
			Time.deltaTime = Step;
			Input.touches = new Touch[0];
			if (pendingTouch.HasValue)
			{
				Input.mousePosition = pendingTouch.Value;
				// A touch lasts one frame with phase Began and never moves to Moved or Ended,
				// unlike Unity's touches.
				Input.touches = new[] { new Touch { fingerId = 0, phase = TouchPhase.Began, position = pendingTouch.Value } };
				touchOverUI = pendingOverUI;
				pendingTouch = null;
			}
			List<MonoBehaviour> live = behaviours.ToList();
			foreach (MonoBehaviour b in live)
				if (Runs(b) && !b.started) { b.started = true; Invoke(b, "Start", null, false); }
			// FixedUpdate runs exactly once per frame with the fixed Step, whereas Unity may run
			// it zero or several times in one frame.
			foreach (MonoBehaviour b in live) if (Runs(b) && b.started) Invoke(b, "FixedUpdate", null, false);
			Physics2D.Simulate(objects, Step);
			// LateUpdate is never called here, unlike Unity, which calls it after Update every
			// frame.
			foreach (MonoBehaviour b in live) if (Runs(b) && b.started) Invoke(b, "Update", null, false);
			foreach (MonoBehaviour b in live) if (!b.destroyed && b.coroutines.Count > 0) RunCoroutines(b);
			foreach (Animator a in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Animator>()).ToList())
				if (a.enabled) a.Advance(Step);
			Input.touches = new Touch[0];
			foreach (GameObject go in destroyQueue.ToList()) Kill(go);
			destroyQueue.Clear();
			behaviours.RemoveAll(b => b.destroyed || b.go.destroyed);
			objects.RemoveAll(o => o.destroyed);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				Clear();
				if (SceneLoader != null) SceneLoader(level);
			}
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void RegisterBehaviour(MonoBehaviour b)
		{
			behaviours.Add(b);
			if (!Loading && b.go.activeInHierarchy) Awake(b);
		}
		/// <summary>
		/// OnEnable is called here even when the behaviour is disabled; Unity still calls Awake
		/// then but calls OnEnable only for enabled behaviours.
		/// </summary>
		static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Invoke(b, "Awake", null, false);
			Invoke(b, "OnEnable", null, false);
		}
		internal static void Activated(GameObject go)
		{
			if (Loading) return;
			foreach (Component c in go.components)
			{
				if (c is ParticleSystem) ((ParticleSystem)c).startedAt = -1;
				if (c is Animator) ((Animator)c).Restart();
			}
			foreach (Component c in go.components.ToList())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken) Awake(b);
				else if (b != null) Invoke(b, "OnEnable", null, false);
			}
			foreach (Transform t in go.transform.children.ToList()) if (t.go.activeInHierarchy) Activated(t.go);
		}
		internal static void Deactivated(GameObject go)
		{
			// Unity と同じく、非アクティブになったオブジェクトのコルーチンは止まる
			foreach (Component c in go.components)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) { b.StopAllCoroutines(); Invoke(b, "OnDisable", null, false); }
			}
			foreach (Transform t in go.transform.children) if (t.go.activeSelf) Deactivated(t.go);
			Physics2D.Forget(go);
		}
		internal static void QueueDestroy(GameObject go) { if (!destroyQueue.Contains(go)) destroyQueue.Add(go); }
		/// <summary>
		/// OnDestroy is never called here, unlike Unity, which calls it on the scripts of destroyed
		/// objects that had been active.
		/// </summary>
		static void Kill(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform t in go.transform.children.ToList()) Kill(t.go);
			if (go.transform.parent != null && !go.transform.parent.go.destroyed) go.transform.parent.children.Remove(go.transform);
			bool live = go.activeInHierarchy;
			foreach (Component c in go.components)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) { b.StopAllCoroutines(); if (live && b.awoken) Invoke(b, "OnDisable", null, false); }
				c.destroyed = true;
			}
			Physics2D.Forget(go);
			go.destroyed = true;
		}
		internal static void LoadLevel(string name) { pendingLevel = name; }

		internal static MethodInfo FindMethod(Type t, string name)
		{
			string key = t.FullName + "::" + name;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type s = t; s != null && m == null; s = s.BaseType)
				m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			methodCache[key] = m;
			return m;
		}

		/// メソッドを名前で呼ぶ。スクリプトの例外は Unity と同じくログに出して続ける
		internal static bool Invoke(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				if (!hasArg && !ps[0].HasDefaultValue && ps[0].ParameterType.IsValueType) args = new[] { Activator.CreateInstance(ps[0].ParameterType) };
				else args = new[] { hasArg ? Coerce(arg, ps[0].ParameterType) : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			}
			try { IEnumerator r = m.Invoke(b, args) as IEnumerator; if (r != null) StartCoroutine(b, r, name); }
			catch (TargetInvocationException e) { Error(e.InnerException); }
			return true;
		}
		static object Coerce(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			try { return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture); } catch { return v; }
		}
		public static void Error(Exception e)
		{
			string s = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(s);
			Console.Error.WriteLine("[exception] " + s);
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg)
		{
			bool found = false;
			foreach (Component c in go.components.ToList())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) found |= Invoke(b, name, arg, hasArg);
			}
			if (!found) Debug.Log("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = b, routine = routine, methodName = name, resumeAt = -1 };
			if (!b.go.activeInHierarchy) { Debug.Log("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!"); return c; }
			b.coroutines.Add(c);
			Resume(c);
			return c;
		}
		static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Error(e); more = false; }
			if (!more) { c.done = true; return; }
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			// Any other yielded value, such as null or a nested coroutine, sets no wait, so the
			// routine resumes at the next coroutine pass; Unity waits for a yielded coroutine to
			// finish.
			c.resumeAt = w != null ? Time.time + w.seconds : Time.time;
		}
		static void RunCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in b.coroutines.ToList())
			{
				if (c.done) continue;
				if (Time.time + 1e-4f >= c.resumeAt) Resume(c);
			}
			b.coroutines.RemoveAll(c => c.done);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = Engine.Step;
		/// <summary>
		/// This is the game time here; Unity's realtimeSinceStartup is the real time elapsed.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
	}
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed here; Unity reports the actual screen or window size.
		/// </summary>
		public static int width = 600;
		public static int height = 960;
	}

	public static class Application
	{
		/// <summary>
		/// This is fixed to the working folder here; Unity gives a writable folder that depends on
		/// the platform.
		/// </summary>
		public static string persistentDataPath = ".";
		public static string streamingAssetsPath = ".";
		public static int targetFrameRate;
		public static void LoadLevel(string name) { Debug.Log("LoadLevel: " + name); Engine.LoadLevel(name); }
		/// <summary>
		/// This only logs the URL here; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		// 画像はリポジトリにないので、いつも空
		public static T[] LoadAll<T>(string path) { return new T[0]; }
	}

	/// ファイルを同期で読むだけ (StreamingAssets の DB コピー用)
	public class WWW
	{
		public byte[] bytes;
		public string error;
		public bool isDone { get { return true; } }
		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { bytes = File.ReadAllBytes(path); } catch (Exception e) { error = e.Message; }
		}
	}
}
