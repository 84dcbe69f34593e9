using UnityEngine;

/// <summary>
/// A comic panel drawn through a UITexture. Set resets it and assigns a texture, after which cInter
/// interpolators for alpha, scale and position animate it, with KomaUpdate advancing them each tick
/// and writing the results to the transform. It can also shake a child object, swap in light
/// materials from the comic manager, and copy its render texture into a copy it owns, tracked by
/// IsTexCopy so only copies get destroyed.
/// </summary>
public class Koma : MonoBehaviour{
	public int				Index;
	public UITexture		Tex;
	public	bool			NoTimeScale;

	public cInter			Alpha	= new cInter();
	public cInter			Angle	= new cInter();
	public cInter			Scale_x = new cInter();
	public cInter			Scale_y = new cInter();
	private cInter3D		pos		= new cInter3D();
	private Vector3			scale	= Vector3.one;

	public	GameObject		ShakeObject;			// 震わせるオブジェクト
	public bool				IsShake;
	private Vector2			ShakeOffset;

	public bool IsKakapo;

	public	bool			IsTexCopy;				// テクスチャーがコピー済みか

	public void SetNoTimeScale(bool flg){
		NoTimeScale = flg;
	}

    /// <summary>
    /// ライト
    /// </summary>
    /// <param name="flg"></param>
    public void SetLight(bool flg) {
		if (flg) {
			// Both branches use Tex.mainTexture, so a texture must already be set.
			Tex.material					= SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.LightMat;
			Tex.mainTexture.wrapMode	= TextureWrapMode.Clamp;
		} else {
			Tex.material					= null;
			Tex.mainTexture.wrapMode	= TextureWrapMode.Repeat;
		}
	}
	public void SetLightOver(bool flg){
		if(flg){
			Tex.material				= SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.LightOverMat;
			Tex.mainTexture.wrapMode	= TextureWrapMode.Clamp;
		}else{
			Tex.material				= null;
			Tex.mainTexture.wrapMode	= TextureWrapMode.Repeat;
		}
	}

	public void SetComicParticle(bool flg){
		if(flg){
			SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.CreateComicLightParticle();
			// The light particle is placed using this panel's transform before it is shown and
			// played.
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(transform, SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.LightParticle.transform);
			SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.LightParticle.gameObject.SetActive(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.LightParticle.Play();
		}else{
			// Turning it off only acts when the particle exists, and moves it back under the comic
			// manager's transform.
			if(SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.LightParticle != null){
				SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.transform, SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.LightParticle.transform);
				SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.LightParticle.gameObject.SetActive(false);
				SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.LightParticle.Stop();
			}
		}
	}
    /// <summary>
    /// テクスチャーコピー
    /// </summary>
    public void TexCopy(){
		if(Tex.mainTexture!=null){
			// The cast requires the current texture to be a RenderTexture, otherwise it throws.
			RenderTexture prev_tex = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<RenderTexture>((RenderTexture)Tex.mainTexture);
			Graphics.Blit((RenderTexture)Tex.mainTexture, prev_tex);
			// Only a texture this panel copied itself is destroyed, so a texture passed in through
			// Set is left alone.
			if(IsTexCopy){
				Destroy(Tex.mainTexture);
				Tex.mainTexture = null;
			}
			Tex.mainTexture	= prev_tex;
			Tex.shader			= SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.NoAlphaShader;
			IsTexCopy		= true;
		}
	}
    /// <summary>
    /// テクスチャー解除
    /// </summary>
    public void ReleaseImg() {
		if(Tex.mainTexture != null){
			if(IsTexCopy){
				// Textures handed in from outside are only unassigned, not destroyed.
				Destroy(Tex.mainTexture);
			}
			Tex.mainTexture	= null;
			IsTexCopy		= false;
		}
	}
	public void Release(){

		Tex.mainTexture = null;
		// After this Tex is null, so any later call that touches Tex would throw.
		Destroy(Tex);
		Tex = null;
	}
    /// <summary>
    /// テクスチャー設定して表示
    /// </summary>
    /// <param name="tex"></param>
    public void Set(Texture tex){
		NoTimeScale	= false;

		// A null texture is only logged, and the reset still goes ahead.
		if(tex == null){
			Debug.LogError("KomaImage Null!!");
		}
		transform.localPosition	= Vector3.zero;
		transform.localScale		= Vector3.one;
		pos.Set(Vector3.zero);
		UpdatePos();
		Alpha.Set(0);
		// Alpha 0 also deactivates the texture object through UpdateAlpha, so the panel starts
		// hidden.
		UpdateAlpha();
		Scale_x.Set(1);
		Scale_y.Set(1);
		UpdateScale();
		Tex.mainTexture	= tex;
		// Runs after the texture is assigned so the size follows the new texture.
		Tex.MakePixelPerfect();
		gameObject.SetActive(true);
	}
	public void SetPos(float x, float y, float t, cInter.eInter inter){
		pos.Set(inter, new Vector3(x,y,0), t);
		UpdatePos();
	}
	public void SetAlpha(float from_alpha, float to_alpha, float t, cInter.eInter inter){
		// A negative start selects the overload without a start value.
		if(from_alpha < 0){
			Alpha.Set(inter, to_alpha, t);
		}else{
			Alpha.Set(inter, from_alpha, to_alpha, t);
		}
		UpdateAlpha();
	}
	public void SetScale(float to_x, float to_y, float t, cInter.eInter inter){
		Scale_x.Set(inter, to_x, t);
		Scale_y.Set(inter, to_y, t);
		UpdateScale();
	}
	public void SetShake(bool flg){
		IsShake = flg;
		if(IsShake == false){
			ShakeOffset				= Vector2.zero;
			ShakeObject.transform.localPosition	= ShakeOffset;
		}
	}
	public void SetKalapo(bool flg){
		IsKakapo = flg;
	}

	public void KomaUpdate(float t){
		if(NoTimeScale){
			// Dividing by the game speed undoes it, for example t = 0.02 at speed 2 becomes 0.01.
			t /= SingletonMonoBehaviour<cGameMgr>.Instance.GameSpeed();
		}
		if(!Alpha.IsStop()){
			Alpha.UpDate(t);
			UpdateAlpha();
		}
		if(!Scale_x.IsStop() || Scale_y.IsStop()){
			Scale_x.UpDate(t);
			Scale_y.UpDate(t);
			UpdateScale();
		}
		if(!pos.IsStop()){
			pos.UpDate(t);
			UpdatePos();
		}
		if(IsShake){
			// Random.Range with ints excludes the maximum, so the offset is -5 to 4 times the
			// scale, for example -10 to 8 at scale 2.
			ShakeOffset.x	= Random.Range(-5, 5) * scale.x;
			ShakeOffset.y	= Random.Range(-5, 5) * scale.y;
			ShakeObject.transform.localPosition	= ShakeOffset;
		}
		// This runs after the shake, so when both are on the fixed position wins.
		if(IsKakapo){
			ShakeObject.transform.localPosition	= SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.Kakapo_Pos;
		}
	}

	private void UpdateAlpha(){
		Tex.alpha = Alpha.Get();
		// An alpha of zero or less switches the texture object off entirely.
		Tex.gameObject.SetActive(Tex.alpha > 0);
	}

	private void UpdatePos(){
		transform.localPosition = pos.Get();
	}

	private void UpdateScale(){
		scale.x					= Scale_x.Get();
		scale.y					= Scale_y.Get();
		transform.localScale	= scale;
	}
}
