/*
 * Light rig for the opening camera. Init links it to a ScriptCam and hides it at Z angle -80. Show
 * activates it and starts turning Rot's Z from -80 to -180 over t seconds, and CamUpdate advances
 * that turn and copies the given transform's pose.
 */
using UnityEngine;

public class OPCamLight : MonoBehaviour {

    public ScriptCam mScriptCam;
    public Transform Pos;
    public Transform Rot;
    public VolLight mVolLight;
    float t;

    public cInter RotZ = new cInter();

    Vector3 rot = Vector3.zero;
    public void CamUpdate(Transform _t)
    {
        if (!RotZ.IsStop())
        {
            RotZ.UpDate(Time.unscaledDeltaTime);
            rot.z = RotZ.Get();
            Rot.localRotation = Quaternion.Euler(rot);
        }

        if (mScriptCam != null)
        {
            transform.position = _t.position;
            transform.rotation = _t.rotation;
        }
    }

    public void Init(ScriptCam p)
    {
        mScriptCam = p;
        RotZ.Set(-80);
        rot.z = RotZ.Get();
        Rot.localRotation = Quaternion.Euler(rot);

        gameObject.SetActive(false);

        mScriptCam.mOPCamLight = this;
    }

    public void Show(float t, cInter.eInter inter)
    {
        gameObject.SetActive(true);
        RotZ.Set(cInter.eInter.eSub, -80, -180, t);
    }
}
