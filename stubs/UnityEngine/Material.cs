// Stand-in for Unity's UnityEngine.Material: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material(Shader shader) { }
		public void DisableKeyword(string keyword) { }
		public void EnableKeyword(string keyword) { }
		public Color GetColor(int nameID) { throw new System.NotImplementedException(); }
		public Vector2 GetTextureOffset(int nameID) { throw new System.NotImplementedException(); }
		public bool HasProperty(int nameID) { throw new System.NotImplementedException(); }
		public void SetColor(int nameID, Color value) { }
		public void SetColor(string name, Color value) { }
		public void SetFloat(int nameID, float value) { }
		public void SetFloat(string name, float value) { }
		public void SetInt(int nameID, int value) { }
		public void SetMatrix(int nameID, Matrix4x4 value) { }
		public void SetMatrix(string name, Matrix4x4 value) { }
		public void SetOverrideTag(string tag, string val) { }
		public void SetTexture(int nameID, Texture value) { }
		public void SetTexture(string name, Texture value) { }
		public void SetTextureOffset(int nameID, Vector2 value) { }
		public void SetTextureOffset(string name, Vector2 value) { }
		public void SetVector(int nameID, Vector4 value) { }
		public void SetVector(string name, Vector4 value) { }
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; }
	}
}
