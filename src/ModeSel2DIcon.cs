/*
 * Holds the sprite and label of one mode-select icon; MenuModeSelect sets the sprite.
 */
using UnityEngine;

//============================================================
// モード選択のアイコン (画像と名前)
//============================================================
public class ModeSel2DIcon : MonoBehaviour
{
	public UI2DSprite	IconSprite;
	public UILabel		Label;
}
