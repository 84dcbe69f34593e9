// Stand-in for the NGUI UIScrollView: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();
	public UIScrollView.OnDragNotification onMomentumMove;
	public UIProgressBar verticalScrollBar;
	public void ResetPosition() { }
	public bool isDragging { get; }
}
