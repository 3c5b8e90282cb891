// Stand-in for Unity's rendering, animation and sound components. Nothing is drawn or heard: they hold what the
// scripts set. Animator plays the AnimationClips registered on it and sends their events; sprites, clips and
// sounds are blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds what scripts set without drawing or playing anything; Animator moves its current clip
	/// on each frame and hands the events it crosses to same-named methods on the object's
	/// MonoBehaviours.
	/// </summary>
	public sealed class Sprite : Object { public Sprite(string name) { this.name = name; } }
	public sealed class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public sealed class TrailRenderer : Renderer { }

	public sealed class TextMesh : Component { public string text = string.Empty; }

	/// 出てから duration 秒の間だけ再生中
	public sealed class ParticleSystem : Component
	{
		public float duration = 1f;
		[NonSerialized] internal float startedAt = -1;
		public bool isPlaying
		{
			get
			{
				if (startedAt < 0) startedAt = Time.time;
				return gameObject.activeInHierarchy && Time.time - startedAt < duration;
			}
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		/// <summary>
		/// Both play calls are empty here, while Unity plays the clip.
		/// </summary>
		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		public bool isLooping;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip(string name, float length, bool loop, params AnimationEvent[] events)
		{
			this.name = name; this.length = length; isLooping = loop; this.events.AddRange(events);
		}
	}

	public class Animator : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] AnimationClip current;
		[NonSerialized] float t;
		[NonSerialized] bool fresh;

		/// 有効になると既定のステート (最初に登録したクリップ) を頭から再生する
		internal void Restart()
		{
			current = clips.Count > 0 ? clips[0] : null;
			t = 0;
			fresh = true;
		}

		/// <summary>
		/// The layer argument is ignored here, while Unity plays the state on that layer.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			current = clips.Find(c => c.name == stateName);
			if (current == null) return;
			t = normalizedTime * current.length;
			fresh = true;
		}

		/// フレームごとに時間を進め、通過したイベントを SendMessage で送る
		internal void Advance(float dt)
		{
			if (current == null) return;
			AnimationClip clip = current;
			float from = t, to = t + dt;
			bool first = fresh;
			fresh = false;
			List<AnimationEvent> due = clip.events.FindAll(e => (first ? e.time >= from : e.time > from) && e.time <= to);
			if (clip.isLooping && clip.length > 0 && to >= clip.length)
			{
				to -= clip.length;
				due.AddRange(clip.events.FindAll(e => e.time <= to));
			}
			t = Math.Min(to, clip.length);
			foreach (AnimationEvent e in due) Fire(e);
		}

		void Fire(AnimationEvent e)
		{
			if (!gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = Engine.FindMethod(b.GetType(), e.functionName);
				if (m == null) continue;
				try { m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { e.intParameter } : null); }	// 引数はあれば int
				catch (TargetInvocationException x) { Engine.Error(x.InnerException); }
			}
		}
	}

	/// 正射影のカメラ。Screen のピクセルとワールド座標を単純に写す
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>
		/// Picks the camera whose GameObject is named Main Camera, else the first one found, while
		/// Unity picks the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject r in Engine.AllLive())
				{
					Camera c = r.GetComponent<Camera>();
					if (c == null) continue;
					if (r.name == "Main Camera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float Aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * Aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2f * orthographicSize * Aspect) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3((s.x / Screen.width - rect.x) / rect.width, (s.y / Screen.height - rect.y) / rect.height, s.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3((v.x * rect.width + rect.x) * Screen.width, (v.y * rect.height + rect.y) * Screen.height, v.z);
		}
	}
}
