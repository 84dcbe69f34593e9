/*
 * Sets a small type label's text and background colour from a music type; types without a case,
 * such as SS and AudioCD, leave the previous text and colour unchanged.
 */
using UnityEngine;

public class MusicLabelEntity : MonoBehaviour {
	public UI2DSprite	BG;
	public UILabel		Label;

	public void Set(Define.MusicType t) {
		switch(t) {
			case Define.MusicType.LS:
			Label.text		= "LS";
			BG.color		= Define.LS_Color;
			break;
			case Define.MusicType.BS:
			Label.text		= "BS";
			BG.color		= Define.BS_Color;
			break;
			case Define.MusicType.CS:
			Label.text		= "CS";
			BG.color		= Define.CS_Color;
			break;
			case Define.MusicType.RS:
			Label.text		= "RS";
			BG.color		= Define.RS_Color;
			break;
			case Define.MusicType.Other:
			Label.text		= "SP";
			BG.color		= Define.SP_Color;
			break;
		}
	}
}
