// Stand-in for Unity's UnityEngine.GameObject: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		public GameObject() { }
		public T AddComponent<T>() where T : Component { throw new System.NotImplementedException(); }
		public T GetComponent<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new System.NotImplementedException(); }
		public void SetActive(bool value) { }
		public bool activeInHierarchy { get; }
		public bool activeSelf { get; }
		public GameObject gameObject { get; }
		public int layer { get; set; }
		public Transform transform { get; }
	}
}
