// Stand-in for the iTween plug-in (iTween, iTweenPath): MoveTo / ScaleTo / ValueTo over game time.
// As in iTween, each tween is an iTween component added to the tweened GameObject and advanced in its Update,
// so it stops with that object (destroyed: gone; inactive: it does not advance). Callbacks (onstart / onupdate / oncomplete) go out by SendMessage.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each tween component waits out its delay, then on each Update turns elapsed time into an eased
/// fraction and moves, scales or reports a value until it loops, reverses or removes itself.
/// </summary>
public class iTween : MonoBehaviour {
	private static List<iTween> tweens = new List<iTween>();

	private string type;      // "move" / "scale" / "value"
	private Hashtable args;
	private float time, delay, elapsed;
	private bool isLocal, running, reverse;
	private Vector3[] points; // move / scale: 始点, (経由点...), 終点
	private float from, to;   // value

	public static Hashtable Hash (params object[] args) {
		Hashtable hashTable = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length - 1; i += 2) {
			hashTable.Add(args[i], args[i + 1]);
		}
		return hashTable;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		Launch(target, args, "move");
	}

	public static void ScaleTo (GameObject target, Hashtable args) {
		Launch(target, args, "scale");
	}

	public static void ValueTo (GameObject target, Hashtable args) {
		Launch(target, args, "value");
	}

	static void Launch (GameObject target, Hashtable args, string type) {
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = args;
		t.time = args.Contains("time") ? (float) args["time"] : 1f;
		t.delay = args.Contains("delay") ? (float) args["delay"] : 0f;
		t.isLocal = args.Contains("islocal") && (bool) args["islocal"];
	}

	void Update () {
		if (delay > 0f) {
			delay -= Time.deltaTime;
			return;
		}
		if (!running) {
			TweenStart();
		}
		elapsed += Time.deltaTime;
		float p = elapsed >= time ? 1f : elapsed / time;
		Apply(reverse ? 1f - p : p);
		if (p >= 1f) {
			TweenComplete();
		}
	}

	// 開始: 同じ種類 (move / scale) で動いているものを止め、始点を取る
	void TweenStart () {
		tweens.RemoveAll(t => t == null);
		if (type != "value") {
			foreach (iTween t in tweens.ToArray()) {
				if (t != this && t.gameObject == gameObject && t.type == type && t.running) t.Stop();
			}
		}
		tweens.Add(this);
		running = true;
		if (type == "move") {
			Vector3 start = isLocal ? transform.localPosition : transform.position;
			if (args.Contains("path")) {
				List<Vector3> list = new List<Vector3>((Vector3[]) args["path"]);
				if (list[0] != start) list.Insert(0, start);
				points = list.ToArray();
			} else {
				Vector3 end = args.Contains("position") ? (Vector3) args["position"] : start;
				if (args.Contains("y")) end.y = (float) args["y"];
				points = new Vector3[] { start, end };
			}
		} else if (type == "scale") {
			points = new Vector3[] { transform.localScale, (Vector3) args["scale"] };
		} else {
			from = (float) args["from"];
			to = (float) args["to"];
		}
		CallBack("onstart", null);
	}

	void Apply (float p) {
		float e = Ease(p);
		if (type == "value") {
			CallBack("onupdate", from + (to - from) * e);
			return;
		}
		// 経由点の間は区間ごとに直線で補間
		int sections = points.Length - 1;
		// Paths run in straight segments here, where iTween draws a curve through the points.
		int i = e >= 1f ? sections - 1 : (int) (e * sections);
		Vector3 v = Vector3.Lerp(points[i], points[i + 1], e * sections - i);
		if (type == "scale") transform.localScale = v;
		else if (isLocal) transform.localPosition = v;
		else transform.position = v;
		CallBack("onupdate", null);
	}

	void TweenComplete () {
		string loop = (string) args["looptype"];
		if (loop == "loop") {
			elapsed = 0f;
		} else if (loop == "pingPong") {
			elapsed = 0f;
			reverse = !reverse;
		} else {
			Stop();
		}
		CallBack("oncomplete", null);
	}

	void Stop () {
		running = false;
		tweens.Remove(this);
		Destroy(this);
	}

	float Ease (float p) {
		// Only three curves are known here and any other name is linear, while iTween has more and
		// defaults to easeOutExpo.
		switch ((string) args["easetype"]) {
		case "easeInQuad": return p * p;
		case "easeInCubic": return p * p * p;
		case "easeOutCubic": return 1f - (1f - p) * (1f - p) * (1f - p);
		default: return p;
		}
	}

	// name を *target (既定は自分の GameObject) に SendMessage
	void CallBack (string callbackType, object param) {
		if (!args.Contains(callbackType)) return;
		GameObject target = args.Contains(callbackType + "target") ? (GameObject) args[callbackType + "target"] : gameObject;
		if (target == null) return;
		if (param == null) target.SendMessage((string) args[callbackType]);
		else target.SendMessage((string) args[callbackType], param);
	}
}

public class iTweenPath : MonoBehaviour {
	public List<Vector3> nodes = new List<Vector3>();
}
