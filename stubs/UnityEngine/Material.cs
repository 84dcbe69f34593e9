// Stand-in for Unity's UnityEngine.Material: holds its shader, render queue, keywords, tags and the property values set on it.
// Nothing is drawn. HasProperty is true for properties that have been set (there is no shader to ask).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Shader mShader;
		int mRenderQueue = -1;
		Dictionary<int, object> mProp;
		Dictionary<int, Vector2> mOffset;
		HashSet<string> mKeyword;
		Dictionary<string, string> mTag;
		// このマテリアルを複製として作ったレンダラー
		internal Renderer mInstanceOwner;

		// 置き換えアセット用 (Resources)
		Material() { }

		public Material(Shader shader)
		{
			mShader = shader;
		}

		public Material(Material source)
		{
			source.Init();
			mShader = source.mShader;
			mRenderQueue = source.mRenderQueue;
			name = source.name;
			mProp = new Dictionary<int, object>(source.mProp);
			mOffset = new Dictionary<int, Vector2>(source.mOffset);
			mKeyword = new HashSet<string>(source.mKeyword);
			mTag = new Dictionary<string, string>(source.mTag);
		}

		// 置き換えアセットはコンストラクタを通らないことがあるので、使う時に入れ物を作る
		void Init()
		{
			if (mProp != null) return;
			mProp = new Dictionary<int, object>();
			mOffset = new Dictionary<int, Vector2>();
			mKeyword = new HashSet<string>();
			mTag = new Dictionary<string, string>();
		}

		public Shader shader { get { return mShader; } set { mShader = value; } }

		// -1 はシェーダー既定 (Geometry = 2000)
		public int renderQueue { get { return mRenderQueue < 0 ? 2000 : mRenderQueue; } set { mRenderQueue = value; } }

		public Texture mainTexture
		{
			get { return GetTexture(Shader.PropertyToID("_MainTex")); }
			set { SetTexture(Shader.PropertyToID("_MainTex"), value); }
		}

		public void EnableKeyword(string keyword) { Init(); mKeyword.Add(keyword); }
		public void DisableKeyword(string keyword) { Init(); mKeyword.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { Init(); return mKeyword.Contains(keyword); }
		public void SetOverrideTag(string tag, string val) { Init(); mTag[tag] = val; }

		public bool HasProperty(int nameID) { Init(); return mProp.ContainsKey(nameID) || mOffset.ContainsKey(nameID); }

		void Set(int id, object v) { Init(); mProp[id] = v; }
		T Get<T>(int id)
		{
			Init();
			object v;
			return mProp.TryGetValue(id, out v) && v is T ? (T)v : default(T);
		}

		// 色とベクトルは同じ Vector4 として持つ (Unity と同じ)
		public void SetColor(int nameID, Color value) { Set(nameID, (Vector4)value); }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		/// <summary>
		/// An unset colour reads as (0,0,0,0) here, while Unity returns the shader's default for
		/// the property.
		/// </summary>
		public Color GetColor(int nameID) { return Get<Vector4>(nameID); }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		public void SetVector(int nameID, Vector4 value) { Set(nameID, value); }
		public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
		public Vector4 GetVector(int nameID) { return Get<Vector4>(nameID); }
		// int も float として持つ
		public void SetFloat(int nameID, float value) { Set(nameID, value); }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public float GetFloat(int nameID) { return Get<float>(nameID); }
		public void SetInt(int nameID, int value) { Set(nameID, (float)value); }
		public void SetMatrix(int nameID, Matrix4x4 value) { Set(nameID, value); }
		public void SetMatrix(string name, Matrix4x4 value) { SetMatrix(Shader.PropertyToID(name), value); }
		public void SetTexture(int nameID, Texture value) { Set(nameID, value); }
		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
		public Texture GetTexture(int nameID) { return Get<Texture>(nameID); }
		public void SetTextureOffset(int nameID, Vector2 value) { Init(); mOffset[nameID] = value; }
		public void SetTextureOffset(string name, Vector2 value) { SetTextureOffset(Shader.PropertyToID(name), value); }
		public Vector2 GetTextureOffset(int nameID)
		{
			Init();
			Vector2 v;
			return mOffset.TryGetValue(nameID, out v) ? v : Vector2.zero;
		}
	}
}
