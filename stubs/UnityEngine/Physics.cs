// Stand-in for Unity's UnityEngine.Physics: overlap tests of the colliders' oriented boxes (the
// separating-axis test, see Collider) and line casts against them.
// Step(), called by the player loop once a frame before Update, finds the pairs of enabled
// colliders on active objects (not on the same object) whose boxes overlap and sends, as Unity
// does, OnTriggerEnter/Stay/Exit(Collider) when either of the two is a trigger, else
// OnCollisionEnter/Stay/Exit(Collision), to the components of both objects (private methods too).
// Exit is sent when two live colliders part; one that is disabled, deactivated or destroyed while
// touching sends no Exit (Unity 2019 and later).
// There are no Rigidbodies. In their place: collision messages go to a pair only when both objects
// have a script with an OnCollisionEnter/Stay/Exit method (so a blank object, which would add the
// component its caller asks for, never answers a collision); trigger messages go to every pair.
// The project's layer collision matrix: layers 10 and 28 (the two trains' body colliders) do not
// collide with themselves; every other pair of layers collides.
// A contact is one point: the centre of the overlap of the two colliders' world bounds.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Physics
	{
		static HashSet<Collider[]> sPairs = new HashSet<Collider[]>(new PairEq());
		static readonly Dictionary<Type, bool> sHandlers = new Dictionary<Type, bool>();

		// 組は順番に関係なく、参照で比べる
		sealed class PairEq : IEqualityComparer<Collider[]>
		{
			public bool Equals(Collider[] a, Collider[] b)
			{
				return (ReferenceEquals(a[0], b[0]) && ReferenceEquals(a[1], b[1])) || (ReferenceEquals(a[0], b[1]) && ReferenceEquals(a[1], b[0]));
			}
			public int GetHashCode(Collider[] p) { return RuntimeHelpers.GetHashCode(p[0]) ^ RuntimeHelpers.GetHashCode(p[1]); }
		}

		static bool LayersCollide(int a, int b)
		{
			return !(a == b && (a == 10 || a == 28));
		}

		internal static void Step()
		{
			List<Collider> live = new List<Collider>();
			foreach (Component c in PlayerLoop.sComponents)
			{
				Collider col = c as Collider;
				if (col != null && col.IsLive) live.Add(col);
			}
			Collider.Box[] box = new Collider.Box[live.Count];
			Vector3[] half = new Vector3[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				box[i] = live[i].WorldBox();
				half[i] = box[i].Half();
			}

			HashSet<Collider[]> now = new HashSet<Collider[]>(new PairEq());
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (a.gameObject == b.gameObject || !LayersCollide(a.gameObject.layer, b.gameObject.layer)) continue;
					Vector3 d = box[i].c - box[j].c, h = half[i] + half[j];
					if (Math.Abs(d.x) > h.x || Math.Abs(d.y) > h.y || Math.Abs(d.z) > h.z) continue;
					if (box[i].Overlaps(box[j])) now.Add(new Collider[] { a, b });
				}
			}

			HashSet<Collider[]> old = sPairs;
			sPairs = now;
			foreach (Collider[] p in now) Send(p[0], p[1], old.Contains(p) ? "Stay" : "Enter");
			foreach (Collider[] p in old)
			{
				if (!now.Contains(p) && p[0].IsLive && p[1].IsLive) Send(p[0], p[1], "Exit");
			}
		}

		static void Send(Collider a, Collider b, string when)
		{
			if (a.isTrigger || b.isTrigger)
			{
				SendTo(a, "OnTrigger" + when, b);
				SendTo(b, "OnTrigger" + when, a);
				return;
			}
			if (!Handles(a.gameObject) || !Handles(b.gameObject)) return;
			// 接点: 二つの外接箱が重なる範囲の中心
			Bounds ba = a.bounds, bb = b.bounds;
			Vector3 mn = ba.min, mx = ba.max, mn2 = bb.min, mx2 = bb.max;
			Vector3 p = new Vector3(Math.Max(mn.x, mn2.x) + Math.Min(mx.x, mx2.x), Math.Max(mn.y, mn2.y) + Math.Min(mx.y, mx2.y), Math.Max(mn.z, mn2.z) + Math.Min(mx.z, mx2.z)) * 0.5f;
			ContactPoint[] pts = new ContactPoint[] { new ContactPoint(p) };
			SendTo(a, "OnCollision" + when, new Collision(b, pts));
			SendTo(b, "OnCollision" + when, new Collision(a, pts));
		}

		static void SendTo(Collider to, string method, object arg)
		{
			GameObject go = to.gameObject;
			if (go != null && go.activeInHierarchy) PlayerLoop.Send(go, method, arg);
		}

		// OnCollisionEnter/Stay/Exit を持つスクリプトがあるか (Rigidbody の代わり)
		static bool Handles(GameObject go)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				Type type = mb.GetType();
				bool has;
				if (!sHandlers.TryGetValue(type, out has))
				{
					for (Type t = type; !has && t != typeof(MonoBehaviour); t = t.BaseType)
					{
						foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if (m.Name.StartsWith("OnCollision")) { has = true; break; }
						}
					}
					sHandlers[type] = has;
				}
				if (has) return true;
			}
			return false;
		}

		// start から end への線分で最初に当たる、layerMask の層のコライダー (トリガーも当たる)
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = end - start;
			float len = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			if (len < 1e-6f) return false;
			Ray ray = new Ray(start, d);
			bool hit = false;
			foreach (Component c in PlayerLoop.sComponents.ToArray())
			{
				Collider col = c as Collider;
				RaycastHit h;
				if (col == null || !col.IsLive || ((1 << col.gameObject.layer) & layerMask) == 0) continue;
				if (col.Raycast(ray, out h, hit ? hitInfo.distance : len))
				{
					hitInfo = h;
					hit = true;
				}
			}
			return hit;
		}
	}
}
