// Stand-in for Unity's UnityEngine.MonoBehaviour: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { }
		public Coroutine StartCoroutine(IEnumerator routine) { throw new System.NotImplementedException(); }
		public void StopCoroutine(IEnumerator routine) { }
	}
}
