/*
 * Moves a camera offset around a train in the museum. Three cInter values hold the X, Y and Z of
 * MovePos's local position. Mouse drags change the targets toCamX/Y/Z, which are clamped and
 * passed to the cInter values. SetCamParam copies the cInter values into MovePos on every update.
 * The Z target is bounded by top_pos and btm_pos, which come from the train's first and last track
 * positions relative to MovePos. MoveStartCam starts a run that pushes this transform forward
 * until its local Z passes 1600, then invokes the stored callback once.
 */
using UnityEngine;

public class MusiumCamera : MonoBehaviour
{
    cInter CamPosX = new cInter();
    cInter CamPosY = new cInter();
    cInter CamPosZ = new cInter();
    /// <summary>
    /// Created from the TrainCamPos prefab under MusiumCamTree by CreateMusium when not assigned.
    /// </summary>
    public TrainCamPos mMusiumCamera;
    public Transform MusiumCamTarget;
    public Transform MusiumCamTree;
    public Transform MovePos;
    float toCamX;
    float toCamY;
    float toCamZ;
    public float top_pos;
    public float btm_pos;
    public Vector3 Rot;
    /// <summary>
    /// Scratch vector holding all three axes that SetCamParam writes to MovePos.
    /// </summary>
    Vector3 pos_z;
    /// <summary>
    /// Set by MoveStartCam and cleared, together with EndCB, when the forward run ends in
    /// MusiumUpdate.
    /// </summary>
    bool _move_startcam;
    System.Action EndCB;

    /// <summary>
    /// 作成
    /// </summary>
    public void CreateMusium()
    {
        if(mMusiumCamera==null) {
            mMusiumCamera = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/TrainCamPos", MusiumCamTree).GetComponent<TrainCamPos>();
        }
        mMusiumCamera.CamModeChange(4);
        // MovePos and pos_z start at the origin, but the cInter values keep their old values until
        // MusiumCreateComp or InitSet sets them.
        MovePos.transform.localPosition = Vector3.zero;
        pos_z = Vector3.zero;
    }

    public void MusiumCreateComp(int body_color_index)
    {
        cGameMgr inst = SingletonMonoBehaviour<cGameMgr>.Instance;
        // Without a first train nothing runs here, and top_pos and btm_pos keep their previous
        // values.
        if (inst.mTrainOrg != null && inst.mTrainOrg[0] != null) {
            inst.mTrainOrg[0].SetBodyColor(body_color_index);
            TrainBody top_body = inst.mTrainOrg[0].BodyList[0];
            TrainBody btm_body = inst.mTrainOrg[0].BodyList[inst.mTrainOrg[0].BodyList.Length - 1];
            TrainTrack last_track = btm_body.m_Track[btm_body.m_Track.Length - 1];
            // Example: front track at z 50, last track at z -90 and MovePos at z 0 give top_pos 60
            // and btm_pos -100; the camera then starts at top_pos.
            top_pos = (top_body.TopTrack().MdlTree.transform.position.z - this.MovePos.position.z) + 10.0f;
            btm_pos = (last_track.MdlTree.transform.position.z - this.MovePos.position.z) - 10.0f;
            toCamX = 0.0f;
            CamPosX.Set(toCamX);
            toCamY = 0.0f;
            CamPosY.Set(toCamY);
            toCamZ = top_pos;
            CamPosZ.Set(toCamZ);
            SetCamParam();
            // In rain, every body gets its window shown and its rain rate and rain particles set
            // to 1.
            if (cGameMgr.Instance.mSceneMgr.IsRain() == true) {
                inst.mTrainOrg[0].SetWindowRain(1);
                for (int i = 0; i < inst.mTrainOrg[0].BodyList.Length; i++) {
                    inst.mTrainOrg[0].BodyList[i].mTrainBodyData.ShowWnd(true);
                    inst.mTrainOrg[0].BodyList[i].mTrainBodyData.SetRainRate(1.0f);
                    inst.mTrainOrg[0].BodyList[i].mTrainBodyData.RateRainParticle(1.0f, false);
                }
            }
        }
    }

    public void InitSet(TrainBody body)
    {
        // Uses a 20-unit margin instead of 10, and measures the rear bound from the body's own
        // MdlTree rather than its last track.
        top_pos = (body.TopTrack().MdlTree.transform.position.z - this.MovePos.position.z) + 20.0f;
        btm_pos = (body.MdlTree.transform.position.z - this.MovePos.position.z) - 20.0f;
        toCamX = 0.0f;
        CamPosX.Set(toCamX);
        toCamY = 0.0f;
        CamPosY.Set(toCamY);
        toCamZ = top_pos;
        CamPosZ.Set(toCamZ);
        SetCamParam();
    }

