// Stand-in for Unity's UnityEngine.Resources. There are no assets here, so loads give blank objects.
//
// Blank-object rules (the game's scenes and prefabs are not written; these stand in for them):
// - Load(path) or Load<GameObject>(path) gives a blank prefab: a GameObject outside the scene (it gets no
//   messages) named after the path's last part, the same object for every load of that path. Instantiate
//   makes a live copy of it, which is blank too. Load<T> of a component type gives that component of the prefab.
// - Load<T> of an asset type (Material, Texture2D, AudioClip, Sprite, Shader, ...) gives a blank placeholder
//   of T, one per path and type: made with T's parameterless constructor (private ones too), else with its
//   shortest constructor given default values (strings get the name). A TextAsset takes the text of
//   <game folder>/Resources/<path>.txt when that file exists, else it is empty.
// - On a blank object GetComponent<T>() of a concrete component type adds that T when there is none.
// - When a component of the game or of an add-on is added to a blank object, its Inspector references are
//   filled before its Awake: each public or [SerializeField] field (not [HideInInspector]) that is still null
//   gets, if its type is GameObject or a component, a blank child object named after the field (with that
//   component); if its type is another Object (an asset), a blank placeholder as above. Null arrays and lists
//   become empty ones, and a null field of a [Serializable] class gets a new instance (at any depth), as
//   Unity's serializer does. Blank children are filled the same way (to a depth of 8, a guard: the rules end
//   the fill before); a field whose type is that of a component above it gets the nearest such component (a
//   prefab's back reference), one of the component's own type is left null, and so is every "Type.field" in
//   keepEmpty.
// - Prefab values: a prefab holds the values that only the prefab knew as plain text (a .prefab entry of a
//   bundle, or <game folder>/Resources/<path>.prefab for Load(path)), one "Type.field<TAB>value..." a line
//   ('//' starts a comment). When a component of that Type (or a base type declaring the field) is added to
//   the prefab, a copy of it or one of their blank children, the field gets the value: numbers, enum names,
//   strings, "x,y,z" vectors, "r,g,b[,a]" colours; an array or a list takes one cell an element.
//   For a GameObject or component field the value is the local position "x,y,z" of its blank child (in an
//   array, one blank child a cell, "-" for none), and a second value may name another such field of the same
//   component, whose object becomes the child's parent (the prefab's hierarchy); in an array of assets a cell
//   names a placeholder; a cell "!x,y,z" makes a child that starts inactive (a slot the code takes when free); a cell
//   of a Collider array (a type no prefab holds as such) is a 1x1x1 BoxCollider.
//   A key "name/Type.field" holds only on the object of that name (a field's blank child is named after the field).
//   A prefab asked for a component type that it lacks gets, instead of that type, the type's subclass that one of
//   its keys names ("DekiBody.field" makes GetComponent<TrainBodyData>() add a DekiBody).
// - Blank(name, values) makes a blank object in the scene with those values (the host builds the first scene's
//   root with it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		const int kMaxDepth = 8;
		static Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		// "Type.field": 空のままにする Inspector の参照 (ホストが埋める)
		public static readonly HashSet<string> keepEmpty = new HashSet<string>();

		public static GameObject Blank(string name, string values = null)
		{
			GameObject go = new GameObject(name);
			go.mBlank = true;
			if (values != null) go.mValues = ReadValues(values);
			return go;
		}

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object)) type = typeof(GameObject);
			string key = type.FullName + ":" + path;
			Object o;
			if (sCache.TryGetValue(key, out o) && o) return o;
			if (type == typeof(GameObject))
			{
				string file = Path.Combine(Path.GetDirectoryName(Application.dataPath), "Resources", path + ".prefab");
				GameObject go = Blank(path.Substring(path.LastIndexOf('/') + 1), File.Exists(file) ? File.ReadAllText(file) : null);
				go.mAsset = true;
				o = go;
			}
			else if (typeof(Component).IsAssignableFrom(type)) o = ((GameObject)Load(path)).GetComponent(type);
			else if (type == typeof(TextAsset))
			{
				string file = Path.Combine(Path.GetDirectoryName(Application.dataPath), "Resources", path + ".txt");
				o = new TextAsset(Path.GetFileName(path), File.Exists(file) ? File.ReadAllText(file) : "");
			}
			else o = Placeholder(type, path.Substring(path.LastIndexOf('/') + 1));
			if ((object)o != null) sCache[key] = o;
			return o;
		}

		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { mAsset = Load(path) }; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void Reset() { sCache.Clear(); }

		// アセット型の空の代わり
		internal static Object Placeholder(Type type, string name)
		{
			if (type.IsAbstract) return null;
			if (type == typeof(TextAsset)) return new TextAsset(name, "");
			ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.OrderBy(c => c.GetParameters().Length).FirstOrDefault();
			if (ctor == null) return null;
			try
			{
				object[] args = ctor.GetParameters().Select(p => p.ParameterType == typeof(string) ? name : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
				Object o = (Object)ctor.Invoke(args);
				o.name = name;
				return o;
			}
			catch (Exception) { return null; }
		}

		// プレハブの値を読む: "Type.field<TAB>値..." の行
		internal static Dictionary<string, string[]> ReadValues(string text)
		{
			Dictionary<string, string[]> ret = new Dictionary<string, string[]>();
			foreach (string line in text.Split('\r', '\n'))
			{
				string[] w = line.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length < 2 || w[0].StartsWith("//")) continue;
				ret[w[0].Trim()] = w.Skip(1).Select(x => x.Trim()).ToArray();
			}
			return ret;
		}

		static object Parse(Type t, string s)
		{
			if (t == typeof(string)) return s;
			if (t.IsEnum) return Enum.Parse(t, s);
			if (t == typeof(bool)) return s == "1" || s.ToLowerInvariant() == "true";
			if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color))
			{
				float[] v = s.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				if (t == typeof(Color)) return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
				return t == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
			}
			return Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		// 値を入れる。GameObject やコンポーネントは空の子の位置 ("-" は空)
		static void SetValue(Component c, FieldInfo f, string[] v)
		{
			Type ft = f.FieldType;
			object cur = f.GetValue(c);
			if (typeof(Object).IsAssignableFrom(ft))
			{
				GameObject g = cur as GameObject ?? (cur as Component)?.gameObject;
				if (g == null) return;
				if (v.Length > 1)
				{
					object p = Object.AllFields(c.GetType()).First(x => x.Name == v[1]).GetValue(c);
					g.transform.SetParent((p as GameObject)?.transform ?? ((Component)p).transform, false);
				}
				g.transform.localPosition = (Vector3)Parse(typeof(Vector3), v[0]);
				return;
			}
			bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
			Type et = ft.IsArray ? ft.GetElementType() : list ? ft.GetGenericArguments()[0] : null;
			if (et == null) { f.SetValue(c, Parse(ft, v[0])); return; }
			IList l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
			for (int i = 0; i < v.Length; i++)
			{
				if (!typeof(Object).IsAssignableFrom(et)) l.Add(Parse(et, v[i]));
				else if (v[i] == "-") l.Add(null);
				else if (et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et))
				{
					object k = Child(c.gameObject, f.Name + i, et == typeof(Collider) ? typeof(BoxCollider) : et, (Vector3)Parse(typeof(Vector3), v[i].TrimStart('!')));
					if (v[i][0] == '!') ((k as Component)?.gameObject ?? (GameObject)k).SetActive(false);
					l.Add(k);
				}
				else l.Add(Placeholder(et, v[i]));
			}
			if (list) { f.SetValue(c, l); return; }
			Array a = Array.CreateInstance(et, l.Count);
			l.CopyTo(a, 0);
			f.SetValue(c, a);
		}

		// 空のプレハブ (の写し) が型 type を聞かれた時に足す型: 値が "Sub.field" を持つ type の派生型 Sub があればそれ
		internal static Type Derived(GameObject go, Type type)
		{
			if (go.mValues == null || go.mBlankDepth > 0) return type;
			foreach (string key in go.mValues.Keys)
			{
				int dot = key.IndexOf('.');
				Type t = (dot > 0 && key.IndexOf('/') < 0) ? type.Assembly.GetType(key.Substring(0, dot)) : null;
				if (t != null && t != type && !t.IsAbstract && type.IsAssignableFrom(t)) return t;
			}
			return type;
		}

		// 空のオブジェクトに足されたコンポーネントの Inspector の参照を埋める
		internal static void FillBlank(Component c)
		{
			GameObject go = c.gameObject;
			if (c.GetType().Assembly == typeof(Object).Assembly) return;
			Fill(c, go);
			if (go.mValues == null) return;
			foreach (FieldInfo f in Object.AllFields(c.GetType()))
			{
				string[] v = null;
				foreach (string key in new[] { c.GetType().Name + "." + f.Name, f.DeclaringType.Name + "." + f.Name })
				{
					if (v == null && !go.mValues.TryGetValue(go.name + "/" + key, out v)) go.mValues.TryGetValue(key, out v);
				}
				if (v != null) SetValue(c, f, v);
			}
		}

		static void Fill(Component c, GameObject go)
		{
			bool deep = go.mBlankDepth >= kMaxDepth;
			List<Component> above = new List<Component>();
			for (Transform t = go.transform; t != null && t.gameObject.mBlank; t = t.mParent)
			{
				above.AddRange(t.gameObject.mComponents.Where(k => !(k is Transform) && k != c));
			}
			foreach (FieldInfo f in Object.AllFields(c.GetType()))
			{
				Type ft = f.FieldType;
				if (f.DeclaringType.Assembly == typeof(Object).Assembly || !Object.IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(c) != null) continue;
				if (keepEmpty.Contains(c.GetType().Name + "." + f.Name) || keepEmpty.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
				if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
				{
					f.SetValue(c, Activator.CreateInstance(ft));
					continue;
				}
				if (deep) continue;
				if (ft.IsArray) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
				if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
				if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || ft.IsAssignableFrom(c.GetType())) continue;
				Component up = above.FirstOrDefault(a => ft.IsAssignableFrom(a.GetType()));
				if (up != null) { f.SetValue(c, up); continue; }
				if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) { f.SetValue(c, Placeholder(ft, f.Name)); continue; }
				f.SetValue(c, Child(go, f.Name, ft, Vector3.zero));
			}
		}

		// 空の子 (フィールドの名前、その型のコンポーネント付き)
		static object Child(GameObject go, string name, Type ft, Vector3 pos)
		{
			GameObject child = new GameObject(name);
			child.mBlank = true;
			child.mBlankDepth = go.mBlankDepth + 1;
			child.mValues = go.mValues;
			child.transform.SetParent(go.transform, false);
			child.transform.localPosition = pos;
			return ft == typeof(GameObject) ? (object)child : child.AddComponent(ft);
		}
	}
}
