/*
 * Carries the overlay sprite that MsgWnd positions, shows and hides along with itself.
 */
using UnityEngine;

public class MsgWnd_Over : MonoBehaviour {
    public UI2DSprite OverSprite;
}
