/*
 * Runs one on-screen face cut-in: a UITexture showing a cropped region of a face sprite, plus an
 * optional voice clip and a message string, all built from one FVTData row by Create. StartFVT
 * either slides and fades it in, or takes over from a predecessor by ending that one at once and
 * blending the crop and position from its current values. Each frame FVT_Mgr calls UpdateFVT,
 * which steps the offset, scale, alpha and position interpolators and applies them. EndFVT either
 * parks it for a successor or moves and fades it out, after which End deactivates it. Progress is
 * tracked in m_FTV_Flg with FVT_Mgr's FTV_FLG bits.
 */
using System;
using UnityEngine;

public class FVT : MonoBehaviour
{
    /// <summary>
    /// Receives the random jitter while mEffet is Shake, separate from the slide written to this
    /// object's own localPosition.
    /// </summary>
    public Transform ShakeTree;
    public UITexture FaceTex;
    /// <summary>
    /// Reused buffer: UpdateSprite fills it from sprite_offset and sprite_scale and assigns it to
    /// FaceTex.
    /// </summary>
    private UnityEngine.Rect uv_rect;

    public Vector2 GetDrawPos() { return this.DrawPos.Get(); }

    public Vector2 GetSpriteOffset() { return this.sprite_offset.Get(); }

    public Vector2 GetSpriteScale() { return this.sprite_scale.Get(); }

    public AudioClip Voise;
    public AudioSource VoPlayer;

    public int FvtNo;
    public int FaceNo;
    public Vector2 FaceSize;
    public Vector2 CenterPos;
    /// <summary>
    /// Rest position for the slide, computed in Create from FaceSize; it stays zero when no sprite
    /// is given.
    /// </summary>
    private Vector3 BasePos;

    /// <summary>
    /// UpdateFVT advances each of these with the frame time and only reapplies one while its IsStop
    /// is false.
    /// </summary>
    private cInter2D sprite_offset = new cInter2D();
    private cInter2D sprite_scale = new cInter2D();
    private cInter2D DrawPos = new cInter2D();
    private cInter Alpha = new cInter();
    private Vector2 ShakeOffset;

    public string Msg;
    /// <summary>
    /// StartFVT resets this to none; the manager reads it to tell started, ended and inheriting
    /// cut-ins apart.
    /// </summary>
    public ulong m_FTV_Flg;
    public FVT_Mgr._eFVT mEffet = FVT_Mgr._eFVT.Norm;
    /// <summary>
    /// Real time at StartFVT, so IsPlayVoice can measure the clip length without time scale.
    /// </summary>
    public float mVoTime = 0;

    public void Create(FVTData fvt_data, Sprite sp, AudioClip vo)
    {
        // The number is padded to four digits, e.g. 7 gives FVT0007.
        this.name = "FVT" + fvt_data.FVTNo.ToString("D4");

        // The row's width and height become FaceSize and its x and y become CenterPos.
        this.Create(fvt_data.FVTNo, fvt_data.FaceNo, fvt_data.r.width, fvt_data.r.height, fvt_data.r.x, fvt_data.r.y, sp, vo);

        this.Msg = fvt_data.Str;

        // Effect 4 selects the jitter; any other value leaves mEffet unchanged.
        if (fvt_data.Effect == 4) { this.mEffet = FVT_Mgr._eFVT.Shake; }
    }

    private void Create(int fvt_no, int face_no, float x, float y, float center_x, float center_y, Sprite sp, AudioClip vo)
    {
        this.FvtNo = fvt_no;
        this.FaceNo = face_no;
        this.FaceSize.x = x;
        this.FaceSize.y = y;
        this.CenterPos.x = center_x;
        this.CenterPos.y = center_y;
        if (sp != null) { this.FaceTex.mainTexture = sp.texture; }
        this.Voise = vo;

        if (sp != null)
        {
            // A negative size means the whole texture on that axis, centred at half: a 300-wide
            // texture with width -1 gives FaceSize.x 300 and CenterPos.x 150.
            if (this.FaceSize.x < 0)
            {
                this.FaceSize.x = this.FaceTex.mainTexture.width;
                this.CenterPos.x = this.FaceSize.x * 0.5f;
            }
            if (this.FaceSize.y < 0)
            {
                this.FaceSize.y = this.FaceTex.mainTexture.height;
                this.CenterPos.y = this.FaceSize.y * 0.5f;
            }
            // A 256 by 256 face gives BasePos (-822, -212).
            this.BasePos.x = -960 + this.FaceSize.x * 0.5f + 10;
            this.BasePos.y = -540 + this.FaceSize.y * 0.5f + 200;
        }
        // The crop must be initialised before UpdateSprite applies it, and DrawPos starts at
        // BasePos so StartFVT can measure the slide-in back from it.
        this.InitSprite();
        this.UpdateSprite();
        this.DrawPos.Set(this.BasePos);
    }

