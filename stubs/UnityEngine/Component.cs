// Stand-in for Unity's UnityEngine.Component: a plain object on a GameObject; the lookups go through its GameObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject mGameObject;
		[NonSerialized] internal bool mAwoken;
		[NonSerialized] internal bool mStarted;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject?.transform; } }
		public override string name { get { return mGameObject?.name ?? ""; } set { if (mGameObject != null) mGameObject.name = value; } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

		// Destroy(component): OnDisable, OnDestroy, GameObject から外す
		internal void DestroyComponent()
		{
			Behaviour b = this as Behaviour;
			if (b != null && b.mEnabled && mAwoken && mGameObject.activeInHierarchy) PlayerLoop.SetOn(b, false);
			PlayerLoop.StopCoroutines(this);
			if (mAwoken) PlayerLoop.Call(this, "OnDestroy");
			mDestroyed = true;
			// The component leaves its GameObject's list at once here, with OnDestroy already
			// called; Unity's Object.Destroy waits until after the current Update loop.
			mGameObject.mComponents.Remove(this);
		}
	}
}
