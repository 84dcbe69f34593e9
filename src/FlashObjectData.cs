/*
 * Feeds a flash billboard from a LightCamera: SetUp binds the camera's colour render texture to
 * the renderer and particle materials. Each UpdateFlash turns the object toward the camera and
 * pushes ScreenUV and ShowColor to the shader.
 */
using UnityEngine;

public class FlashObjectData : MonoBehaviour
{
    public SpriteRenderer Image = null;
    public bool IsLengthRot = false;
    private LightCamera RenderCam = null;
    public Transform Rot = null;
    public Renderer mRenderer = null;
    public Vector4 ScreenUV;
    public Color BaseColor = Color.white;
    public Color ShowColor;
    public ParticleSystemRenderer mParticle = null;

    void Awake()
    {
        // Falls back from the assigned mRenderer to a Renderer on this object, then to one on
        // Image's object.
        if (this.mRenderer == null && this.Image == null)
        { this.Image = this.GetComponent<SpriteRenderer>(); }

        if (this.mRenderer == null)
        { this.mRenderer = this.GetComponent<Renderer>(); }

        if (this.mRenderer == null && this.Image != null)
        { this.mRenderer = this.Image.GetComponent<Renderer>(); }

        this.ShowColor = this.BaseColor;
    }

    public void SetUp(LightCamera p)
    {
        this.RenderCam = p;

        this.ResetTex();
    }

    /// <summary>
    /// Can be called again to rebind the camera texture.
    /// </summary>
    public void ResetTex()
    {
        if (this.mRenderer != null && this.mRenderer.material != null)
        { this.mRenderer.material.SetTexture(Define.Shader_RenderTex, this.RenderCam.m_LightCamColorTex); }

        if (this.mParticle != null)
        { this.mParticle.material.SetTexture(Define.Shader_RenderTex, this.RenderCam.m_LightCamColorTex); }
    }

    public void SetLightPow(float p)
    {
        this.ShowColor = this.BaseColor;
        // Computed from BaseColor each call, so calls do not compound: base alpha 0.8 with p 0.5
        // gives 0.4.
        this.ShowColor.a = this.BaseColor.a * p;
    }

    public void UpdateFlash()
    {
        // Does nothing until SetUp; particles get ScreenUV but not the colour.
        if (this.RenderCam != null)
        {
            this.transform.LookAt(this.RenderCam.transform.position);
            if (mRenderer != null)
            {
                this.mRenderer.material.SetVector(Define.Shader_TexPos, this.ScreenUV);
                this.mRenderer.material.SetColor(Define.Shader_Color, this.ShowColor);
            }
            else
            {
                Debug.LogError(this.name + "mRenderer Err!!");
            }

            if (this.mParticle != null)
            { this.mParticle.material.SetVector(Define.Shader_TexPos, this.ScreenUV); }
        }
    }
}