    public void Remove()
    {
    }

    public void StartFVT(float cutin_speed, FVT prev)
    {
        // Clearing every flag lets an earlier ended cut-in be started again.
        this.m_FTV_Flg = FVT_Mgr.FTV_FLG_NONE;
        this.gameObject.SetActive(true);
        if (prev != null)
        {
            // Errors here are only logged; the hand-over still happens, and EndFVT with zero time
            // deactivates prev at once and stops its voice.
            if (prev.ChkFlg(FVT_Mgr.FTV_FLG_INHERIT_WAIT) == false) { Debug.LogError(prev.FvtNo + " FTV_FLG_INHERIT_WAIT !!"); }
            if (prev.FaceNo != this.FaceNo) { Debug.LogError("FaceNo !!" + prev.FaceNo + " " + this.FaceNo); }
            prev.SetFlg(FVT_Mgr.FTV_FLG_INHERIT, true);
            prev.EndFVT(false, 0);
            // A negative FaceNo skips crop and position blending; alpha is set straight to 1 with
            // no fade.
            if (0 <= this.FaceNo)
            {
                this.MathSprite(prev, cutin_speed);
                this.InitDrawPos(prev, cutin_speed);
            }
            this.Alpha.Set(1);
        }
        else
        {
            // Norm and Shake slide from one face width left of the current position to BasePos,
            // e.g. x -1078 to -822 for a 256-wide face; other effects only fade in.
            if ((this.mEffet == FVT_Mgr._eFVT.Norm) || (this.mEffet == FVT_Mgr._eFVT.Shake))
            {
                this.DrawPos.Set(cInter.eInter.eSub, this.GetDrawPos() - new Vector2(this.FaceSize.x, 0), this.BasePos, cutin_speed);
            }
            this.Alpha.Set(cInter.eInter.eFlat, 0, 1, cutin_speed);
        }
        this.SetFlg(FVT_Mgr.FTV_FLG_START, true);

        this.VoPlayer = null;
        if (this.Voise != null)
        {
            this.VoPlayer = (AudioSource)SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayVoice(this.Voise);
        }
        mVoTime = Time.realtimeSinceStartup;
        // Applies the starting alpha now rather than waiting for the next UpdateFVT.
        this.UpdateAlpha();
    }

    public void EndFVT(bool is_inherit, float t)
    {
        // Inheriting only marks INHERIT_WAIT; the cut-in stays visible until a successor receives
        // it as prev.
        if (is_inherit) { this.SetFlg(FVT_Mgr.FTV_FLG_INHERIT_WAIT, true); }
        else
        {
            this.SetFlg(FVT_Mgr.FTV_FLG_END_WAIT, true);
            // With zero time it ends at once; otherwise DrawPos gets a point one face width left
            // and alpha gets 0, both over t, and UpdateFVT calls End when alpha stops.
            if (t == 0) { this.End(); }
            else
            {
                if ((this.mEffet == FVT_Mgr._eFVT.Norm) || (this.mEffet == FVT_Mgr._eFVT.Shake))
                {
                    this.DrawPos.Set(cInter.eInter.eSub, this.GetDrawPos() - new Vector2(this.FaceSize.x, 0), t);
                    this.Alpha.Set(cInter.eInter.eFlat, 0, t);
                }
                else { Debug.LogError("!?"); }
            }
        }
        // The voice stops in every branch, including inherit, and clearing VoPlayer makes
        // IsPlayVoice return false.
        if (this.Voise != null && this.VoPlayer != null)
        {
            this.VoPlayer.Stop();
            this.VoPlayer = null;
        }
    }

    public void SetNoTimeScale()
    {
        // With this flag UpdateFVT ignores its argument and uses cGameMgr's DeltaTime.
        this.SetFlg(FVT_Mgr.FTV_FLG_TIMESCALE, true);
    }



    private void InitSprite()
    {
        // Scale is the face size as a fraction of the texture and offset its complement, so offset
        // plus scale is 1: 256 of 512 gives scale 0.5, offset 0.5.
        Vector2 off = this.FaceSize;

        if (this.FaceTex.mainTexture != null)
        {
            off.x /= this.FaceTex.mainTexture.width;
            off.y /= this.FaceTex.mainTexture.height;
        }
        this.InitScale(off);

        off.x = 1 - off.x;
        off.y = 1 - off.y;

        this.InitOffset(off);
    }

    private void MathSprite(FVT prev, float t)
    {
        // Same target crop as InitSprite, blended from the predecessor's current scale and offset
        // over t.
        Vector2 off = this.FaceSize;

        if (this.FaceTex.mainTexture != null)
        {
            off.x /= this.FaceTex.mainTexture.width;
            off.y /= this.FaceTex.mainTexture.height;
        }
        this.SetScale(prev.GetSpriteScale(), off, t);

        off.x = 1 - off.x;
        off.y = 1 - off.y;

        this.SetOffset(prev.GetSpriteOffset(), off, t);
    }

