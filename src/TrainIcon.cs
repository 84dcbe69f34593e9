/*
 * Draws a train status icon with Graphics.DrawMesh on each UpdateIcon call, using one shared
 * MaterialPropertyBlock for color, fill and texture. UpdateIcon resets fill and offset, then picks
 * a color from the body's speed ratio and battle flags in a fixed priority. DrawIcon then adds an
 * up or bottom mesh when the wheel bank leans and always draws the front mesh. Awake must run
 * before SetIcon or UpdateIcon, since it creates the block when none is assigned.
 */
using UnityEngine;

public class TrainIcon : MonoBehaviour
{
    public TrainBody Body;

    public Transform LTrans;
    public Transform RTrans;
    public Transform trans;

    public Mesh FrontMesh;
    public Mesh UpMesh;
    public Mesh BtmMesh;

    public Material mMat;
    public MaterialPropertyBlock mMatBlock;


    Color OutRunColor = new Color(1, 0.25f, 0, 1);

    Color SkyColor = new Color(0.25f, 0.75f, 1, 1);

    Color OneWheelDosan = new Color(1.0f, 1.0f, 0.0f, 1f);
    Color OneWheel = new Color(1, 0.75f, 0, 1);
    Color OneWheelRet = new Color(1.0f, 1.0f, 0.0f, 1f);

    Color DriftDosan = new Color(0, 0.5f, 1, 1);
    Color Drift = new Color(0, 1, 1, 1);

    Color OneDriftDosan = new Color(0.125f, 0.5f, 1, 1);
    Color OneDrift = new Color(0.25f, 1, 1, 1);

    Color Dosan = new Color(0, 0.5f, 1, 1);
    Color Norm = new Color(0, 1, 0, 1);

    /// <summary>
    /// Scratch color for the slow state. Awake sets it to black, so green and blue stay 0 and only
    /// red and alpha change.
    /// </summary>
    Color buff_col;

    public void Awake()
    {
        if (mMatBlock == null)
        {
            mMatBlock = new MaterialPropertyBlock();
        }
        SetColor(Norm);
        SetPos(0.0f, 0.0f);
        SetFill(0.0f);

        buff_col = Color.black;
    }

    public void UpdateIcon()
    {
        SetFill(0.0f);
        SetPos(0.0f, 0.0f);

        // Speed below full outranks every flag. At ratio 0.5, red is 0.625 and alpha is 0.75; at 0
        // the icon is red 0.25 at half alpha.
        if (Body.GetPrivateSpeedPer() < 1.0f)
        {
            buff_col.r = 0.25f + 0.75f * Body.GetPrivateSpeedPer();
            buff_col.a = 0.5f + 0.5f * Body.GetPrivateSpeedPer();
            SetColor(buff_col);
        }
        else if (Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_R_OUT, TrainBody.eTrailBtlFlg.eTBF_L_OUT, TrainBody.eTrailBtlFlg.eTBF_CLASH) || Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY))
        {
            SetColor(OutRunColor);
            // Out-run and crash states shake the icon by up to 0.01 units on x and y on each call.
            SetPos(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f, 0.01f));
        }
        else if (Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT))
        {
            if (Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_AREA))
            {
                SetColor(DriftDosan);
            }
            else
            {
                SetColor(Drift);
            }
        }
        else if (Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R, TrainBody.eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L))
        {
            if (Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_AREA))
            {
                SetColor(OneDriftDosan);
            }
            else
            {
                SetColor(OneDrift);
            }
        }
        else if (Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_SKY))
        {
            SetColor(SkyColor);
        }
        else if (Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_R_WHEEL, TrainBody.eTrailBtlFlg.eTBF_L_WHEEL))
        {
            if (Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_AREA))
            {
                SetColor(OneWheelDosan);
            }
            else if (Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_FIRE_BREAKE))
            {
                SetColor(OneWheelRet);
            }
            else
            {
                SetColor(OneWheel);
            }
            // Only the wheel states show fill, using the magnitude of m_OutPer; every other branch
            // keeps the 0 set at the top.
            SetFill(Mathf.Abs(Body.m_OutPer));
        }
        else if (Body.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_AREA))
        {
            SetColor(Dosan);
        }
        else
        {
            SetColor(Norm);
        }
        DrawIcon();
    }

    void SetPos(Vector3 _pos) { pos = trans.position + _pos; }
    Vector3 __pos;
    Vector3 pos;
    /// <summary>
    /// Stores DrawIcon's position as trans.position plus an x/y offset; the offset's z stays 0.
    /// </summary>
    void SetPos(float x = 0.0f, float y = 0.0f)
    {
        __pos.x = x;
        __pos.y = y;
        pos = trans.position + __pos;
    }

    void SetFill(float per)
    {
        // The fill ratio goes into the shader property named by Define.Shader_Cull.
        mMatBlock.SetFloat(Define.Shader_Cull, per);
    }
    void SetColor(Color col)
    {
        mMatBlock.SetColor(Define.Shader_Color, col);
    }
    public void SetIcon(Texture tex)
    {
        mMatBlock.SetTexture(Define.Shader_MainTex, tex);
    }

    Matrix4x4 mat44;
    float bank;
    void DrawIcon()
    {
        // Both side transforms are reset on each call, so only the side matching the current bank
        // sign ends up rotated.
        LTrans.localRotation = Quaternion.identity;
        RTrans.localRotation = Quaternion.identity;
        // The bank is doubled. A positive bank rotates RTrans and adds UpMesh, and a negative one
        // rotates LTrans by a positive angle and adds BtmMesh. At zero, only the front mesh is
        // drawn.
        bank = Body.m_WheelBank.Get() * 2.0f;
        if (bank > 0)
        {
            RTrans.localRotation = Quaternion.Euler(-bank, 0, 0);
            // Side meshes are drawn at tint 0.5.
            mMatBlock.SetFloat(Define.Shader_TintColor, 0.5f);
            mat44.SetTRS(this.pos, trans.rotation, trans.lossyScale);
            Graphics.DrawMesh(UpMesh, mat44, mMat, this.gameObject.layer, null, 0, mMatBlock, false);
        }
        else if (bank < 0)
        {
            LTrans.localRotation = Quaternion.Euler(-bank, 0, 0);
            mMatBlock.SetFloat(Define.Shader_TintColor, 0.5f);
            mat44.SetTRS(this.pos, trans.rotation, trans.lossyScale);
            Graphics.DrawMesh(BtmMesh, mat44, mMat, this.gameObject.layer, null, 0, mMatBlock, false);
        }
        
        // The block is shared, so the tint is set back to 1 before the front mesh, which is drawn
        // on every call.
        mMatBlock.SetFloat(Define.Shader_TintColor, 1f);
        mat44.SetTRS(this.pos, trans.rotation, trans.lossyScale);
        Graphics.DrawMesh(FrontMesh, mat44, mMat, this.gameObject.layer, null, 0, mMatBlock, false);
    }
}
