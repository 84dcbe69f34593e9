/*
 * Sets up one car of a multi-car train model: placement, coupling links, light colors, number and
 * emblem textures, and a scrolling texture effect. InitTrainBodyData applies offsets. Depending on
 * m_OrgNo, it turns the car around and points the previous car's rear coupling, connector and hose
 * parts at this car. TrainOrgCreateComp sets light colors for cars 0 and 7 and caches their
 * emission. ChangeColor picks textures by body color, and KaisoToDuel starts two UV offsets that
 * UpdateProc scrolls back to zero.
 */
using UnityEngine;

public class K8000Body : TrainBodyData 
{
    [Header("K8000Body")]	
	public MeshRenderer BodyNo;
	Material BodyNoMat;	
	public MeshRenderer FrontNo;
	Material FrontNoMat;
	public MeshRenderer SideNo;
	Material SideNoMat;
    public MeshRenderer Hato;
    Material HatoMat;

    public GameObject NormBody;
    public GameObject NewBody;

    public override void InitTrainBodyData(TrainOrg p)
    {
        base.InitTrainBodyData(p);
        Init();
    }
    void Init()
    {
        // Offsets move only along local Z, and all four are skipped when BodyOffset is not
        // assigned.
        if (BodyOffset != null)
        {
            BodyOffset.localPosition += new Vector3(0, 0, fBodyOffset);
            mBody.FJ.transform.localPosition += new Vector3(0, 0, FJOffset);
            mBody.BJ.transform.localPosition += new Vector3(0, 0, BJOffset);
            mBody.PantaTree.transform.localPosition += new Vector3(0, 0, PantaOffset);
        }
        int no = mBody.m_OrgNo;
        switch (no)
        {
            case 0:
                break;
            // Car 7 is mounted turned 180 degrees. The previous car therefore links to this car's
            // back-side parts, with left and right hoses swapped to match the mirrored sides.
            case 7:
                transform.localRotation = Quaternion.Euler(0, 180, 0);
                mBody.PantaTree.transform.localRotation = Quaternion.Euler(0, 180, 0);
                if (mBody.PrevTrainBody != null)
                {
	                mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo  = BackHolo;
	                mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo   = BackRen;
	                mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= BackR_Hose;
	                mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= BackL_Hose;
                }
                break;
            default:
                if (mBody.PrevTrainBody != null)
                {
	                mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo  = FrontHolo;
	                mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo   = FrontRen;
	                mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= FrontL_Hose;
	                mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= FrontR_Hose;
                }
                break;
        }
    }

	public override void TrainOrgCreateComp()
	{
        base.TrainOrgCreateComp();
        if ((mBody.pTrack(1) != null) && (mBody.pTrack(1).mTrackMdlData != null)) mBody.pTrack(1).mTrackMdlData.SetRot(true);
        int no = mBody.m_OrgNo;
        switch (no)
        {
			case 0:
                SetShowTailLight(false);
				OutLightMat[2].SetColor(Define.Shader_EmissionColor,Color.white);
				OutLightMat[4].SetColor(Define.Shader_EmissionColor,Color.white*1.2f);
				break;
			// Car 7 takes the tail role: material 2 glows red, material 4 dims to 0.2 grey, the
			// main lights go off and the tail light is shown.
			case 7:
				OutLightMat[2].SetColor(Define.Shader_EmissionColor,Color.red);
				OutLightMat[4].SetColor(Define.Shader_EmissionColor,new Color(0.2f,0.2f,0.2f));
				SetActiveLight(false);
                SetShowTailLight(true);
                break;
			default:
                SetShowTailLight(false);
                break;
		}
		// Runs after the switch so LightEmission stores the colors just set; it needs
		// LightEmission to be at least as long as OutLightMat.
		for(int i=0;i<OutLightMat.Length;i++) LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
	}

    /// <summary>
    /// Only car 7 reacts here: its tail light is hidden while flg is true and shown again when flg
    /// is false.
    /// </summary>
    public override void BlindAtk(bool flg)
    {
        base.BlindAtk(flg);
        int no = mBody.m_OrgNo;
        switch (no)
        {
            case 7:
                SetShowTailLight(!flg);
                break;
        }
    }

