// Stand-in for Unity's UnityEngine.Sprite: a rectangle of a (blank) texture with its pivot.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		Texture2D mTexture;

		// 置き換えのスプライトは rect の大きさの空テクスチャを持つ
		public Texture2D texture
		{
			get { return mTexture ?? (mTexture = new Texture2D((int)rect.width, (int)rect.height)); }
		}
		public Rect rect { get; private set; }
		// ピクセル単位 (Create には 0..1 で渡す)
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			s.mTexture = texture;
			s.rect = rect;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			return s;
		}
	}
}
