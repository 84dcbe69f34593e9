/*
 * Sets up one car of a formation, chosen by `m_OrgNo`. `InitTrainBodyData` adds the z offsets,
 * turns cars 2 and 3 (and their panta tree) by 180 degrees and points the previous car's coupling
 * targets at this car. `TrainOrgCreateComp` then caches the number material and sets per-car light
 * colours. `ChangeColor` applies the number texture, the wing visibility and a logo texture on
 * `OutLightMat[0]`.
 */
using UnityEngine;

public class PanoBody : TrainBodyData {
  [Header("PanoBody")]
  public MeshRenderer BodyNo;
  Material BodyNoMat;
  public GameObject Wing;
  public AudioSource HoneSource;

  public override void PlayHone(AudioClip sound)
  {
    // A horn that is already playing is not restarted; the new clip is ignored.
    if (HoneSource.isPlaying) return;
    HoneSource.clip = sound;
    HoneSource.Play();
  }
  public override void InitTrainBodyData(TrainOrg p)
  {
    base.InitTrainBodyData(p);
    Init();
  }
  void Init()
  {
    //パンタ周り調整
    if (BodyOffset != null) {
      BodyOffset.localPosition +=
        new Vector3(0.0f, 0.0f, fBodyOffset);
      mBody.FJ.transform.localPosition +=
        new Vector3(0.0f, 0.0f, FJOffset);
      mBody.BJ.transform.localPosition +=
        new Vector3(0.0f, 0.0f, BJOffset);
      mBody.PantaTree.transform.localPosition +=
        new Vector3(0.0f, 0.0f, PantaOffset);
    }

    // 2 and 3 also rotate `PantaTree` by 180 degrees. 2 links the previous car's Back targets with
    // L/R hoses swapped, 3 links its Front targets, and any other non-zero number links Back to
    // this car's Front parts.
    switch (mBody.m_OrgNo) {
      case 2:
      transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
      mBody.PantaTree.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
      if (mBody.PrevTrainBody != null) {
        mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
        mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
        mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
        mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
      }
      break;
      case 3:
      transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
      mBody.PantaTree.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
      if (mBody.PrevTrainBody != null) {
        mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo = BackHolo;
        mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo = BackRen;
        mBody.PrevTrainBody.mTrainBodyData.FrontL_Hose.TargetHolo = BackL_Hose;
        mBody.PrevTrainBody.mTrainBodyData.FrontR_Hose.TargetHolo = BackR_Hose;
      }
      break;
      case 0:
      break;
      default:
      if (mBody.PrevTrainBody != null) {
        mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = FrontHolo;
        mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = FrontRen;
        mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = FrontL_Hose;
        mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = FrontR_Hose;
      }
      break;
    }
  }
  public override void TrainOrgCreateComp()
  {
    base.TrainOrgCreateComp();

    // Unity's `.material` gives this renderer its own instance. It is null until this call, so an
    // earlier `ChangeColor` skips the number.
    if (BodyNo != null) BodyNoMat = BodyNo.material;
    int no = mBody.m_OrgNo;
    // Car 0 lights materials 1 and 3 white and darkens 2. Car 3 greys 1 and 3, turns 2 red,
    // switches lights off and shows the tail light. Others hide the tail light.
    switch (no) {
      case 0:
      SetShowTailLight(false);
      OutLightMat[1].SetColor(Define.Shader_Color, Color.white);
      OutLightMat[1].SetColor(Define.Shader_EmissionColor, Color.white * 2.0f);
      OutLightMat[3].SetColor(Define.Shader_Color, Color.white);
      OutLightMat[3].SetColor(Define.Shader_EmissionColor, Color.white * 2.0f);
      OutLightMat[2].SetColor(Define.Shader_Color, new Color(0.2f, 0.0f, 0.0f));
      OutLightMat[2].SetColor(Define.Shader_EmissionColor, new Color(0.0f, 0.0f, 0.0f));
      break;
      case 3:
      OutLightMat[1].SetColor(Define.Shader_Color, new Color(0.2f, 0.2f, 0.2f));
      OutLightMat[1].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));
      OutLightMat[3].SetColor(Define.Shader_Color, new Color(0.2f, 0.2f, 0.2f));
      OutLightMat[3].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));
      OutLightMat[2].SetColor(Define.Shader_Color, Color.red);
      OutLightMat[2].SetColor(Define.Shader_EmissionColor, Color.red);

      SetActiveLight(false);
      SetShowTailLight(true);
      break;
      default:
      SetShowTailLight(false);
      break;
    }
    // Stores the emission set above per material; `LightEmission` must be at least as long as
    // `OutLightMat`.
    for (int i = 0; i < OutLightMat.Length; ++i) {
      LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
    }
  }

  public override void BlindAtk(bool flg)
  {
    base.BlindAtk(flg);
    int no = mBody.m_OrgNo;
    switch (no) {
      // Only car 3 changes: its tail light is hidden while `flg` is true and shown when it is
      // false.
      case 3:
      if (flg) {
        SetShowTailLight(false);
      } else {
        SetShowTailLight(true);
      }
      break;
      default:
      break;
    }

  }

  public override void ChangeColor(int body_color)
  {
    int type_no = mBody.m_OrgNo;
    if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect()) {
      // Reverses the numbering. For example, 4 bodies with `m_OrgNo` 0 give `type_no` 3, key
      // `"pano_no3"`.
      type_no = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
    }
    if (BodyNoMat != null && BodyNo != null) {
      SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(
        "pano_no" + type_no.ToString(),
        BodyNoMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
      BodyNo.material = BodyNoMat;
    }
    // The wing is shown for `body_color` 0–3 and hidden from 4 up.
    if (Wing != null) Wing.SetActive((body_color < 4));
    // Only cars numbered 0 or 3 after reversal get a logo. Colours 1–3 pick `"pano_logo_bl"`,
    // `"pano_logo_o"` and `"pano_logo_bk"`; any other colour uses `"pano_logo"`.
    if (type_no == 0 || type_no == 3) {
      if (body_color == 1) {
        SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(
          "pano_logo_bl", OutLightMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp);
      } else if (body_color == 2) {
        SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(
          "pano_logo_o", OutLightMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp);
      } else if (body_color == 3) {
        SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(
          "pano_logo_bk", OutLightMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp);
      } else {
        SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(
          "pano_logo", OutLightMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp);
      }
    }
    // The base is called after the textures are set.
    base.ChangeColor(body_color);
  }

}