    public override void ChangeColor(int body_color)
    {
        base.ChangeColor(body_color);
        SetTex(body_color);
    }
    string no_name;
    void SetTex(int body_color)
    {
        int no = mBody.m_OrgNo;
        if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() == true)
        {
            // Under IsTrainRect the numbering is reversed: with eight bodies, car 0 shows number 7
            // and car 7 shows number 0.
            no = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
        }
        no_name = "kh8k_no_" + no.ToString();
        if (BodyNo != null)
        {
            BodyNoMat = BodyNo.material;
            SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(no_name, BodyNoMat, FilterMode.Point, TextureWrapMode.Clamp);
            BodyNo.material = BodyNoMat;
        }
        if (FrontNo != null)
        {
            FrontNoMat = FrontNo.material;
            SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(no_name, FrontNoMat, FilterMode.Point, TextureWrapMode.Clamp);
            FrontNo.material = FrontNoMat;
        }
        if (SideNo != null)
        {
            // The side number gets a variant suffix: colors 2 and 4 use _bk, color 3 uses _con,
            // and any other color keeps the plain name.
            if (body_color == 2 || body_color == 4)
            {
                no_name += "_bk";
            }
            else if (body_color == 3)
            {
                no_name += "_con";
            }
            SideNoMat = SideNo.material;
            SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(no_name, SideNoMat, FilterMode.Point, TextureWrapMode.Clamp);
            SideNo.material = SideNoMat;
        }
        if (Hato != null)
        {
            HatoMat = Hato.material;
            if (body_color == 0)
            {
                SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("duel_taka", HatoMat, FilterMode.Point, TextureWrapMode.Clamp);
            }
            else
            {
                SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("duel_hato", HatoMat, FilterMode.Point, TextureWrapMode.Clamp);
            }
            Hato.material = HatoMat;
        }

        // Colors 0 and 1 show NormBody, and 2 and above show NewBody, so only one is active when
        // both are assigned.
        if (NormBody != null) NormBody.SetActive(body_color < 2);
        if (NewBody != null) NewBody.SetActive(body_color >= 2);
    }

    Vector2 led_uv = Vector2.zero;
    cInter LedUV = new cInter();
    cInter HatoUV = new cInter();

    public override void UpdateProc(float t)
    {
        base.UpdateProc(t);
        // Scrolling runs only while LedUV has not stopped; HatoUV is advanced in the same step, so
        // both follow the timing set in KaisoToDuel.
        if (LedUV.IsStop() == false)
        {
            LedUV.UpDate(t);
            HatoUV.UpDate(t);
            UpdateLEDUV();
        }
    }

    public override void ChangeForTex(int no)
    {
        // Texture modes 1 and 2 park the emblem offset at -0.7 and other modes at 0. The offset is
        // applied right away rather than through UpdateProc.
        if (no == 1 || no == 2)
        {
            HatoUV.Set(-0.7f);
        }
        else
        {
            HatoUV.Set(0);
        }
        base.ChangeForTex(no);
        led_uv.y = HatoUV.Get();
        // HatoMat stays null until SetTex has run with Hato assigned, so this step is skipped
        // before the first ChangeColor.
        if (HatoMat != null) HatoMat.SetTextureOffset(Define.Shader_MainTex, led_uv);
    }

    public override void KaisoToDuel()
    {
        // Starts both offsets from their parked values back to 0, with a duration argument of 2;
        // UpdateProc then drives them.
        LedUV.Set(cInter.eInter.eFlat, -0.5f, 0, 2f);
        HatoUV.Set(cInter.eInter.eFlat,  -0.7f, 0, 2f);
    }
    void UpdateLEDUV()
    {
        // led_uv is shared: x stays 0, and y is set first to the LED value for every MeshTexList
        // slot, then overwritten with the emblem value.
        led_uv.y = LedUV.Get();
        for (int n = 0; n < MeshTexList.Length; n++)
        {
            MeshTexList[n].Target.materials[MeshTexList[n].MatIndex].SetTextureOffset(Define.Shader_MainTex, led_uv);
        }

        led_uv.y = HatoUV.Get();
        if (HatoMat != null) HatoMat.SetTextureOffset(Define.Shader_MainTex, led_uv);
    }
}
