/*
 * Drives a train camera rig whose pitch, yaw and distance come from three cInter values (FreeCamX,
 * FreeCamY, FreeCamLength), which SetCamParam writes onto CamRotX, CamRotY and CamPosZ.
 * CamModeChange picks a mode and starts timed moves toward preset values. UpdateTrainCam, called
 * with the camera, then either places the camera at a fixed CamPos transform or runs
 * FreeCamUpdate, which turns right-drag and scroll input into new targets, before copying
 * FreeCamPos onto the camera. SetShintetsuCam and UpdateFreeCam form a second path: a three-second
 * scripted move that blocks input until MoveCamTime runs out. The toCam fields hold the input
 * targets shared by all paths.
 */
using UnityEngine;

public class TrainCamPos : MonoBehaviour
{
    public Transform[] CamPos;
    public int CamPosIndex;

    public GameObject CamRotX;
    public GameObject CamRotY;
    public GameObject CamPosZ;

    cInter FreeCamLength = new cInter();
    /// <summary>
    /// Distance target; FreeCamUpdate keeps it between 2 and 100.
    /// </summary>
    float toCamZ = 20.0f;

    cInter FreeCamX = new cInter();
    cInter FreeCamY = new cInter();
    /// <summary>
    /// Pitch and yaw targets in degrees, accumulated from mouse drag; mode changes overwrite them
    /// so later drags continue from the new pose.
    /// </summary>
    float toCamX;
    float toCamY;
    public Transform FreeCamPos;

    /// <summary>
    /// Duration passed to every mode-change move in CamModeChange.
    /// </summary>
    float change_time = 0.3f;

    private void Init()
    {
        FreeCamLength.Set(toCamZ);

        FreeCamX.Set(toCamX);
        FreeCamY.Set(toCamY);
        SetCamParam();
    }

    private Vector3 free_cam_length_v = Vector3.zero;
    float zoomper = 0;
    void FreeCamUpdate()
    {
        // While the right mouse button is held, vertical mouse motion feeds pitch and horizontal
        // motion feeds yaw, both scaled by 0.3, and each cInter is retargeted over 0.3.
        if (Input.GetMouseButton(1))
        {
            toCamX += Input.GetAxis("MouseY") * 0.3f;
            toCamY += Input.GetAxis("MouseX") * 0.3f;

            FreeCamX.Set(cInter.eInter.eSub, toCamX, 0.3f);
            FreeCamY.Set(cInter.eInter.eSub, toCamY, 0.3f);
        }
        if (Input.mouseScrollDelta.y != 0.0f)
        {
            // The zoom step scales with distance, clamped to 0.1..2. At toCamZ 20 one scroll notch
            // moves 1 unit; at 60 (ratio 3, clamped to 2) it moves 2; at 2 it moves 0.1. Zooming
            // is therefore finer up close.
            zoomper = toCamZ / 20.0f;
            if (zoomper < 0.1f)
            {
                zoomper = 0.1f;
            }
            if (zoomper > 2.0f)
            {
                zoomper = 2.0f;
            }

            toCamZ -= Input.mouseScrollDelta.y * zoomper;
            if (toCamZ < 2.0f)
            {
                toCamZ = 2.0f;
            }
            if (toCamZ >= 100.0f)
            {
                toCamZ = 100.0f;
            }

            FreeCamLength.Set(cInter.eInter.eSub, toCamZ, 0.3f);
        }

        // The values advance by the manager's frame delta and reach the rig only while at least
        // one of the three is still moving.
        if (!FreeCamX.IsStop() || !FreeCamY.IsStop() || !FreeCamLength.IsStop())
        {
            FreeCamX.UpDate(cGameMgr.Instance.MgrUpdate);
            FreeCamY.UpDate(cGameMgr.Instance.MgrUpdate);
            FreeCamLength.UpDate(cGameMgr.Instance.MgrUpdate);
            SetCamParam();
        }
    }

    void SetCamParam()
    {
        // Rotation is split across objects: CamRotX carries pitch, CamRotY carries yaw, and
        // CamPosZ is offset along local z by the distance.
        CamRotX.transform.localRotation = Quaternion.Euler(FreeCamX.Get(), 0, 0);
        CamRotY.transform.localRotation = Quaternion.Euler(0, FreeCamY.Get(), 0);
        free_cam_length_v.z = FreeCamLength.Get();
        CamPosZ.transform.localPosition = free_cam_length_v;
    }

