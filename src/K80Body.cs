/*
 * Sets up one car of a train model: placement and coupling, per-car light colors, an antenna, a
 * number texture, a horn, and the KanBan0 and KanBan1 objects switched by texture mode.
 * TrainOrgCreateComp caches BodyNoMat, so it must run before ChangeColor can change the number
 * texture. ChangeForTex and KaisoToDuel choose which KanBan object is active.
 */
using UnityEngine;

public class K80Body : TrainBodyData 
{
    [Header("K80Body")]	
    public MeshRenderer BodyNo;
	Material BodyNoMat;	
    public GameObject KanBan0;
    public GameObject KanBan1;
    public GameObject Antena;
    public AudioSource HoneSource;

    public override void PlayHone(AudioClip sound)
    {
        // A horn already playing is left to finish, and the new clip is dropped.
        if (HoneSource.isPlaying == true) return;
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
        if (BodyOffset != null)
        {
            BodyOffset.localPosition += new Vector3(0, 0, fBodyOffset);
            mBody.FJ.transform.localPosition += new Vector3(0, 0, FJOffset);
            mBody.BJ.transform.localPosition += new Vector3(0, 0, BJOffset);
            mBody.PantaTree.transform.localPosition += new Vector3(0, 0, PantaOffset);
        }
        switch (mBody.m_OrgNo)
        {
            case 0:
                break;
            // Car 1 is turned 180 degrees. The previous car's rear parts target this car's rear
            // parts, with left and right hoses crossed.
            case 1:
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
        // Caches the renderer's material here; SetTex depends on it and changes nothing before
        // this has run.
        if (BodyNo != null) BodyNoMat = BodyNo.material;

		switch(mBody.m_OrgNo)
		{
			// Car 0: materials 0 and 1 dim to 0.2 grey, material 2 is white with doubled emission,
			// material 3 is orange, and the tail light is hidden.
			case 0:
				OutLightMat[0].SetColor(Define.Shader_Color,new Color(0.2f,0.2f,0.2f));
				OutLightMat[0].SetColor(Define.Shader_EmissionColor,new Color(0.2f,0.2f,0.2f));
				OutLightMat[1].SetColor(Define.Shader_Color,new Color(0.2f,0.2f,0.2f));
				OutLightMat[1].SetColor(Define.Shader_EmissionColor,new Color(0.2f,0.2f,0.2f));
				OutLightMat[2].SetColor(Define.Shader_Color,Color.white);
				OutLightMat[2].SetColor(Define.Shader_EmissionColor,Color.white*2f);
				OutLightMat[3].SetColor(Define.Shader_Color,new Color(1f,0.5f,0f));
				OutLightMat[3].SetColor(Define.Shader_EmissionColor,new Color(1f,0.5f,0f));
                SetShowTailLight(false);
				break;
			// Car 1 inverts that: materials 0 and 1 go red, material 2 dims, the main lights go
			// off and the tail light is shown; material 3 stays orange in both cases.
			case 1:
				OutLightMat[0].SetColor(Define.Shader_Color,new Color(1f,0f,0f));
				OutLightMat[0].SetColor(Define.Shader_EmissionColor,new Color(1f,0f,0f));
				OutLightMat[1].SetColor(Define.Shader_Color,new Color(1f,0f,0f));
				OutLightMat[1].SetColor(Define.Shader_EmissionColor,new Color(1f,0f,0f));
				OutLightMat[2].SetColor(Define.Shader_Color,new Color(0.2f,0.2f,0.2f));
				OutLightMat[2].SetColor(Define.Shader_EmissionColor,new Color(0.2f,0.2f,0.2f));
				OutLightMat[3].SetColor(Define.Shader_Color,new Color(1f,0.5f,0f));
				OutLightMat[3].SetColor(Define.Shader_EmissionColor,new Color(1f,0.5f,0f));
				SetActiveLight(false);
				SetShowTailLight(true);
				break;
			default:
                SetShowTailLight(false);
                break;
		}
		// Runs after the switch so the cached emissions include the colors set above.
		for(int i=0;i<OutLightMat.Length;i++) LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
	}

    public override void BlindAtk(bool flg)
    {
        base.BlindAtk(flg);
        switch (mBody.m_OrgNo)
        {
            case 1:
                SetShowTailLight(!flg);
                break;
        }
    }
    public override void ChangeColor(int body_color)
    {
        // The texture is applied before the base ChangeColor runs.
        SetTex(body_color);
        base.ChangeColor(body_color);
    }
    void SetTex(int body_color)
    {
        int no = mBody.m_OrgNo;
        if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() == true)
        {
            no = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
        }
        // The antenna follows the displayed number, so under IsTrainRect it appears on the car
        // that shows number 0.
        if (Antena != null) Antena.SetActive(no == 0);

        if ((BodyNoMat != null) && (BodyNo != null))
        {
            // Only body color 0 loads a k80_no texture; other colors reassign the cached material
            // unchanged.
            if (body_color == 0)
            {
                SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("k80_no" + no.ToString(), BodyNoMat, FilterMode.Point, TextureWrapMode.Clamp);
            }
            BodyNo.material = BodyNoMat;
        }
    }
    public override void ChangeForTex(int no)
    {
        base.ChangeForTex(no);
        // Modes 1 and 2 show KanBan1; any other mode shows KanBan0.
        switch (no)
        {
            case 1:
            case 2:
                SetKaiso();
                break;
            default:
                SetDuel();
                break;
        }
    }

    void SetKaiso()
    {
        if (KanBan0 != null) KanBan0.SetActive(false);
        if (KanBan1 != null) KanBan1.SetActive(true);
    }
    void SetDuel()
    {
        if (KanBan0 != null) KanBan0.SetActive(true);
        if (KanBan1 != null) KanBan1.SetActive(false);
    }
    /// <summary>
    /// Switches the boards at once, with no transition.
    /// </summary>
    public override void KaisoToDuel()
    {
        SetDuel();
    }
}
