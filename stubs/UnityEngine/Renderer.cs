// Stand-in for Unity's UnityEngine.Renderer: holds its materials and settings; draws nothing. As in Unity, sharedMaterial(s) are the
// assets, and reading material(s) first replaces each asset with this renderer's own copy ("<name> (Instance)").
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mShared = new Material[0];

		public bool enabled { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

		public Material[] sharedMaterials
		{
			get { return (Material[])Shared().Clone(); }
			set { mShared = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material sharedMaterial
		{
			get { return Shared().Length > 0 ? mShared[0] : null; }
			set { SetFirst(value); }
		}

		public Material[] materials
		{
			get
			{
				Material[] m = (Material[])Shared().Clone();
				for (int i = 0; i < m.Length; i++) m[i] = Instance(m[i]);
				mShared = m;
				return (Material[])m.Clone();
			}
			set { sharedMaterials = value; }
		}

		// 空の置き換えレンダラーでは空のマテリアルを 1 枚作る
		public Material material
		{
			get
			{
				Material[] m = Shared().Length == 0 ? new Material[] { new Material((Shader)null) { mInstanceOwner = this } } : (Material[])mShared.Clone();
				m[0] = Instance(m[0]);
				mShared = m;
				return m[0];
			}
			set { SetFirst(value); }
		}

		// 配列はその場で書き換えず差し替える (複製したレンダラーと共有していても元に及ばない)
		Material[] Shared()
		{
			if (mShared == null) mShared = new Material[0];
			return mShared;
		}

		void SetFirst(Material m)
		{
			if (Shared().Length == 0) mShared = new Material[1];
			else mShared = (Material[])mShared.Clone();
			mShared[0] = m;
		}

		Material Instance(Material m)
		{
			if (ReferenceEquals(m, null) || ReferenceEquals(m.mInstanceOwner, this)) return m;
			Material c = new Material(m);
			c.name = m.name + " (Instance)";
			c.mInstanceOwner = this;
			return c;
		}
	}
}