    public void CamModeChange(int cam_index)
    {
        // This snap runs before the switch below, so the eFree move that follows starts from a
        // zero angle and only the distance animates.
        if (CamPosIndex != cam_index && cam_index == (int)Define.eCamPos.eFree)
        {
            //自由視点に登場するときはfreecamのxyを初期化(前のカメラパラメータ引きずらないように)
            toCamX = 0;
            toCamY = 0;
            FreeCamX.Set(toCamX);
            FreeCamY.Set(toCamY);
        }

        CamPosIndex = cam_index;
        switch ((Define.eCamPos)CamPosIndex)
        {
            case Define.eCamPos.eUp:
                FreeCamX.Set(cInter.eInter.eSub, -11, change_time);
                // Yaw goes to +180 or -180 by the sign of the current yaw, so the turn takes the
                // shorter way. From 30 degrees it travels 150 to reach 180, rather than 210 to
                // reach -180.
                if (FreeCamY.Get() > 0.0f)
                {
                    FreeCamY.Set(cInter.eInter.eSub, 180, change_time);
                }
                else
                {
                    FreeCamY.Set(cInter.eInter.eSub, -180, change_time);
                }
                FreeCamLength.Set(cInter.eInter.eSub, 50, change_time);
                // Copying the end values back into the targets makes later drag and scroll input
                // continue from the preset instead of the pre-switch pose.
                this.toCamX = FreeCamX.GetLast();
                this.toCamY = FreeCamY.GetLast();
                this.toCamZ = FreeCamLength.GetLast();
                break;
            case Define.eCamPos.eFront:
                FreeCamX.Set(cInter.eInter.eSub, 0, change_time);
                FreeCamY.Set(cInter.eInter.eSub, 0, change_time);
                FreeCamLength.Set(cInter.eInter.eSub, 25, change_time);
                this.toCamX = FreeCamX.GetLast();
                this.toCamY = FreeCamY.GetLast();
                this.toCamZ = FreeCamLength.GetLast();
                break;
            case Define.eCamPos.eFree:
                FreeCamX.Set(cInter.eInter.eSub, 0, change_time);
                FreeCamY.Set(cInter.eInter.eSub, 0, change_time);
                FreeCamLength.Set(cInter.eInter.eSub, 25, change_time);
                this.toCamX = FreeCamX.GetLast();
                this.toCamY = FreeCamY.GetLast();
                this.toCamZ = FreeCamLength.GetLast();
                break;
        }

        // Modes with no case above, such as eTop and eDriver, start no move but still get the rig
        // refreshed here.
        SetCamParam();
    }

    public void UpdateTrainCam(Camera cam, Vector3 camTarget, TrainBody train_top, Transform free_campos_target)
    {
        if (cam != null)
        {
            // The index must be valid for CamPos even in modes that never read CamPos. A free mode
            // numbered past the array's end gets no camera update.
            if (CamPosIndex >= 0 && CamPosIndex < CamPos.Length)
            {
                switch ((Define.eCamPos)CamPosIndex)
                {
                    case Define.eCamPos.eTop:
                    case Define.eCamPos.eDriver:
                        // For fixed viewpoints the camera sits on the preset transform and aims at
                        // camTarget. It is then rolled by the negated wheel bank of train_top.
                        cam.transform.position = CamPos[CamPosIndex].position;
                        cam.transform.LookAt(camTarget);
                        cam.transform.localRotation*= Quaternion.Euler(0, 0, -train_top.m_WheelBank.Get());
                        break;
                    case Define.eCamPos.eUp:
                        FreeCamUpdate();
                        // eUp aims at camTarget, while eFront and eFree aim at free_campos_target.
                        // All three take their position from FreeCamPos after the rig is updated.
                        cam.transform.position = this.FreeCamPos.position;
                        cam.transform.LookAt(camTarget);
                        break;
                    case Define.eCamPos.eFront:
                        FreeCamUpdate();
                        cam.transform.position = this.FreeCamPos.position;
                        cam.transform.LookAt(free_campos_target.position);
                        break;
                    case Define.eCamPos.eFree:
                        FreeCamUpdate();
                        cam.transform.position = this.FreeCamPos.position;
                        cam.transform.LookAt(free_campos_target.position);
                        break;
                }
            }
        }
    }

    public void SetShintetsuCam()
    {
        // MoveCamTime sets the length of these eAddSub moves and also gates UpdateFreeCam, which
        // ignores input for these 3 seconds.
        MoveCamTime = 3.0f;
        FreeCamX.Set(cInter.eInter.eAddSub, 7.5f, -2.1f, MoveCamTime);
        FreeCamY.Set(cInter.eInter.eAddSub, 0, -22.0f, MoveCamTime);
        FreeCamLength.Set(cInter.eInter.eAddSub, 6f, 21f, MoveCamTime);
        this.toCamX = FreeCamX.GetLast();
        this.toCamY = FreeCamY.GetLast();
        this.toCamZ = FreeCamLength.GetLast();
    }

    float MoveCamTime;
    public void UpdateFreeCam(Transform cam, Transform target)
    {
        // During a scripted move the cInters advance on every call regardless of IsStop, and input
        // is not read. Once MoveCamTime is at or below zero, normal drag and zoom take over.
        if (MoveCamTime > 0.0f)
        {
            MoveCamTime -= cGameMgr.Instance.MgrUpdate;
            FreeCamX.UpDate(cGameMgr.Instance.MgrUpdate);
            FreeCamY.UpDate(cGameMgr.Instance.MgrUpdate);
            FreeCamLength.UpDate(cGameMgr.Instance.MgrUpdate);
            SetCamParam();
        }
        else
        {
            FreeCamUpdate();
        }
        cam.transform.position = this.FreeCamPos.position;
        cam.transform.LookAt(target.position);
    }

    public void MoveStartCam()
    {
        // Snaps the rig to a start pose at once, with no timed move. The toCam targets are left
        // unchanged, so a later drag or scroll retargets from those old targets, not from this
        // pose.
        FreeCamY.Set(135);
        FreeCamX.Set(-7.3f);
        FreeCamLength.Set(78);
        SetCamParam();
    }
}
