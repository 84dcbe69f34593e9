// Stand-in for Unity's UnityEngine.UI.Graphic: a uGUI element's tint and its RectTransform.
namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		// UI のオブジェクトの Transform は RectTransform (なければ入れ替える)
		public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }
	}
}
