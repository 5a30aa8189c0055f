// Stand-in for Unity's 2D physics: bodies move by their velocity (no gravity, no collision
// response), overlaps of box colliders are reported as collision or trigger messages on the frame
// they start and stop, and OverlapCircleAll finds colliders near a point.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal abstract Vector2[] Corners();

		internal void GetBounds(out Vector2 min, out Vector2 max)
		{
			Vector2[] corners = Corners();
			min = max = corners[0];
			foreach (Vector2 c in corners)
			{
				min = new Vector2(Mathf.Min(min.x, c.x), Mathf.Min(min.y, c.y));
				max = new Vector2(Mathf.Max(max.x, c.x), Mathf.Max(max.y, c.y));
			}
		}

		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;

		internal override Vector2[] Corners()
		{
			Vector2 h = size * .5f;
			return new[] { -1f, 1f }.SelectMany(sx => new[] { -1f, 1f },
				(sx, sy) => (Vector2)transform.TransformPoint(offset + new Vector2(h.x * sx, h.y * sy))).ToArray();
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 normal;
	}

	public class Collision2D
	{
		/// The other collider.
		public Collider2D collider;
		public ContactPoint2D[] contacts;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		class Box
		{
			public Collider2D collider;
			public Vector2 min, max;
			public bool hasBody;
		}

		static List<Box> LiveBoxes()
		{
			var boxes = new List<Box>();
			foreach (GameObject o in Host.objects)
				foreach (Component c in o.components)
					if (c is Collider2D collider && collider.Live)
					{
						var box = new Box { collider = collider, hasBody = collider.GetComponentInParent<Rigidbody2D>() != null };
						collider.GetBounds(out box.min, out box.max);
						boxes.Add(box);
					}
			return boxes;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return LiveBoxes().Where(b =>
			{
				Vector2 nearest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
				return (nearest - point).magnitude <= radius;
			}).Select(b => b.collider).ToArray();
		}

		internal static void Step(float dt)
		{
			foreach (GameObject o in Host.objects)
			{
				Rigidbody2D body = o.GetComponent<Rigidbody2D>();
				if (body != null && o.activeInHierarchy)
				{
					o.transform.position += (Vector3)(body.velocity * dt);
					o.transform.Rotate(Vector3.forward, body.angularVelocity * dt);
				}
			}
			// Overlap uses each collider's axis-aligned bounds, so a turned box touches across its
			// whole bounding box. Unity tests the turned box itself.
			List<Box> boxes = LiveBoxes().OrderBy(b => b.min.x).ToList();
			var now = new Dictionary<(Collider2D, Collider2D), (Box, Box)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count && boxes[j].min.x < boxes[i].max.x; j++)
				{
					Box a = boxes[i], b = boxes[j];
					if ((a.hasBody || b.hasBody) && a.min.y < b.max.y && b.min.y < a.max.y)
						now[Key(a.collider, b.collider)] = (a, b);
				}
			// Only Enter and Exit messages are sent. Unity also sends OnCollisionStay2D and
			// OnTriggerStay2D on each step the pair keeps touching.
			foreach (var pair in now)
				if (!touching.Contains(pair.Key))
				{
					Report(pair.Value.Item1, pair.Value.Item2, "Enter");
					Report(pair.Value.Item2, pair.Value.Item1, "Enter");
				}
			foreach (var pair in touching)
				if (!now.ContainsKey(pair))
				{
					Report(pair.Item1, pair.Item2, Vector2.zero, "Exit");
					Report(pair.Item2, pair.Item1, Vector2.zero, "Exit");
				}
			touching = new HashSet<(Collider2D, Collider2D)>(now.Keys);
		}

		static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b)
		{
			return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
		}

		/// The normal lies along the axis of least overlap and points from the other box to this one.
		static void Report(Box self, Box other, string phase)
		{
			float overlapX = Mathf.Min(self.max.x, other.max.x) - Mathf.Max(self.min.x, other.min.x);
			float overlapY = Mathf.Min(self.max.y, other.max.y) - Mathf.Max(self.min.y, other.min.y);
			Vector2 normal = overlapX < overlapY
				? new Vector2(Mathf.Sign(self.min.x + self.max.x - other.min.x - other.max.x), 0f)
				: new Vector2(0f, Mathf.Sign(self.min.y + self.max.y - other.min.y - other.max.y));
			Report(self.collider, other.collider, normal, phase);
		}

		static void Report(Collider2D self, Collider2D other, Vector2 normal, string phase)
		{
			if (self.destroyed)
				return;
			if (self.isTrigger || other.isTrigger)
				self.SendMessage("OnTrigger" + phase + "2D", other, SendMessageOptions.DontRequireReceiver);
			else
				self.SendMessage("OnCollision" + phase + "2D", new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { normal = normal } } },
					SendMessageOptions.DontRequireReceiver);
		}
	}
}
