/*
 * Holds the fill overlay that MaroonStar colors and fills for each star.
 */
using UnityEngine;

public class MaroonStarChild : MonoBehaviour {

	public UI2DSprite Over;

}
