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
// - When a component of the game is added to a blank object, its Inspector references are filled before its
//   Awake: each public or [SerializeField] field (not [HideInInspector]) that is still null gets, if its type is
//   GameObject or a component, a blank child object named after the field (with that component); if its type
//   is another Object (an asset), a blank placeholder as above. Null arrays and lists become empty ones, and
//   a null field of a [Serializable] class gets a new instance (at any depth), as Unity's serializer does.
//   Blank children are filled the same way down to a depth of 3; a field whose type is the component's own
//   type or that of a component above it is left null, and so is every "Type.field" in keepEmpty.
// - Blank(name) makes a blank object in the scene (the host builds the first scene's root with it).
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
		const int kMaxDepth = 3;
		static Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		// "Type.field": 空のままにする Inspector の参照 (ホストが埋める)
		public static readonly HashSet<string> keepEmpty = new HashSet<string>();

		public static GameObject Blank(string name)
		{
			GameObject go = new GameObject(name);
			go.mBlank = true;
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
				GameObject go = Blank(path.Substring(path.LastIndexOf('/') + 1));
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

		// 空のオブジェクトに足されたコンポーネントの Inspector の参照を埋める
		internal static void FillBlank(Component c)
		{
			GameObject go = c.gameObject;
			if (Object.IsStandIn(c.GetType())) return;
			bool deep = go.mBlankDepth >= kMaxDepth;
			List<Type> above = new List<Type>();
			for (Transform t = go.transform; t != null && t.gameObject.mBlank; t = t.mParent)
			{
				above.AddRange(t.gameObject.mComponents.Where(k => !(k is Transform)).Select(k => k.GetType()));
			}
			foreach (FieldInfo f in Object.AllFields(c.GetType()))
			{
				Type ft = f.FieldType;
				if (Object.IsStandIn(f.DeclaringType) || !Object.IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(c) != null) continue;
				if (keepEmpty.Contains(c.GetType().Name + "." + f.Name) || keepEmpty.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
				if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
				{
					f.SetValue(c, Activator.CreateInstance(ft));
					continue;
				}
				if (deep) continue;
				if (ft.IsArray) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
				if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
				if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || above.Any(a => ft.IsAssignableFrom(a))) continue;
				if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) { f.SetValue(c, Placeholder(ft, f.Name)); continue; }
				GameObject child = new GameObject(f.Name);
				child.mBlank = true;
				child.mBlankDepth = go.mBlankDepth + 1;
				child.transform.SetParent(go.transform, false);
				f.SetValue(c, ft == typeof(GameObject) ? (object)child : child.AddComponent(ft));
			}
		}
	}
}
