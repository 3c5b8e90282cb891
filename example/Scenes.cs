/*
 * Builds scene objects in code and provides the helpers the other Scenes parts use. Obj, Ui and
 * Label make named objects, Clip, Sprites and Clips make placeholder assets, and Wire fills a
 * component's empty reference fields with new child objects. Build wraps each scene in
 * Engine.BeginScene and Engine.EndScene and picks the builder by name. Wire leaves any field that
 * is already set, so values assigned before it are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// Builds the game's two scenes in code, as the Unity scenes and prefabs held them: the objects, the game's
/// components on them and what the Inspector set in their fields. Art and sound are blank placeholders.
public static partial class Scenes
{
	public static void Build(string scene)
	{
		Engine.BeginScene();
		if (scene == "Title") Title();
		else if (scene == "BGroup") BGroup();
		else throw new ArgumentException("no scene " + scene);
		Engine.EndScene();
	}

	/// タイトル: スタートのボタン、特商法のリンク、ロード表示、フェード
	static void Title()
	{
		Camera(null);
		GameObject root = Obj("Title");
		TitleMainControl title = root.AddComponent<TitleMainControl>();
		// These fields hold the labels' GameObjects, not their Text components.
		title.title = Label("title", root.transform, "タップしてスタート").gameObject;
		title.link1 = Label("link1", root.transform, "特定商取引法に基づく表記").gameObject;
		title.load = Label("load", root.transform, "Now Loading...").gameObject;
		title.load.SetActive(false);
		title.fadeImg = Ui<Image>("fadeImg", root.transform);
		// The fade image starts as black with alpha 0, fully transparent.
		title.fadeImg.color = new Color(0, 0, 0, 0);
		title.selist = Sound(root);
		title.seAS = root.AddComponent<AudioSource>();
	}

	// ---- 部品 ----

	public static GameObject Obj(string name, Transform parent = null, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		// Passing false keeps the local transform values, so a new child sits at its parent's
		// origin.
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static T Ui<T>(string name, Transform parent) where T : Component
	{
		// Every UI piece gets a RectTransform from the start. Host.Click and Wire check for it to
		// tell UI objects apart.
		return Obj(name, parent, typeof(RectTransform)).AddComponent<T>();
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Ui<Text>(name, parent);
		t.text = text;
		return t;
	}

	static GameObject Camera(string name)
	{
		GameObject cam = Obj(name ?? "Main Camera");
		// An orthographic size of 120 is half the view height in world units.
		cam.AddComponent<UnityEngine.Camera>().orthographicSize = 120;
		return cam;
	}

	static SEControl Sound(GameObject go)
	{
		SEControl se = go.AddComponent<SEControl>();
		// These are placeholder clips named after their list and index, for example front0 to
		// front11: twelve front, thirty sub-character and twelve enemy clips.
		se.frontSEList = Clips("front", 12);
		se.subCharSEList = Clips("subChar", 30);
		se.enemySEList = Clips("enemy", 12);
		return se;
	}

	public static AudioClip[] Clips(string name, int n) { return Enumerable.Range(0, n).Select(i => new AudioClip(name + i)).ToArray(); }
	public static Sprite[] Sprites(string name, int n) { return Enumerable.Range(0, n).Select(i => new Sprite(name + i)).ToArray(); }

	/// アニメーションクリップを Animator に登録する (Unity のクリップアセットの代わり)
	public static AnimationClip Clip(Animator anim, string name, float length, bool loop, params (float time, string func)[] events)
	{
		// Each (time, func) pair becomes one AnimationEvent. The clip is registered on the
		// Animator and also returned so callers can add events later.
		AnimationClip c = new AnimationClip(name, length, loop, events.Select(e => new AnimationEvent { time = e.time, functionName = e.func }).ToArray());
		anim.clips.Add(c);
		return c;
	}

	/// Inspector で空のままでない参照を埋める: GameObject (UI では Image 付き) / Transform / UI 部品 / Renderer などは
	/// フィールド名の子オブジェクトを作って入れる。ゲームのスクリプトへの参照は明示して入れること
	public static void Wire(Component c)
	{
		// Whether the owner has a RectTransform decides whether the new children are built as UI
		// objects.
		bool ui = c.transform is RectTransform;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// Fields declared in the engine's own assembly are skipped, so only fields of the
			// game's scripts are filled.
			if (f.DeclaringType.Assembly == typeof(GameObject).Assembly) continue;
			object v = f.GetValue(c);
			// Unity objects are compared as UnityEngine.Object, so that type's equality rule
			// applies. Any other non-null value is left as it is.
			if (v is UnityEngine.Object ? (UnityEngine.Object)v != null : v != null) continue;
			Type t = f.FieldType;
			object value = null;
			// A GameObject field gets a child named after the field, with an Image added when the
			// owner is UI.
			if (t == typeof(GameObject)) value = Obj(f.Name, c.transform, ui ? new[] { typeof(Image) } : new Type[0]);
			else if (t == typeof(Transform)) value = Obj(f.Name, c.transform, ui ? new[] { typeof(RectTransform) } : new Type[0]).transform;
			else if (t == typeof(RectTransform)) value = Obj(f.Name, c.transform, typeof(RectTransform)).transform;
			else if (t == typeof(Sprite)) value = new Sprite(f.Name);
			else if (t == typeof(AudioClip)) value = new AudioClip(f.Name);
			else if (t == typeof(Collider2D)) value = Obj(f.Name, c.transform).AddComponent<BoxCollider2D>();
			else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly && !t.IsAbstract)
				value = Obj(f.Name, c.transform, typeof(Graphic).IsAssignableFrom(t) || ui ? new[] { typeof(RectTransform) } : new Type[0]).AddComponent(t);
			else if (t.IsArray && t.GetElementType() == typeof(GameObject)) value = new GameObject[0];
			if (value != null) f.SetValue(c, value);
		}
	}
}
