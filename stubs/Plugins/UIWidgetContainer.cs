// Stand-in for NGUI's UIWidgetContainer.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
