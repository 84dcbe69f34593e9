/*
 * Drives a shield mesh in front of the camera: its material alpha fades and its local position
 * moves through interpolators, both advanced by TakUpdate. The object's active state and the
 * particle emission follow the alpha. Awake must run before the setters, because it creates the
 * material and stops the particles.
 */
using UnityEngine;

public class CamFrontTakmis : MonoBehaviour
{
	public MeshRenderer	Tak=null;				//タクミスシールドのレンダー
	public Material		ColorMat=null;		//Color状態

	private cInter		Alpha=new cInter();	//透明度
	private Color		col=Color.white;	//透明度生成時の一時記憶
	private cInter3D	Pos=new cInter3D();	//位置

	private Vector3	pos;

    public ParticleSystem mParticle = null;
    public ParticleSystem.EmissionModule Em;

    //emitのOffを最初に行なっておく
    private void ParticleInit()
	{
		mParticle.Stop();

        Em = mParticle.emission;
        Em.enabled = false;
	}

	void Awake ()
	{
		// From here on, only the material returned by MgrInstantiate is recoloured.
		ColorMat=cGameMgr.Instance.MgrInstantiate<Material>(Tak.material);

		col=Color.white;
		Alpha.Set();
		UpdateAlpha();
		Tak.material =ColorMat;
		Pos.Set(Vector3.zero);
		UpdatePos();

		//初期設定
		ParticleInit();
	}

	//透明度...
	public void SetAlpha(cInter.eInter inter,float a, float t)
	{
		//ここで表示・非表示を切り替え
		if(a>0)
		{
			// A positive target shows the object and starts particles at once. A target of 0
			// leaves the object visible until UpdateAlpha sees the alpha reach 0.
			gameObject.SetActive(true);

            Em = mParticle.emission;
            Em.enabled = true;

            mParticle.Play();
		}

		Alpha.Set(inter,a,t);
		UpdateAlpha();
	}

	private void UpdateAlpha()
	{
		col.a=Alpha.Get();
		if(null!=ColorMat)
		{
			ColorMat.SetColor(Define.Shader_Color,col);
		}

		//透明になったら表示OFF
		if(col.a<=0)
		{
			gameObject.SetActive(false);

            Em = mParticle.emission;
            Em.enabled = false;
		}
        //不透明になったら表示ON
        else if(col.a >= 1)
        {
            gameObject.SetActive(true);

			//shurikenParticleエミッターをOnにする
            Em.enabled = true;
            if(!mParticle.isPlaying)
            {
				mParticle.Play();
            }
        }
		else
		{
			gameObject.SetActive(true);
		}
	}
	
	public void SetPos(cInter.eInter inter,float x,float y,float z,float t)
	{
		pos.x=x;pos.y=y;pos.z=z;
		Pos.Set(inter,pos,t);
		UpdatePos();
	}
	
	private void UpdatePos()
	{
		Tak.transform.localPosition=Pos.Get();
	}

	public void TakUpdate(float t)
	{
		// Each interpolator is applied only while it is still moving.
		if(Alpha.IsStop()==false)
		{
			Alpha.UpDate(t);
			UpdateAlpha();
		}

		if(Pos.IsStop()==false)
		{
			Pos.UpDate(t);
			UpdatePos();
		}
	}
}