    /// <summary>
    /// カメラの横方向の範囲チェック
    /// </summary>
    void LimitPosX()
    {
        // Keeps toCamX in [-5, 5]; for example, 6.2 becomes 5.
        if (toCamX >= 5.0f) {
            toCamX = 5.0f;
        }
        if (toCamX <= -5.0f) {
            toCamX = -5.0f;
        }
    }
    /// <summary>
    /// カメラの縦方向の範囲チェック
    /// </summary>
    void LimitPosY()
    {
        // The Y range is asymmetric, [-5, 3].
        if (toCamY >= 3.0f) {
            toCamY = 3.0f;
        }
        if (toCamY <= -5.0f) {
            toCamY = -5.0f;
        }
    }
    /// <summary>
    /// カメラの前後方向の範囲チェック
    /// </summary>
    void LimitPosZ()
    {
        // If top_pos is below btm_pos, the second check always wins and toCamZ ends at btm_pos.
        if (toCamZ >= top_pos) {
            toCamZ = top_pos;
        }
        if (toCamZ <= btm_pos) {
            toCamZ = btm_pos;
        }
    }

    /// <summary>
    /// 反映先の値の更新
    /// </summary>
    public void MusiumUpdate()
    {
        // CamUpdate writes MovePos before UpdateFreeCam is called for this frame.
        CamUpdate();
        if (mMusiumCamera != null) {
            mMusiumCamera.UpdateFreeCam(SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mMainCamera.transform, MusiumCamTarget);
        }
        if (_move_startcam == true) {
            // Advances 30 units per second scaled by DeltaTime; from local z 0, reaching 1600
            // takes about 53 seconds.
            SingletonMonoBehaviour<cGameMgr>.Instance.AddLocalPosZ(this.transform, 30.0f * SingletonMonoBehaviour<cGameMgr>.Instance.DeltaTime);
            if (this.transform.localPosition.z > 1600.0f) {
                _move_startcam = false;
                if (EndCB != null) {
                    EndCB.Invoke();
                }
                // Clearing EndCB after invoking it makes the callback fire once per MoveStartCam.
                EndCB = null;
            }
        }
    }

    public void CamModeChange(int cam_index)
    {
        mMusiumCamera.CamModeChange(cam_index);
        // Only MovePos is reset; the next SetCamParam puts back the position held by the cInter
        // values.
        MovePos.transform.localPosition = Vector3.zero;
    }

    public void BtlSceneUpdate(Camera cam, Vector3 camTarget, TrainBody train_top)
    {
        CamUpdate();
        if (mMusiumCamera != null) {
            mMusiumCamera.UpdateTrainCam(cam, camTarget, train_top, MusiumCamTarget);
        }
    }

    /// <summary>
    /// 更新
    /// </summary>

    void CamUpdate()
    {
        // Rot is the right vector of the camera's local rotation; if that rotation is 90° about Y,
        // Rot is (0, 0, -1) and horizontal drags change only Z.
        Rot = mMusiumCamera.CamRotY.transform.localRotation * Vector3.right;

        if (Input.GetMouseButton(0)) {
            toCamX += Input.GetAxis("MouseX") * 0.1f * Rot.x;
            toCamZ += Input.GetAxis("MouseX") * 0.1f * Rot.z;
            // Vertical drag uses half the horizontal scale and is inverted.
            toCamY -= Input.GetAxis("MouseY") * 0.05f;
            // Targets are clamped before being handed to the cInter values, so no transition aims
            // outside the ranges.
            LimitPosX();
            LimitPosZ();
            LimitPosY();
            // Each drag frame sets a new target with 0.3 as the time argument.
            CamPosX.Set(cInter.eInter.eSub, toCamX, 0.3f);
            CamPosY.Set(cInter.eInter.eSub, toCamY, 0.3f);
            CamPosZ.Set(cInter.eInter.eSub, toCamZ, 0.3f);
        }

        // Advanced on every call, drag or not, so the position keeps settling after the button is
        // released.
        CamPosX.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
        CamPosY.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
        CamPosZ.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
        SetCamParam();
    }

    /// <summary>
    /// カメラパラメータの更新
    /// </summary>
    void SetCamParam()
    {
        pos_z.x = CamPosX.Get();
        pos_z.y = CamPosY.Get();
        pos_z.z = CamPosZ.Get();
        MovePos.transform.localPosition = pos_z; ;
    }

    public void MoveStartCam(System.Action cb)
    {
        EndCB = cb;
        _move_startcam = true;
        // The start offset (2, 3, -320) is written to MovePos at once; toCamX/Y/Z are not changed,
        // so the next drag starts from the old targets.
        CamPosX.Set(2.0f);
        CamPosY.Set(3.0f);
        CamPosZ.Set(-320.0f);
        SetCamParam();
        mMusiumCamera.MoveStartCam();
    }

}
