/*
 * Fades a banner's two sprites and label together through one alpha value. SetAlpha starts a
 * change toward a, UpdateBunner advances it, and IsEnd reports when it has stopped.
 */
using UnityEngine;

public class Bunner : MonoBehaviour {
	public UI2DSprite DVDSprite;
	public UI2DSprite BunnerSprite;
	public UILabel Label;
	public int SystemTextIndex;
	cInter Alpha = new cInter();

	public bool IsEnd() {
		return Alpha.IsStop();
	}
	
	public void SetAlpha(float a,float t) {
		Alpha.Set(cInter.eInter.eSub,a,t);
		UpdateAlpha();
	}

	void UpdateAlpha() {
		DVDSprite.alpha = Alpha.Get();
		BunnerSprite.alpha = Alpha.Get();
		Label.alpha = Alpha.Get();
	}


	public void UpdateBunner(float t) {
		Alpha.UpDate(t);
		UpdateAlpha();
	}
}
