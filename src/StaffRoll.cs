/*
 * Runs the ending credits. Create swaps in a red skybox, deactivates mYakei if present, calls
 * InitTransform on the comic and credits trees, sets up the credits camera and starts a slow
 * camera spin. Show starts the credits rising, and Update scrolls and spins every frame, faster
 * while the speed-up key is held. Prog holds the stage, 1 after Create or ShowLogo and 2 after
 * Show, and keeps steps from running again.
 */
using UnityEngine;

public class StaffRoll : MonoBehaviour
{
    public StaffrollCam mStaffrollCam;
    public GameObject StaffTree;
    public float AddRotY;
    Vector3 rot;
    public OpLogo mLogo;
    public Material RedSkyBoxMat;
    public int Prog;

    public void Create()
    {
        if( Prog > 0 )
        {
            return;
        }
        // Create runs only once; any later call sees Prog above zero and returns.
        Prog = 1;
        if (RedSkyBoxMat == null)
        {
            RedSkyBoxMat = Resources.Load<Material>("Sky/Space_Nebula_Red");
        }
        cGameMgr.Instance.StopTrainSound = true;
        RenderSettings.skybox = RedSkyBoxMat;
        if (cGameMgr.Instance.mYakei != null)
        {
            cGameMgr.Instance.mYakei.gameObject.SetActive(false);
        }
        cGameMgr.Instance.InitTransform(cGameMgr.Instance.mComicMgr.ComicKomaTree.transform, StaffTree.transform);
        cGameMgr.Instance.mMainCamera.transform.localRotation = Quaternion.identity;
        mStaffrollCam.Create(cGameMgr.Instance.mMainCamera.m_LastTex, cGameMgr.Instance.mMainCamera.m_depthTex );
        // Any nonzero value only switches the spin on; Update replaces it with 0.5 or 2.5 every
        // frame.
        AddRotY = 1.0f; 
        rot.y = 150;
        cGameMgr.Instance.mMainCamera.transform.localRotation = Quaternion.Euler(rot);
        InitObject();
    }
    public void Remove()
    {
        cGameMgr.Instance.InitTransform(transform, StaffTree.transform);
        StaffTree.SetActive(false);
        mStaffrollCam.Remove();
    }

    Vector3 staff_tree_pos;

    void InitObject()
    {
        // The credits start 1200 below the origin, and Update raises them until they reach 12300.
        staff_tree_pos.y = -1200.0f;
        UpdateStaffTreePos();
    }

    void UpdateStaffTreePos()
    {
        StaffTree.transform.localPosition = staff_tree_pos;
    }

    public float AddPosY;
    public void Show()
    {
        if (Prog > 2)
        {
            return;
        }
        Prog = 2;
        // A nonzero value starts the scroll; Update then sets the real rate, 108, or 540 with
        // speed-up.
        AddPosY = 108.0f;
        cGameMgr.Instance.mMainCamera.transform.localPosition = Vector3.zero;
    }

    public void ShowLogo()
    {
        // Skipped once Show has set Prog to 2.
        if (Prog > 1)
        {
            return;
        }
        Prog = 1;
        StartCoroutine(mLogo.Show());
    }

    public bool IsEnd()
    {
        // Also true before Show is called, because AddPosY starts at zero.
        return (AddPosY <= 0.0f );
    }

    void Update()
    {
        if (mLogo != null)
        {
            mLogo.LogoUpdate();
        }
        if (AddPosY != 0.0f)
        {
            if (Input.GetKey(cGameMgr.Instance.mKeyData[0].SpeedUp))
            {
                AddPosY = 108.0f * 5.0f;
            }
            else
            {
                AddPosY = 108.0f;
            }

            // The distance from -1200 to 12300 is 13500 units: that takes 125 DeltaTime units at
            // 108, or 25 at 540.
            staff_tree_pos.y += AddPosY * cGameMgr.Instance.DeltaTime;
            UpdateStaffTreePos();
            if (StaffTree.transform.localPosition.y >= 12300.0f)
            {
                // Zero stops the scroll for good and makes IsEnd return true.
                AddPosY = 0.0f;
            }
        }

        if (AddRotY != 0.0f)
        {
            if (Input.GetKey(cGameMgr.Instance.mKeyData[0].SpeedUp))
            {
                AddRotY = 2.5f;
            }
            else
            {
                AddRotY = 0.5f;
            }
            rot.y += AddRotY * cGameMgr.Instance.DeltaTime;
            cGameMgr.Instance.mMainCamera.transform.localRotation = Quaternion.Euler(rot);
        }
    }
}
