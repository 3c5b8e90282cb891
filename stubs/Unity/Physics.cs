// Stand-in for Unity's 2D physics, only as far as the game's scripts need it: dynamic Rigidbody2D fall with
// gravity and bounce on (or rest upon) static box colliders, getting OnCollisionEnter2D; overlapping colliders where
// one is a trigger and one has a Rigidbody2D get OnTriggerEnter2D. Messages go to the collider's object and to its
// Rigidbody2D's object; layers that ignore each other (IgnoreLayerCollision) take no part. Axis-aligned boxes only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
		public float gravityScale = 1f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal virtual Vector2 Size { get { return Vector2.zero; } }
		/// <summary>
		/// The box ignores rotation and has no offset here; Unity's BoxCollider2D can be offset and
		/// follows the object's rotation.
		/// </summary>
		internal bool Box(out float minX, out float minY, out float maxX, out float maxY)
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			float hx = Math.Abs(Size.x * s.x) / 2, hy = Math.Abs(Size.y * s.y) / 2;
			minX = p.x - hx; maxX = p.x + hx; minY = p.y - hy; maxY = p.y + hy;
			return true;
		}
	}
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Size { get { return size; } }
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public static class Physics2D
	{
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
			else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
		}
		static bool Ignored(Collider2D a, Collider2D b) { return ignored.Contains((a.gameObject.layer, b.gameObject.layer)); }

		/// コライダーが付いている Rigidbody2D (自分か親のもの)
		static Rigidbody2D Body(Collider2D c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
				if (rb != null) return rb;
			}
			return null;
		}

		/// <summary>
		/// Every contact bounces with restitution 0.4 here; in Unity a collider without a physics
		/// material does not bounce.
		/// </summary>
		const float Gravity = -9.81f, Restitution = 0.4f, RestSpeed = 2f, Skin = 0.05f;
		static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

		internal static void Forget(GameObject go)
		{
			contacts.RemoveWhere(p => p.Item1.gameObject == go || p.Item2.gameObject == go || p.Item1.destroyed || p.Item2.destroyed);
			overlaps.RemoveWhere(p => p.Item1.gameObject == go || p.Item2.gameObject == go || p.Item1.destroyed || p.Item2.destroyed);
		}

		/// <summary>
		/// Kinematic bodies never move here; in Unity a kinematic Rigidbody2D still moves by its
		/// velocity.
		/// </summary>
		static bool Dynamic(GameObject go)
		{
			Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
			return rb != null && !rb.isKinematic;
		}

		internal static void Simulate(List<GameObject> objects, float dt)
		{
			List<Collider2D> cols = objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

			foreach (GameObject o in objects.Where(o => o.activeInHierarchy && Dynamic(o)).ToList())
			{
				Rigidbody2D rb = o.GetComponent<Rigidbody2D>();
				rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y + Gravity * rb.gravityScale * dt);
				Vector3 p = o.transform.position;
				o.transform.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
				Collider2D mine = cols.FirstOrDefault(c => c.gameObject == o && !c.isTrigger);
				if (mine == null) continue;
				foreach (Collider2D other in cols)
				{
					if (other.gameObject == o || other.isTrigger || Dynamic(other.gameObject) || other.destroyed || Ignored(mine, other)) continue;
					if (!mine.enabled || !o.activeInHierarchy || !Dynamic(o)) break;
					Collide(mine, rb, other);
				}
			}

			// トリガー: 重なり始めたときに一度だけ
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || Ignored(a, b)
						|| (Body(a) == null && Body(b) == null) || !Overlap(a, b, 0)) continue;
					now.Add((a, b));
					if (overlaps.Contains((a, b))) continue;
					Send(a, "OnTriggerEnter2D", b);
					Send(b, "OnTriggerEnter2D", a);
				}
			// Only enter messages are sent here; Unity also sends OnTriggerStay2D, OnTriggerExit2D
			// and the collision stay and exit messages.
			overlaps.Clear();
			overlaps.UnionWith(now);
		}

		static void Collide(Collider2D mine, Rigidbody2D rb, Collider2D other)
		{
			var key = (mine, other);
			if (!Overlap(mine, other, Skin)) { contacts.Remove(key); return; }
			float aMinX, aMinY, aMaxX, aMaxY, bMinX, bMinY, bMaxX, bMaxY;
			mine.Box(out aMinX, out aMinY, out aMaxX, out aMaxY);
			other.Box(out bMinX, out bMinY, out bMaxX, out bMaxY);
			float up = bMaxY - aMinY, down = aMaxY - bMinY, right = bMaxX - aMinX, left = aMaxX - bMinX;
			float pen = Math.Min(Math.Min(up, down), Math.Min(right, left));
			Transform t = rb.transform;
			Vector3 p = t.position;
			Vector2 v = rb.velocity;
			if (pen > 0)
			{
				if (pen == up) { p.y += up; if (v.y < 0) v.y = -v.y > RestSpeed ? -v.y * Restitution : 0; }
				else if (pen == down) { p.y -= down; if (v.y > 0) v.y = -v.y * Restitution; }
				else if (pen == right) { p.x += right; if (v.x < 0) v.x = -v.x * Restitution; }
				else { p.x -= left; if (v.x > 0) v.x = -v.x * Restitution; }
				t.position = p;
				rb.velocity = v;
			}
			if (contacts.Contains(key)) return;
			contacts.Add(key);
			Send(mine, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
			Send(other, "OnCollisionEnter2D", new Collision2D { gameObject = mine.gameObject });
		}

		static bool Overlap(Collider2D a, Collider2D b, float skin)
		{
			float aMinX, aMinY, aMaxX, aMaxY, bMinX, bMinY, bMaxX, bMaxY;
			a.Box(out aMinX, out aMinY, out aMaxX, out aMaxY);
			b.Box(out bMinX, out bMinY, out bMaxX, out bMaxY);
			return aMinX < bMaxX + skin && bMinX < aMaxX + skin && aMinY < bMaxY + skin && bMinY < aMaxY + skin;
		}

		static void Send(Collider2D c, string method, object arg)
		{
			Rigidbody2D rb = Body(c);
			foreach (GameObject go in rb == null || rb.gameObject == c.gameObject ? new[] { c.gameObject } : new[] { c.gameObject, rb.gameObject })
				foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
					if (!b.destroyed) Engine.Invoke(b, method, arg, true);
		}
	}
}
