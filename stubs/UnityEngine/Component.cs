// Stand-in for Unity's UnityEngine.Component: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public Component GetComponent(string type) { throw new System.NotImplementedException(); }
		public T GetComponent<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new System.NotImplementedException(); }
		public GameObject gameObject { get; }
		public Transform transform { get; }
	}
}
