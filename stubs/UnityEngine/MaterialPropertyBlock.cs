// Stand-in for Unity's UnityEngine.MaterialPropertyBlock: per-draw property values, held as data.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class MaterialPropertyBlock
	{
		readonly Dictionary<int, object> mProp = new Dictionary<int, object>();

		public void SetColor(int nameID, Color value) { mProp[nameID] = (Vector4)value; }
		public void SetFloat(int nameID, float value) { mProp[nameID] = value; }
		public void SetTexture(int nameID, Texture value) { mProp[nameID] = value; }
		public void Clear() { mProp.Clear(); }
		public bool isEmpty { get { return mProp.Count == 0; } }
	}
}
