// Stand-in for Unity's UnityEngine.Object: names, Unity's `== null` for destroyed objects, Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool mDestroyed;
		[NonSerialized] string mName;

		public virtual string name { get { return mName ?? ""; } set { mName = value; } }
		public HideFlags hideFlags { get; set; }

		// Unity と同じく、破棄済みのオブジェクトは null と等しい
		static bool Dead(Object o) { return (object)o == null || o.mDestroyed; }
		public static implicit operator bool(Object exists) { return !Dead(exists); }
		public static bool operator ==(Object x, Object y)
		{
			if ((object)x == null || (object)y == null) return Dead(x) && Dead(y);
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// 破棄はフレームの終わり
		public static void Destroy(Object obj) { if ((object)obj != null) PlayerLoop.sDestroyQueue.Add(obj); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored; Unity refuses with an error to destroy an asset unless
		/// it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (Dead(obj)) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) go.DestroyTree();
			else if (c is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (c != null) c.DestroyComponent();
			else obj.mDestroyed = true;
		}
		/// <summary>
		/// For a child object this marks its root; Unity only warns that DontDestroyOnLoad works
		/// for root objects.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.mDontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			// Only components are searched, so asking for GameObject gives null here, where Unity
			// returns an active GameObject.
			foreach (Component c in PlayerLoop.sComponents)
			{
				if (!c.mDestroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
			}
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject go = original as GameObject ?? comp?.gameObject;
			if (go == null)
			{
				// アセット (Material, Mesh ...) は浅いコピー。入れ物だけは別にする
				Object copy = (Object)original.MemberwiseClone();
				foreach (FieldInfo f in AllFields(copy.GetType())) f.SetValue(copy, CopyValue(f.GetValue(copy), null, 0));
				copy.mDestroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(go, null, map);
			clone.name = go.name + "(Clone)";
			foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
			{
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
			}
			clone.mActive = go.mActive;
			if (clone.activeInHierarchy) PlayerLoop.Activate(clone);
			return comp != null ? map[comp] : clone;
		}

		// 木を複製する (コンポーネントは作るだけ; Awake は後で)
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.mActive = parent != null && src.mActive;
			dst.tag = src.tag; dst.layer = src.layer; dst.mBlank = src.mBlank; dst.mBlankDepth = src.mBlankDepth; dst.mValues = src.mValues;
			dst.hideFlags = src.hideFlags;
			if (src.transform is RectTransform) dst.MakeRect().mRect = ((RectTransform)src.transform).mRect;
			Transform st = src.transform, dt = dst.transform;
			dt.mLocalPosition = st.mLocalPosition; dt.mLocalRotation = st.mLocalRotation; dt.mLocalScale = st.mLocalScale;
			if (parent != null) dt.SetParent(parent, false);
			map[src] = dst; map[st] = dt;
			foreach (Component c in src.mComponents.ToArray())
			{
				if (c is Transform || c.mDestroyed) continue;
				map[c] = dst.CreateComponent(c.GetType());
			}
			foreach (Transform child in st.mChildren.ToArray()) CloneTree(child.gameObject, dt, map);
			return dst;
		}

		// Unity と同じく、コピーされるのはシリアライズされるフィールドだけ (ほかは初期値のまま)。
		// エンジンの代役 (UnityEngine, firstpass) の型は [NonSerialized] 以外を全部コピーする。
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in AllFields(src.GetType()))
			{
				if (IsStandIn(f.DeclaringType) || IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			}
		}

		internal static bool IsStandIn(Type t)
		{
			return t.Assembly == typeof(Object).Assembly || t.Assembly.FullName.StartsWith("Assembly-CSharp-firstpass,");
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && CanSerialize(f.FieldType);
		}

		// Unity がシリアライズできる型: 基本型、enum、string、構造体、Object、その配列とリスト、[Serializable] なクラス
		static bool CanSerialize(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
			// Any value type passes, but Unity serializes a custom struct only when it is
			// [Serializable], so in Unity such a field keeps its initial value in the clone.
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			return OwnSerializable(t) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
		}
		static bool OwnSerializable(Type t) { return t.IsSerializable && !(t.Namespace ?? "").StartsWith("System"); }

		internal static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsNotSerialized) yield return f;
				}
			}
		}

		// 木の中を指す参照は複製へ付け替え、配列とリストは入れ物を作り直す
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null; Unity's serializer instead gives a [Serializable] class
			// field a new instance.
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
			Object o = v as Object;
			if ((object)o != null) { Object m; return map != null && map.TryGetValue(o, out m) ? m : v; }
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (a.Rank == 1 && !t.GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(CopyValue(e, map, depth + 1));
				return l;
			}
			if ((t.Namespace ?? "").StartsWith("System.Collections"))
			{
				try { return Activator.CreateInstance(t, v); } catch (Exception) { return v; }
			}
			// Past depth 7 the clone shares the source's object; Unity's serializer goes ten
			// levels deep before it stops.
			if (OwnSerializable(t) && depth < 7)
			{
				object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				foreach (FieldInfo f in AllFields(t)) f.SetValue(c, CopyValue(f.GetValue(c), map, depth + 1));
				return c;
			}
			return v;
		}
	}
}
