/*
 * Sets up and animates one car of a train formation, with behaviour chosen by the car's position
 * number `m_OrgNo`. `InitTrainBodyData` applies the z offsets and turns cars 2 and 3 by 180
 * degrees, then points the previous car's coupling targets at this car's parts.
 * `TrainOrgCreateComp` runs next: it caches the number materials and sets per-car light colours,
 * which `ChangeColor` needs, because it skips the number textures while those materials are null.
 * `StartHurikoAnime` and `UpdateHuriko` ease a z rotation on `HurikoRotT`. `FrontDoor` builds
 * two-segment `DoorX`/`DoorZ` interpolations that `UpdateProc` advances, moving mirrored door
 * transforms.
 */
using UnityEngine;

public class Mu2000Body : TrainBodyData {
  [Header("Mu2000Body")]
  public MeshRenderer BodyNo;
  /// <summary>
  /// Instance material taken from `BodyNo` in `TrainOrgCreateComp`; null before that call.
  /// </summary>
  Material BodyNoMat;
  public MeshRenderer FrontNo;
  Material FrontNoMat;
  public GameObject NormBody;
  public GameObject EvaBody;

  public Transform LDoor;
  public Transform RDoor;
  public GameObject[] HitujiAll;
  public GameObject[] Hituji0;
  public GameObject[] Hituji3;
  public GameObject FrontCentrairL;
  public GameObject FrontCentrairR;
  public GameObject SideLogo;
  public GameObject SideLogoCent;
  public GameObject LNerv;
  public GameObject RNerv;
  public GameObject No1;
  public GameObject No2;

  public Color NormNoColor;
  public Color EvaNoColor;
  public Transform HurikoRotT;
  public Transform HurikoPantaTree;
  public cInter HurikoRot = new cInter();
  Vector3 huriko_rot = Vector3.zero;
  /// <summary>
  /// Set to -1 for the 180-degree cars (2 and 3), so their tilt angle is mirrored.
  /// </summary>
  int huriko_dir = 1;
  /// <summary>
  /// Initial value that makes the first `StartHurikoAnime` differ from the current tilt, unless
  /// `GetHuriko` returns -100.
  /// </summary>
  int old_huriko = -100;
  public Color LightYe;
  public Color LightOrange;

  public AudioSource HoneSource;
  public GameObject LightEffectTree;

  public FlashObject MeiFlash;

  [ButtonAttribute("_FrontDoorOpen", "前面ドア開く")]
  public int _frontdooropen;
  [ButtonAttribute("_FrontDoorClose", "前面ドア閉じる")]
  public int _frontdoorclose;
  /// <summary>
  /// Written only when a door motion finishes in `UpdateProc`.
  /// </summary>
  bool DoorOpen;

  /// <summary>
  /// Each list holds two segments that play one after the other. X gives the sideways slide of the
  /// doors and Z gives the z position.
  /// </summary>
  cListInter DoorX = new cListInter();
  cListInter DoorZ = new cListInter();
  Vector3 door_pos;
  /// <summary>
  /// Seconds left before `LightEffectTree` is toggled once during a door motion; zero or less means
  /// no pending toggle.
  /// </summary>
  float LightCountDown;

  public override void PlayHone(AudioClip sound)
  {
    // A horn that is already playing is not cut off; the new clip is dropped.
    if (HoneSource.isPlaying) return;
    HoneSource.clip = sound;
    HoneSource.Play();
  }
  public override bool IsDoorEnd()
  {
    return DoorX.IsEnd();
  }
  public override bool IsDoorOpen()
  {
    // Any nonzero X counts as open, so this is true partway through either motion.
    return DoorX.Get() != 0;
  }
  void _FrontDoorOpen()
  {
    FrontDoor(true, 1.0f, cInter.eInter.eSub);
  }
  void _FrontDoorClose()
  {
    FrontDoor(false, 1.0f, cInter.eInter.eSub);
  }

