// Stand-in for NGUI's UIWidgetContainer: the base of UIGrid and UIProgressBar.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
