// Stand-in for Unity's UnityEngine.Collider: every collider is an oriented box in the world (its
// local box moved by the transform's position and rotation and scaled by lossyScale; BoxCollider:
// center and size, MeshCollider: its mesh's bounds). Physics tests these boxes each frame.
// As in Unity, a disabled collider, one on an inactive object or one without a shape has empty bounds and
// is not hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// ローカル空間の箱 (中心と大きさ)
		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.zero;
		}

		internal bool IsLive
		{
			get { return this != null && enabled && gameObject != null && gameObject.activeInHierarchy && HasShape; }
		}

		// 形があるか (メッシュの無い MeshCollider には無い)
		internal virtual bool HasShape { get { return true; } }

		internal Box WorldBox()
		{
			Vector3 lc, ls;
			LocalBox(out lc, out ls);
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			Box b = new Box();
			b.c = t.position + r * new Vector3(lc.x * s.x, lc.y * s.y, lc.z * s.z);
			b.u = new Vector3[] { r * new Vector3(1f, 0f, 0f), r * new Vector3(0f, 1f, 0f), r * new Vector3(0f, 0f, 1f) };
			b.e = new float[] { Math.Abs(ls.x * s.x) * 0.5f, Math.Abs(ls.y * s.y) * 0.5f, Math.Abs(ls.z * s.z) * 0.5f };
			return b;
		}

		// ワールドの軸平行な外接箱
		public Bounds bounds
		{
			get
			{
				Bounds ret = new Bounds();
				if (!IsLive) return ret;
				Box b = WorldBox();
				ret.center = b.c;
				ret.size = b.Half() * 2f;
				return ret;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			Vector3 mn = b.min, mx = b.max;
			return new Vector3(Math.Min(Math.Max(position.x, mn.x), mx.x), Math.Min(Math.Max(position.y, mn.y), mx.y), Math.Min(Math.Max(position.z, mn.z), mx.z));
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float t;
			Vector3 n;
			if (!IsLive || !WorldBox().Ray(ray.origin, ray.direction, maxDistance, out t, out n)) return false;
			hitInfo.point = ray.origin + ray.direction * t;
			hitInfo.normal = n;
			hitInfo.distance = t;
			hitInfo.collider = this;
			return true;
		}

		// 有向箱: 中心 c、単位軸 u[3]、半分の大きさ e[3]
		internal struct Box
		{
			public Vector3 c;
			public Vector3[] u;
			public float[] e;

			static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

			// 外接箱の半分の大きさ
			public Vector3 Half()
			{
				float[] h = new float[3];
				for (int i = 0; i < 3; i++)
				{
					h[0] += Math.Abs(u[i].x) * e[i];
					h[1] += Math.Abs(u[i].y) * e[i];
					h[2] += Math.Abs(u[i].z) * e[i];
				}
				return new Vector3(h[0], h[1], h[2]);
			}

			// 分離軸判定 (箱の軸 3+3 と外積 9 本)
			public bool Overlaps(Box o)
			{
				Vector3 d = o.c - c;
				List<Vector3> axes = new List<Vector3>(15);
				axes.AddRange(u);
				axes.AddRange(o.u);
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 3; j++)
					{
						Vector3 a = u[i], b = o.u[j];
						axes.Add(new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x));
					}
				}
				foreach (Vector3 l in axes)
				{
					if (Dot(l, l) < 1e-10f) continue;
					float ra = 0f, rb = 0f;
					for (int i = 0; i < 3; i++)
					{
						ra += e[i] * Math.Abs(Dot(u[i], l));
						rb += o.e[i] * Math.Abs(Dot(o.u[i], l));
					}
					if (Math.Abs(Dot(d, l)) > ra + rb) return false;
				}
				return true;
			}

			// 半直線 (o + dir*t, 0 <= t <= max) が外から入る点。始点が箱の中なら当たらない (Unity と同じ)
			public bool Ray(Vector3 o, Vector3 dir, float max, out float t, out Vector3 normal)
			{
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				normal = Vector3.zero;
				Vector3 p = c - o;
				for (int i = 0; i < 3; i++)
				{
					float ep = Dot(u[i], p), f = Dot(u[i], dir);
					if (Math.Abs(f) > 1e-9f)
					{
						float t1 = (ep - e[i]) / f, t2 = (ep + e[i]) / f;
						if (t1 > t2) { float w = t1; t1 = t2; t2 = w; }
						if (t1 > tmin) { tmin = t1; normal = f > 0f ? -u[i] : u[i]; }
						if (t2 < tmax) tmax = t2;
						if (tmin > tmax) break;
					}
					else if (Math.Abs(ep) > e[i])
					{
						tmin = float.PositiveInfinity;
						break;
					}
				}
				t = tmin;
				return tmin <= tmax && tmin >= 0f && tmin <= max;
			}
		}
	}
}