  public override void InitTrainBodyData(TrainOrg p)
  {
    base.InitTrainBodyData(p);
    Init();
  }
  void Init()
  {
    // Two segments are allocated, because the door builders fill indices 0 and 1.
    DoorX.Create(2);
    DoorZ.Create(2);
    // Fills the lists so they hold segments before any `UpdateProc` call; the light tree and
    // `DoorOpen` are then reset.
    OpenDoorInter();
    if (LightEffectTree != null) LightEffectTree.SetActive(false);
    DoorOpen = false;
    SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(HurikoPantaTree, mBody.PantaTree.transform);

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

    // 0 links nothing. 2 sets the previous car's Back targets to this car's Back parts, with the
    // L/R hoses swapped. 3 sets the previous car's Front targets. Any other number sets the
    // previous car's Back targets to this car's Front parts.
    switch (mBody.m_OrgNo) {
      case 2:
      huriko_dir = -1;
      transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        if (mBody.PrevTrainBody != null) {
        mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
        mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
        mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
        mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
      }
      break;
      case 3:
      huriko_dir = -1;
      transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
      // An absolute position, which replaces the `PantaOffset` added above for car 3.
      mBody.PantaTree.transform.localPosition = new Vector3(0.0f, 0.0f, -1.5f);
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
    // Reset so the next `StartHurikoAnime` reapplies the tilt after the formation is rebuilt.
    old_huriko = -100;
    base.TrainOrgCreateComp();

    // Unity's `.material` gives this renderer its own material instance, so later texture changes
    // affect only this car.
    if (BodyNo != null) BodyNoMat = BodyNo.material;
    if (FrontNo != null) FrontNoMat = FrontNo.material;
    int no = mBody.m_OrgNo;
    // Car 0 lights materials 4–6 and darkens 3. Car 3 greys 4–6, turns 3 red, switches the lights
    // off and shows the tail light. Other cars hide the tail light.
    switch (no) {
      case 0:
      SetShowTailLight(false);
      OutLightMat[4].SetColor(Define.Shader_Color, LightYe);
      OutLightMat[4].SetColor(Define.Shader_EmissionColor, LightOrange * 2.0f);
      OutLightMat[5].SetColor(Define.Shader_Color, LightOrange);
      OutLightMat[5].SetColor(Define.Shader_EmissionColor, LightYe * 2.0f);
      OutLightMat[6].SetColor(Define.Shader_Color, Color.white);
      OutLightMat[6].SetColor(Define.Shader_EmissionColor, Color.white * 2.0f);
      OutLightMat[3].SetColor(Define.Shader_Color, new Color(0.2f, 0.0f, 0.0f));
      OutLightMat[3].SetColor(Define.Shader_EmissionColor, new Color(0.0f, 0.0f, 0.0f));
      break;
      case 3:
      OutLightMat[4].SetColor(Define.Shader_Color, new Color(0.2f, 0.2f, 0.2f));
      OutLightMat[4].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));
      OutLightMat[5].SetColor(Define.Shader_Color, new Color(0.2f, 0.2f, 0.2f));
      OutLightMat[5].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));
      OutLightMat[6].SetColor(Define.Shader_Color, new Color(0.2f, 0.2f, 0.2f));
      OutLightMat[6].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));
      OutLightMat[3].SetColor(Define.Shader_Color, Color.red);
      OutLightMat[3].SetColor(Define.Shader_EmissionColor, Color.red);

      SetActiveLight(false);
      SetShowTailLight(true);
      break;
      default:
      SetShowTailLight(false);
      break;
    }
    // Taken after the per-car colours, so `LightEmission` stores them. `LightEmission` must be at
    // least as long as `OutLightMat`.
    for (int i = 0; i < OutLightMat.Length; ++i) {
      LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
    }
  }

  public override void BlindAtk(bool flg)
  {
    base.BlindAtk(flg);
    int no = mBody.m_OrgNo;
    switch (no) {
      // Only car 3 reacts here: the tail light is hidden while `flg` is true and shown again when
      // it is false.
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
    // `body_color` 2 and 3 select the Eva body. Values below 2 show the Centrair front parts, and
    // 0 also shows the centre logo. 2 and 3 pick `No1`/`No2`, and 4 shows the Hituji objects.
    bool eva_flg = (body_color == 2 || body_color == 3);
    if (NormBody != null) NormBody.SetActive(!eva_flg);

    if (FrontCentrairL != null) FrontCentrairL.SetActive((body_color < 2));
    if (FrontCentrairR != null) FrontCentrairR.SetActive((body_color < 2));

    if (SideLogo != null) SideLogo.SetActive(!eva_flg);
    if (SideLogoCent != null) SideLogoCent.SetActive((body_color == 0));

    if (EvaBody != null) EvaBody.SetActive(eva_flg);
    if (LNerv != null) LNerv.SetActive(eva_flg);
    if (RNerv != null) RNerv.SetActive(eva_flg);

    if (No1 != null) No1.SetActive((body_color == 2));
    if (No2 != null) No2.SetActive((body_color == 3));

    int type_no = mBody.m_OrgNo;
    // Reverses the numbering. For example, with 4 bodies, `m_OrgNo` 1 gives `type_no` 3 - 1 = 2.
    if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect()) {
      type_no = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
    }
    if (BodyNoMat != null && BodyNo != null) {
      // The texture key is built from `type_no`, e.g. `"mu_no_2"`. The front key below has no
      // underscore before the number, e.g. `"mu_front_no2"`.
      SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(
        "mu_no_" + type_no.ToString(),
        BodyNoMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
      if (eva_flg) {
        // The emission colour of the number follows the livery: `EvaNoColor` for 2 and 3,
        // `NormNoColor` otherwise.
        BodyNoMat.SetColor(Define.Shader_EmissionColor, EvaNoColor);
      } else {
        BodyNoMat.SetColor(Define.Shader_EmissionColor, NormNoColor);
      }

      BodyNo.material = BodyNoMat;
    }
    if (FrontNoMat != null && FrontNo != null) {
      SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(
        "mu_front_no" + type_no.ToString(),
        FrontNoMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
      FrontNo.material = FrontNoMat;
    }

    if (HitujiAll != null) {
      for (int i = 0; i < HitujiAll.Length; ++i) {
        HitujiAll[i].SetActive((body_color == 4));
      }
    }
    // Uses the possibly reversed `type_no`: `Hituji3` belongs to the car numbered 3 after
    // reversal, and `Hituji0` to every other car.
    if (type_no != 3) {
      if (Hituji0 != null) {
        for (int i = 0; i < Hituji0.Length; ++i) {
          if (Hituji0[i] != null) {
            Hituji0[i].SetActive((body_color == 4));
          }
        }
      }
    } else {
      if (Hituji3 != null) {
        for (int i = 0; i < Hituji3.Length; ++i) {
          if (Hituji3[i] != null) {
            Hituji3[i].SetActive((body_color == 4));
          }
        }
      }
    }

    // The base is called after this car's own objects are switched.
    base.ChangeColor(body_color);
  }

  void UpdateHuriko()
  {
    // Only z is ever written, so the x and y of the tilt stay zero.
    huriko_rot.z = HurikoRot.Get();
    HurikoRotT.localRotation = Quaternion.Euler(huriko_rot);
  }
  public override void StartHurikoAnime()
  {
    // Skips restarting the ease when the tilt value has not changed.
    if (old_huriko == mBody.GetHuriko())  return;
    old_huriko = mBody.GetHuriko();

    base.StartHurikoAnime();
    // Target angle = tilt step × `HurikoAngle` × direction. For example, 2 × 3 × -1 = -6 on a
    // rotated car.
    HurikoRot.MathChangeEnd(cInter.eInter.eSub, mBody.GetHuriko() * mBody.mOrgInfo.pNotch_Info.HurikoAngle * huriko_dir, 1.0f, false);
    UpdateHuriko();
  }
  public override void UpdateHuriko(float t)
  {
    base.UpdateHuriko(t);
    // Advanced only while the ease is running, so a stopped tilt costs nothing per frame.
    if (!HurikoRot.IsStop()) {
      HurikoRot.UpDate(t);
      UpdateHuriko();
    }
  }

  public override void UpdateProc(float t)
  {
    base.UpdateProc(t);
    // All door work stops once `DoorX` has ended; `DoorZ` is advanced only alongside it.
    if (!DoorX.IsEnd()) {
      if (LightEffectTree != null) {
        // Fires once per motion: after reaching zero the count is no longer positive. Opening
        // shows the tree after 0.3; closing hides it after 1.0.
        if (LightCountDown > 0.0f) {
          LightCountDown -= t;
          if (LightCountDown  <= 0.0f) {
            LightEffectTree.SetActive(!LightEffectTree.activeInHierarchy);
          }
        }
      }
      DoorX.UpDate(t);
      DoorZ.UpDate(t);
      UpdateFrontDoor();
      if (DoorX.IsEnd()) {
        // Reads the final X: 1.3 after opening, 0 after closing.
        DoorOpen = (DoorX.Get() != 0.0f);
      }
    }
  }

  void OpenDoorInter()
  {
    if (LightEffectTree != null) LightEffectTree.SetActive(false);
    // Opening: Z first moves from 0 to 0.03 while X holds at 0; then X runs from 0 to 1.3 while Z
    // holds at 0.03.
    DoorX.Set(0,
      cInter.eInter.eAddSub,
      0.0f, 0.0f,
      0.1f);
    DoorX.Set(1,
      cInter.eInter.eAddSub,
      0.0f, 1.3f,
      1);
    DoorZ.Set(0,
      cInter.eInter.eAddSub,
      0.0f, 0.03f,
      0.1f);
    DoorZ.Set(1,
      cInter.eInter.eAddSub,
      0.03f, 0.03f,
      1);
    DoorX.SetEnd();
    DoorZ.SetEnd();

    LightCountDown = 0.3f;
  }
  void CloseDoorInter()
  {
    if (LightEffectTree != null) LightEffectTree.SetActive(true);
    // Closing reverses it: X returns from 1.3 to 0 while Z holds at 0.03, and then a second
    // segment ends at 0.
    DoorX.Set(0,
      cInter.eInter.eAddSub,
      1.3f, 0.0f,
      1);
    DoorX.Set(1,
      cInter.eInter.eAddSub,
      0.0f, 1);
    DoorZ.Set(0,
      cInter.eInter.eAddSub,
      0.03f, 0.03f,
      1);
    DoorZ.Set(1,
      cInter.eInter.eAddSub,
      0.0f, 1);
    DoorX.SetEnd();
    DoorZ.SetEnd();
    LightCountDown = 1.0f;

  }
  public override void FrontDoor(bool flg,
      float t, cInter.eInter inter)
  {
    // Zeroed so y stays 0; x and z are overwritten from the interpolations.
    door_pos = Vector3.zero;
    if (flg) {
      if (MeiFlash != null) {
        // Every `MeiFlash` entry has its texture reset before an opening starts.
        for (int i = 0; i < MeiFlash.FlashList.Length; ++i) {
          MeiFlash.FlashList[i].ResetTex();
        }
      } 
      OpenDoorInter();
    } else {
      CloseDoorInter();
    }
    // Restarts both sequences from their first segment; `UpdateFrontDoor` then applies the
    // starting pose at once.
    DoorX.ReStart();
    DoorZ.ReStart();
    UpdateFrontDoor();
  }
  void UpdateFrontDoor()
  {
    door_pos.x = DoorX.Get();
    door_pos.z = DoorZ.Get();
    if (RDoor != null) {
      RDoor.localPosition = door_pos;
    }
    if (LDoor != null) {
      // Left door is mirrored in x. With x = 1.3, `RDoor` goes to 1.3 and `LDoor` to -1.3, and
      // both share the same z.
      door_pos.x *= -1;
      LDoor.localPosition = door_pos;
    }
  }

}
