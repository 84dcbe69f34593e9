// Stand-in for Unity's UnityEngine.Transform: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, System.Collections.IEnumerable
	{
		public System.Collections.IEnumerator GetEnumerator() { throw new System.NotImplementedException(); }
		public void LookAt(Transform target) { }
		public void LookAt(Vector3 worldPosition) { }
		public void Rotate(float xAngle, float yAngle, float zAngle) { }
		public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { }
		public Vector3 forward { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 localScale { get; set; }
		public Vector3 lossyScale { get; }
		public Transform parent { get; set; }
		public Vector3 position { get; set; }
		public Vector3 right { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 up { get; set; }
	}
}
