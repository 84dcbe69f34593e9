/*
 * Prepares a museum scene around the first train and undoes it. Create, a coroutine, hides the
 * base model and reads StageCnt from a table. It then loads 19 textures in a fixed order and
 * builds one font material per slot. ToMuseum acts on cGameMgr.MuseumStage. Stages 0 and 1 only
 * stop or start rain. Stages 2 to 4 save the dust gain, bloom threshold, skybox, reflection and
 * ambient intensity, add layer 17 to the main camera, and apply that stage's sky and fog.
 * MusiumCreateComp then shows the models, particles, lights and train for the stage. RetMenu
 * restores the saved values, so it relies on ToMuseum having run for a stage of 2 or more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class MuseamBase : MonoBehaviour
{
    public GameObject MdlBase;
    public Light DirLight;
    public GameObject ShojakuTree;
    public Light Shojaku_DirLight;
    public Material SkyMat;
    public Material RainMat;
    public Material BkMat;

    public Cubemap SkyCube;
    public Cubemap RainSky;
    public Color FogColor;
    public Color RainFogColor;
    public Color ShojakuFogColor;
    public Sprite ShintetsuSP;
    public Sprite HanshinSP;
    public SpriteRenderer ShintetsuLogo;                //しんてつ・阪神表示
    public GameObject ShintetsuObj;                     //しんてつ・阪神表示
    public MeshRenderer Shojaku_Font;                           // 疎遠駅"商号テクスチャ"
    public Material FontMat;
    public Material[] FontMatList;
    public List<Texture2D> ShojakuTex = new List<Texture2D>();
    public GameObject RainTree;
    public ParticleSystem LeafParticle;
    public ParticleSystem SakuraParticle;

    /// <summary>
    /// Backups written by ToMuseum for stages 2 and above and restored by RetMenu; until ToMuseum
    /// runs they hold zero.
    /// </summary>
    private float bk_dust_gain;
    private float bk_bloom_threshold;
    private float bk_ambientIntensity;
    private float bk_ambrefIntensity;
    /// <summary>
    /// Filled by LoadMuseumTbl from the museum table.
    /// </summary>
    public int StageCnt;

    /// <summary>
    /// 阪神
    /// </summary>
    public void SetHanshin() {
        ShintetsuLogo.sprite = HanshinSP;
    }

    /// <summary>
    /// しんてつ
    /// </summary>
    public void SetShintetsu() {
        ShintetsuLogo.sprite = ShintetsuSP;
    }

    public void SetShojaku_Font()
    {
        // Materials are built once; a non-empty FontMatList ends the call, so later calls keep the
        // first set.
        if (FontMatList != null && FontMatList.Length > 0) {
            return;
        }
        // The renderer's current array decides the slot count; slot i gets a new copy of FontMat
        // textured with ShojakuTex[i], so ShojakuTex needs at least that many entries.
        FontMatList = Shojaku_Font.materials;
        for (int i = 0; i < FontMatList.Length; i++) {
            cGameMgr.Instance.RemoveMat(FontMatList[i]);
            FontMatList[i] = cGameMgr.Instance.MgrInstantiate<Material>(FontMat);
            FontMatList[i].SetTexture(Define.Shader_MainTex, ShojakuTex[i]);
        }
        // Assigning the array back makes the renderer use the new materials; changing the elements
        // of the returned array alone does not.
        Shojaku_Font.materials = FontMatList;
    }

    /// <summary>
    /// 駅舎素材の読み込み
    /// </summary>
    public IEnumerator Create()
    {
        MdlBase.SetActive(false);
        LoadMuseumTbl();
        float time = Time.realtimeSinceStartup;
        if (Time.realtimeSinceStartup - time > 0.016f) {
            yield return null;
            time = Time.realtimeSinceStartup;
        }

        // Load order fixes the texture on each font slot: entry i goes to slot i in
        // SetShojaku_Font, so this first load lands on slot 0.
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_13", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_15", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_14", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_16", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_12", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_11", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_10", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_9", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_0", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_1", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_3", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_2", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_4", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_5", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_6", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_7", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_8", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("sho_font_17", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        ShojakuTex.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("maru_logo", FilterMode.Bilinear, TextureWrapMode.Clamp, true));
        // Runs after all loads so that ShojakuTex is filled before slots are indexed into it.
        SetShojaku_Font();
    }

    public void Remove() {


    }

    private void LoadMuseumTbl() {
        string tblname = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadString("tbl", "museum_tbl");
        List<string> tbl = SingletonMonoBehaviour<cGameMgr>.Instance.GetTbl(tblname);
        for (int i = 0; i < tbl.Count; i++) {
            string[] p = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(tbl[i]);
            // The first null or single-column row ends the loop, and any rows after it are
            // ignored.
            if (p == null) {
                break;
            }
            if(p.Length <= 1) {
                break;
            }
            // StageCnt ends as the second column of the last row read; int.Parse throws on a
            // non-numeric value. When IsShojaku is false it is overwritten with 4 on every row, so
            // it is 4 whenever any row has two columns.
            StageCnt = int.Parse( p[1]);
            if(SingletonMonoBehaviour<cGameMgr>.Instance.IsShojaku ==false) {
                StageCnt = 4;
            }
        }

    }


    public void ToMuseum() {
        // Stages 0 and 1 return before any backup is taken, which matches RetMenu returning early
        // for stages below 2.
        if(SingletonMonoBehaviour<cGameMgr>.Instance.MuseumStage == 0) {
            SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StopRain();
            return;
        }
        if (SingletonMonoBehaviour<cGameMgr>.Instance.MuseumStage == 1) {
            SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StartRain();
            return;
        }

        int cull_mask = SingletonMonoBehaviour<cGameMgr>.Instance.mMainCamera.ThisCam.cullingMask;
        bk_dust_gain = SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mDustCamera.gain;
        SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mDustCamera.gain = 0.63f;
        bk_bloom_threshold = SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mLightCamera.bloom.threshold;
        SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mLightCamera.bloom.threshold = 1.5f;
        // Adds bit 17 to the culling mask so layer 17 is drawn; for example, 0xFFFF becomes
        // 0x2FFFF. RetMenu clears the same bit.
        cull_mask |= (1 << 17);
        SingletonMonoBehaviour<cGameMgr>.Instance.mMainCamera.ThisCam.cullingMask = cull_mask;
        // Overwrites any inspector value in BkMat with the active skybox.
        BkMat = RenderSettings.skybox;  //避難
        // Custom mode lets the cube map set by the stage's Set*Mat method act as reflection;
        // RetMenu switches back to Skybox.
        RenderSettings.defaultReflectionMode = DefaultReflectionMode.Custom;
        bk_ambrefIntensity = RenderSettings.reflectionIntensity;
        bk_ambientIntensity = RenderSettings.ambientIntensity;
        // Stages 2 and 4 stop rain and stage 3 starts it; any other value reaching this point gets
        // only the shared settings below.
        if (SingletonMonoBehaviour<cGameMgr>.Instance.MuseumStage == 2) {
            SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StopRain();
            SetShintetsuMat();
        }
        else if(SingletonMonoBehaviour<cGameMgr>.Instance.MuseumStage == 3) {
            SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StartRain();
            SetRainMat();
        }
        else if (SingletonMonoBehaviour<cGameMgr>.Instance.MuseumStage == 4) {
            SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StopRain();
            SetShojakuMat();
        }

        // Both branches apply the same reflection and ambient values; the only difference is that
        // stage 4 and above lower the dust gain from 0.63 to 0.59.
        if (SingletonMonoBehaviour<cGameMgr>.Instance.MuseumStage < 4) {
            RenderSettings.reflectionIntensity = 0.6f;
            DynamicGI.UpdateEnvironment();
            RenderSettings.ambientIntensity = 1.5f;
        } else {
            SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mDustCamera.gain = 0.59f;
            RenderSettings.reflectionIntensity = 0.6f;
            DynamicGI.UpdateEnvironment();
            RenderSettings.ambientIntensity = 1.5f;
        }
        RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity;
        RenderSettings.fog = true;

    }

    void SetShintetsuMat() {
        RenderSettings.skybox = SkyMat;                 //スカイボックス
        RenderSettings.customReflection = SkyCube;      //反射キューブマップ
        SingletonMonoBehaviour<cGameMgr>.Instance.InitFog(FogColor);
        SingletonMonoBehaviour<cGameMgr>.Instance.ChangeFog(0.0110f, 0.001f, 0.0f);
    }

    /// <summary>
    /// Rain stage: rain skybox, rain cube map and rain fog colour, with larger values passed to
    /// ChangeFog than the other stages.
    /// </summary>
    void SetRainMat() {
        RenderSettings.skybox = RainMat;                 //スカイボックス
        RenderSettings.customReflection = RainSky;      //反射キューブマップ
        SingletonMonoBehaviour<cGameMgr>.Instance.InitFog(RainFogColor);
        SingletonMonoBehaviour<cGameMgr>.Instance.ChangeFog(0.015f, 0.008f, 0.0f);
    }
    /// <summary>
    /// Uses the same sky and cube map as stage 2, with its own fog colour and a smaller first
    /// ChangeFog argument.
    /// </summary>
    void SetShojakuMat() {    
        RenderSettings.skybox = SkyMat;                 //スカイボックス
        RenderSettings.customReflection = SkyCube;      //反射キューブマップ
        SingletonMonoBehaviour<cGameMgr>.Instance.InitFog(ShojakuFogColor);
        SingletonMonoBehaviour<cGameMgr>.Instance.ChangeFog(0.005f, 0.001f, 0.0f);      
    }

    /// <summary>
    /// Stages below 2 hide both particle systems and show mYakei if it exists. Stages 2 and 3 show
    /// MdlBase with leaf particles. Stage 4 and above show ShojakuTree with sakura particles.
    /// </summary>
    public void MusiumCreateComp() {
        MdlBase.SetActive(false);
        ShojakuTree.SetActive(false);
        if(SingletonMonoBehaviour<cGameMgr>.Instance.MuseumStage < 2) {
            LeafParticle.Stop();
            SakuraParticle.Stop();
            LeafParticle.gameObject.SetActive(false);
            SakuraParticle.gameObject.SetActive(false);
            if (SingletonMonoBehaviour<cGameMgr>.Instance.mYakei != null) {
                SingletonMonoBehaviour<cGameMgr>.Instance.mYakei.gameObject.SetActive(true);
            }
        }
        else {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.MuseumStage < 4) {
                LeafParticle.gameObject.SetActive(true);
                SakuraParticle.gameObject.SetActive(false);
                LeafParticle.Play();
                SakuraParticle.Stop();
                MdlBase.SetActive(true);
                // Rain dims the directional light to 0.4 and shows RainTree; otherwise the light
                // is 1.2 and RainTree is hidden.
                if(SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.IsRain() == true) {
                    DirLight.intensity = 0.4f;
                    RainTree.SetActive(true);
                }
                else {
                    DirLight.intensity = 1.2f;
                    RainTree.SetActive(false);
                }

                // Only the first train is set up; an H9000 organization gets the Hanshin sprite
                // and any other gets the Shintetsu sprite.
                TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(0);
                if (org != null) {
                    SetOrg(org);
                    if (org.mBtlTrain.OrgInfo.Org == Define.eOrg.H9000) {
                        SetHanshin();
                    } else {
                        SetShintetsu();
                    }
                }
                SetMuseumCam();
                // Returning here keeps stages 2 and 3 out of the stage-4 setup below.
                return;
            }
            // Reached only for stage 4 and above.
            LeafParticle.gameObject.SetActive(false);
            SakuraParticle.gameObject.SetActive(true);
            LeafParticle.Stop();
            SakuraParticle.Play();
            ShojakuTree.SetActive(true);
            Shojaku_DirLight.intensity = 1.0f;

            TrainOrg org2 = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(0);
            if (org2 != null) {
                SetOrg(org2);
            }
            SetMuseumCam();
        }
    }

    void SetOrg(TrainOrg org) {
        // NameToLayer returns -1 when no such layer exists, and then no renderer matches below.
        int trainmdl_layer = LayerMask.NameToLayer("TrainMdl");
        org._SetDayLight();
        MeshRenderer[] mrs = org.GetComponentsInChildren<MeshRenderer>(true);
        for (int i = 0; i < mrs.Length; i++) {
            if(mrs[i].gameObject.layer==trainmdl_layer) {
                // The true argument includes inactive children, so hidden parts of the train also
                // cast shadows once shown.
                mrs[i].shadowCastingMode = ShadowCastingMode.On;
            }
        }
    }

    /// <summary>
    /// Used by every stage of 2 and above; hides mYakei and switches the menu scene's museum camera
    /// when a menu manager is present.
    /// </summary>
    void SetMuseumCam() {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.mYakei != null) {
            SingletonMonoBehaviour<cGameMgr>.Instance.mYakei.gameObject.SetActive(false);
        }
        if (SingletonMonoBehaviour<cGameMgr>.Instance.mMenuSceneMgr != null) {
            SingletonMonoBehaviour<cGameMgr>.Instance.mMenuSceneMgr.mMusiumCamera.mMusiumCamera.SetShintetsuCam();
        }
    }
    public void RetMenu() {
        // Nothing was saved for stages below 2, so there is nothing to restore.
        if (SingletonMonoBehaviour<cGameMgr>.Instance.MuseumStage < 2) {
            return;
        }
        SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mDustCamera.gain = bk_dust_gain;
        SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mLightCamera.bloom.threshold = bk_bloom_threshold;
        int cull_mask = SingletonMonoBehaviour<cGameMgr>.Instance.mMainCamera.ThisCam.cullingMask;
        // Clears bit 17 set by ToMuseum; for example, 0x2FFFF goes back to 0xFFFF.
        cull_mask &= (~(1 << 17));
        SingletonMonoBehaviour<cGameMgr>.Instance.mMainCamera.ThisCam.cullingMask = cull_mask;
        RenderSettings.skybox = BkMat;
        RenderSettings.ambientIntensity = bk_ambientIntensity;
        RenderSettings.customReflection = null;    //反射キューブマップ
        RenderSettings.reflectionIntensity = bk_ambrefIntensity;
        RenderSettings.defaultReflectionMode = DefaultReflectionMode.Skybox;
        SingletonMonoBehaviour<cGameMgr>.Instance.InitFog(Color.black);
        // Runs after the skybox and intensities are restored, so the environment lighting is
        // recomputed from them.
        DynamicGI.UpdateEnvironment();
        MdlBase.SetActive(false);
    }
}