    private void InitOffset(Vector2 offset)
    {
        this.sprite_offset.Set(offset);
    }

    private void InitScale(Vector2 scale)
    {
        this.sprite_scale.Set(scale);
    }

    private void SetOffset(Vector2 old_offset, Vector2 load_pos, float t)
    {
        this.sprite_offset.Set(cInter.eInter.eSub, old_offset, load_pos, t);
    }

    private void SetScale(Vector2 old_scale, Vector2 scale, float t)
    {
        this.sprite_scale.Set(cInter.eInter.eSub, old_scale, scale, t);
    }

    private void InitDrawPos(FVT prev, float t)
    {
        if (prev != null) { this.DrawPos.Set(cInter.eInter.eSub, prev.GetDrawPos(), this.BasePos, t); }
        else { this.DrawPos.Set(this.BasePos); }
    }

    public void UpdateFVT(float t)
    {
        if (this.ChkFlg(FVT_Mgr.FTV_FLG_TIMESCALE)) { t = SingletonMonoBehaviour<cGameMgr>.Instance.DeltaTime; }

        // Both UV interpolators step together while either is moving.
        if (this.sprite_offset.IsStop() == false || this.sprite_scale.IsStop() == false)
        {
            this.sprite_offset.UpDate(t);
            this.sprite_scale.UpDate(t);
            // 調整
            this.UpdateSprite();
        }

        if (this.Alpha.IsStop() == false)
        {
            this.Alpha.UpDate(t);
            this.UpdateAlpha();
            // Checked after stepping, so the last fade frame applies alpha 0 and then deactivates
            // when END_WAIT is set.
            if (this.Alpha.IsStop() && this.ChkFlg(FVT_Mgr.FTV_FLG_END_WAIT)) { this.End(); }
        }

        if (this.DrawPos.IsStop() == false)
        {
            this.DrawPos.UpDate(t);
            this.transform.localPosition = this.DrawPos.Get();
        }

        if (this.mEffet == FVT_Mgr._eFVT.Shake)
        {
            // Integer Range excludes the upper bound, so each offset is a whole number from -3 to
            // 2, rerolled every update.
            this.ShakeOffset.x = UnityEngine.Random.Range(-3, 3);
            this.ShakeOffset.y = UnityEngine.Random.Range(-3, 3);
            this.ShakeTree.localPosition = this.ShakeOffset;
        }
    }

    private void End()
    {
        // FVT_Mgr.UpdateFVT skips inactive objects, so nothing advances after this.
        this.SetFlg(FVT_Mgr.FTV_FLG_END, true);
        this.gameObject.SetActive(false);
    }

    private void UpdateSprite()
    {
        this.uv_rect.x = this.sprite_offset.Get().x;
        this.uv_rect.y = this.sprite_offset.Get().y;
        this.uv_rect.width = this.sprite_scale.Get().x;
        this.uv_rect.height = this.sprite_scale.Get().y;
        this.FaceTex.uvRect = this.uv_rect;

        // The explicit width and height below override MakePixelPerfect; at rest offset plus scale
        // is 1, so the size equals FaceSize.
        this.FaceTex.MakePixelPerfect();
        // The pixel size uses the scale plus the offset. With a scale of 0.5 and an offset of 0.5
        // on a 256-wide face this gives 256.
        this.FaceTex.width = (int)(this.FaceSize.x * (this.uv_rect.width + this.uv_rect.x));
        this.FaceTex.height = (int)(this.FaceSize.y * (this.uv_rect.height + this.uv_rect.y));
    }

    private void UpdateAlpha()
    {
        this.FaceTex.alpha = this.Alpha.Get();
    }

    public bool ChkFlg(ulong flg)
    {
        // True when any bit of flg is set.
        if ((this.m_FTV_Flg & flg) > FVT_Mgr.FTV_FLG_NONE) { return true; }
        return false;
    }

    private void SetFlg(ulong flg, bool set = true)
    {
        if (set) { this.m_FTV_Flg |= flg; }
        else { this.m_FTV_Flg &= ~flg; }
    }
    public bool IsPlayVoice()
    {
        if (this.VoPlayer == null || this.Voise == null) { return false; }
        try
        {
            // Until the clip length passes in real time the voice counts as playing whatever the
            // source reports; after that isPlaying decides, and an exception counts as not
            // playing.
            if ((Time.realtimeSinceStartup - mVoTime) < Voise.length)
            {
                return true;
            }
            return VoPlayer.isPlaying;
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
        }

        return false;
    }

    public void Shake(bool flg)
    {
        // Switches only between Shake and Norm, so a Btm or Btm_Left effect is replaced either
        // way.
        if (flg)
        {
            this.mEffet = FVT_Mgr._eFVT.Shake;
        }
        else
        {
            this.mEffet = FVT_Mgr._eFVT.Norm;
        }
    }
}
