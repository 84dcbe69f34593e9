/*
 * Sets up one car of a train model: placement offsets, coupling links to the previous car, light
 * colors, number textures chosen by body color, and a horn sound. InitTrainBodyData runs Init for
 * placement and links. TrainOrgCreateComp sets lights for cars 0 and 3 and caches their emission.
 * ChangeColor swaps the number textures and toggles between two body meshes.
 */
using UnityEngine;

public class K800Body : TrainBodyData 
{
    [Header("K800Body")]
    public MeshRenderer BodyNo;
	Material BodyNoMat;
	public MeshRenderer FrontNo;
	Material FrontNoMat;
    public MeshRenderer SideNo;
    Material SideNoMat;

    public GameObject NormBody;
    public GameObject NewBody;

	public AudioSource HoneSource;

	/// <summary>
	/// While a horn is still playing, the new clip is dropped, not queued.
	/// </summary>
	public override void PlayHone(AudioClip sound)
	{
		if(HoneSource.isPlaying == true) return;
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
            // Cars 2 and 3 are both mounted turned 180 degrees. For car 2, the previous car's rear
            // parts target this car's rear parts, with left and right hoses crossed.
            case 2:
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
            // For car 3 it is the previous car's front-side parts that are retargeted to this
            // car's rear parts, and each hose keeps its own side.
            case 3:
                transform.localRotation = Quaternion.Euler(0, 180, 0);
                mBody.PantaTree.transform.localRotation = Quaternion.Euler(0, 180, 0);
                if (mBody.PrevTrainBody != null)
                {
	                mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo  = BackHolo;
	                mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo   = BackRen;
	                mBody.PrevTrainBody.mTrainBodyData.FrontL_Hose.TargetHolo= BackL_Hose;
	                mBody.PrevTrainBody.mTrainBodyData.FrontR_Hose.TargetHolo= BackR_Hose;
                }
                break;
            case 0:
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

		switch(mBody.m_OrgNo)
		{
			case 0:
                SetShowTailLight(false);
				OutLightMat[1].SetColor(Define.Shader_EmissionColor,new Color(1f,1f,1f));
				OutLightMat[2].SetColor(Define.Shader_EmissionColor,Color.white*1.2f);
				break;
			// Car 3 takes the tail role: material 1 glows red, material 2 dims to 0.2 grey, the
			// main lights go off and the tail light is shown.
			case 3:
				OutLightMat[1].SetColor(Define.Shader_EmissionColor,Color.red);
				OutLightMat[2].SetColor(Define.Shader_EmissionColor,new Color(0.2f,0.2f,0.2f));
                SetActiveLight(false);
                SetShowTailLight(true);
				break;
			default:
                SetShowTailLight(false);
                break;
		}
		// Caching after the switch makes LightEmission hold the overridden colors.
		for(int i=0;i<OutLightMat.Length;i++) LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
	}

    public override void BlindAtk(bool flg)
    {
        base.BlindAtk(flg);
        switch (mBody.m_OrgNo)
        {
            case 3:
                // Only car 3 reacts: its tail light is hidden while flg is true.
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
            // Reversed numbering under IsTrainRect: with four bodies, car 0 uses number 3.
            no = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
        }
        // Produces names such as kh800_no2, with no separator before the number.
        no_name = "kh800_no" + no.ToString();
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
            // Colors 1 and 3 use the _bk side variant, color 4 uses _con, and any other color
            // keeps the plain name.
            if (body_color == 1 || body_color == 3)
            {
                no_name += "_bk";
            }
            else if (body_color == 4)
            {
                no_name += "_con";
            }
            SideNoMat = SideNo.material;
            SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(no_name, SideNoMat, FilterMode.Point, TextureWrapMode.Clamp);
            SideNo.material = SideNoMat;
        }
        // Only color 0 keeps NormBody; every other color shows NewBody.
        if (NormBody != null) NormBody.SetActive(body_color < 1);
        if (NewBody != null) NewBody.SetActive(body_color >= 1);
    }
}
