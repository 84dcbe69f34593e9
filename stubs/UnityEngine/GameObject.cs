// Stand-in for Unity's UnityEngine.GameObject: name, tag, layer, active state and the component list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> mComponents = new List<Component>();
		[NonSerialized] internal bool mActive = true;
		[NonSerialized] internal bool mAsset;		// Resources のプレハブ (シーンの外)
		[NonSerialized] internal bool mBlank;		// 中身のない代わりのオブジェクト (Resources.cs 参照)
		[NonSerialized] internal int mBlankDepth;
		[NonSerialized] internal Dictionary<string, string[]> mValues;	// プレハブの値 "Type.field" (Resources.cs 参照)
		[NonSerialized] internal bool mDontDestroy;
		[NonSerialized] Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			PlayerLoop.sObjects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy
		{
			get
			{
				if (mDestroyed || !mActive) return false;
				Transform p = mTransform.mParent;
				return p == null ? !mAsset : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (mActive == value) return;
			bool was = activeInHierarchy;
			mActive = value;
			if (activeInHierarchy == was) return;
			if (was) PlayerLoop.Deactivate(this);
			else PlayerLoop.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return mTransform;
			if (componentType == typeof(RectTransform)) return MakeRect();
			Component c = CreateComponent(componentType);
			if (mBlank) Resources.FillBlank(c);
			if (activeInHierarchy) PlayerLoop.Wake(c);
			return c;
		}

		internal Component CreateComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.mGameObject = this;
			mComponents.Add(c);
			PlayerLoop.Register(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			}
			// 中身のないオブジェクトは、呼び手の欲しいコンポーネントをその場で足す
			if (mBlank && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)) return AddComponent(Resources.Derived(this, type));
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in mComponents)
			{
				for (Type t = c.GetType(); t != null && !c.mDestroyed; t = t.BaseType)
				{
					if (t.Name == type) return c;
				}
			}
			return null;
		}
		public T[] GetComponents<T>() { return mComponents.FindAll(c => !c.mDestroyed && c is T).ConvertAll(c => (T)(object)c).ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] a = GetComponentsInChildren<T>(includeInactive);
			return a.Length > 0 ? a[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive, true);
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			// Inactive parents are searched here as well; Unity's GetComponentInParent without
			// includeInactive finds components only on active GameObjects.
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				foreach (Component c in t.gameObject.mComponents)
				{
					if (!c.mDestroyed && c is T) return (T)(object)c;
				}
			}
			return default(T);
		}

		// 自分から下へ。非アクティブな子は includeInactive のときだけ
		void Collect<T>(List<T> list, bool includeInactive, bool self)
		{
			if (!self && !includeInactive && !mActive) return;
			foreach (Component c in mComponents)
			{
				if (!c.mDestroyed && c is T) list.Add((T)(object)c);
			}
			foreach (Transform ch in mTransform.mChildren) ch.gameObject.Collect(list, includeInactive, false);
		}

		// DestroyImmediate: OnDisable, OnDestroy, 親から外す
		internal void DestroyTree()
		{
			if (activeInHierarchy) PlayerLoop.Deactivate(this);
			Kill();
			if (mTransform.mParent != null) mTransform.mParent.mChildren.Remove(mTransform);
			mTransform.mParent = null;
		}
		void Kill()
		{
			foreach (Transform ch in mTransform.mChildren.ToArray()) ch.gameObject.Kill();
			foreach (Component c in mComponents.ToArray())
			{
				if (c.mAwoken && !c.mDestroyed) PlayerLoop.Call(c, "OnDestroy");
				c.mDestroyed = true;
			}
			mDestroyed = true;
		}

		// Transform を RectTransform に入れ替える (UI のオブジェクト)
		internal RectTransform MakeRect()
		{
			RectTransform r = mTransform as RectTransform;
			if (r != null) return r;
			Transform t = mTransform;
			r = new RectTransform();
			r.mGameObject = this;
			r.mLocalPosition = t.mLocalPosition; r.mLocalRotation = t.mLocalRotation; r.mLocalScale = t.mLocalScale;
			r.mParent = t.mParent;
			r.mChildren = t.mChildren;
			if (t.mParent != null) t.mParent.mChildren[t.mParent.mChildren.IndexOf(t)] = r;
			foreach (Transform ch in r.mChildren) ch.mParent = r;
			mComponents[mComponents.IndexOf(t)] = r;
			t.mDestroyed = true;
			mTransform = r;
			return r;
		}
	}
}
