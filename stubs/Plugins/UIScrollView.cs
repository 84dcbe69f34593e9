// Stand-in for NGUI's UIScrollView: holds its data; ResetPosition puts the view back where it started.
// Nothing drags it here, so isDragging stays false.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onMomentumMove;
	public UIProgressBar verticalScrollBar;
	public bool isDragging { get { return false; } }

	// Not copied by Instantiate, as in NGUI: a copy starts from its own place.
	[System.NonSerialized] Vector3 mStartPos;
	[System.NonSerialized] bool mIsStart = false;

	void Awake()
	{
		SetStart();
	}

	void SetStart()
	{
		if (!mIsStart)
		{
			mStartPos = transform.localPosition;
			mIsStart = true;
		}
	}

	public void ResetPosition()
	{
		SetStart();
		transform.localPosition = mStartPos;
	}
}
