// Stands in for Unity's 2D physics: bodies that fall and rest on ground boxes, box colliders, trigger contacts.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;

		// Every body has Unity's default mass of 1.
		public void AddForce(Vector2 force) { velocity = velocity + force * Time.fixedDeltaTime; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Vector2 size = new Vector2(1f, 1f);

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}

		// World-space box: center and half extents.
		internal void Bounds(out Vector3 center, out Vector3 half)
		{
			Vector3 s = transform.lossyScale;
			center = transform.position + Vector3.Scale(s, offset);
			half = new Vector3(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f, 0);
		}

		internal bool Overlaps(Collider2D other)
		{
			Vector3 c1, h1, c2, h2;
			Bounds(out c1, out h1);
			other.Bounds(out c2, out h2);
			return Mathf.Abs(c1.x - c2.x) <= h1.x + h2.x && Mathf.Abs(c1.y - c2.y) <= h1.y + h2.y;
		}
	}

	public class BoxCollider2D : Collider2D { }

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static readonly HashSet<long> s_Ignored = new HashSet<long>();
		static readonly HashSet<long> s_Contacts = new HashSet<long>();

		static long Key(Collider2D a, Collider2D b)
		{
			long x = a.GetHashCode(), y = b.GetHashCode();
			return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { s_Ignored.Add(Key(collider1, collider2)); }

		internal static void Reset() { s_Ignored.Clear(); s_Contacts.Clear(); }

		// One physics step: bodies move and land on ground boxes; new trigger overlaps get OnTriggerEnter2D.
		internal static void Step(List<GameObject> objects)
		{
			// The frame's whole deltaTime is one step here; Unity steps physics in fixedDeltaTime
			// increments.
			float dt = Time.deltaTime;
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is Collider2D && ((Collider2D)c).enabled && !c.m_Destroyed) colliders.Add((Collider2D)c);

			foreach (GameObject go in objects)
			{
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body == null || body.isKinematic || !go.activeInHierarchy || dt == 0) continue;
				body.velocity = body.velocity + gravity * (body.gravityScale * dt);
				go.transform.position = go.transform.position + (Vector3)(body.velocity * dt);
				Collider2D own = go.GetComponent<Collider2D>();
				// Only a falling body is stopped, by being set on top of a static box; unlike
				// Unity, sides don't block and bodies never push each other.
				if (own == null || own.isTrigger || body.velocity.y > 0) continue;
				foreach (Collider2D ground in colliders)
				{
					if (ground.isTrigger || ground.attachedRigidbody != null || s_Ignored.Contains(Key(own, ground)) || !own.Overlaps(ground)) continue;
					Vector3 c1, h1, c2, h2;
					own.Bounds(out c1, out h1);
					ground.Bounds(out c2, out h2);
					go.transform.position = go.transform.position + new Vector3(0, c2.y + h2.y + h1.y - c1.y, 0);
					body.velocity = Vector2.zero;
				}
			}

			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					long key = Key(a, b);
					if (s_Ignored.Contains(key)) continue;
					if (!a.Overlaps(b)) { s_Contacts.Remove(key); continue; }
					if (!s_Contacts.Add(key)) continue;
					// OnTriggerEnter2D is the only physics message sent here; Unity also sends
					// OnTriggerStay2D, OnTriggerExit2D and collision messages.
					a.gameObject.SendMessage("OnTriggerEnter2D", b);
					if (!b.m_Destroyed && !b.gameObject.m_Destroyed) b.gameObject.SendMessage("OnTriggerEnter2D", a);
				}
		}
	}
}
