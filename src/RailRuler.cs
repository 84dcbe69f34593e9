/*
 * Builds a chain of bone transforms that lays out a rail of fixed length bent by JointDir, plus
 * helper points between the bones. _Math recreates the Ruler and OffsetT objects whenever their
 * counts differ from BoneCnt or one is missing. It places each bone BoneLength along local z from
 * the previous one and gives each bone the same share of the bend. _Subdivision needs _Math to
 * have run first, because it reads Ruler up to index BoneCnt - 1. The Rail buttons call the
 * presets with a zero direction, which gives a straight rail.
 */
using System.Collections.Generic;
using UnityEngine;

public class RailRuler : MonoBehaviour
{
    public float BoneLength = 12.5f;
    public int BoneCnt = 0; 
    public Vector3 JointDir;
    public Vector3 Offset;
    GUIStyle style = new GUIStyle();
    public List<Transform> SubT = new List<Transform>();
    [Button("_Rail100", "Rail 100")]
    public int _rail100;
    [Button("_Rail50", "Rail 50")]
    public int _rail50;
    [Button("_Rail25", "Rail 25")]
    public int _rail25;

    private void _Rail100()
    {
        Rail100(Vector3.zero);
    }
    private void _Rail50()
    {
        Rail50(Vector3.zero);
    }
    private void _Rail25()
    {
        Rail25(Vector3.zero);
    }

    [Button("_Math", "計算")]
    public int _math;
    public List<Transform> Ruler = new List<Transform>();
    public List<Transform> OffsetT = new List<Transform>();
    
    public Rail mRail;
    public Vector3 One_Dir;
    public Quaternion One_Qua;
    
    [Button("_Subdivision", "細分化")]
    public int _subdivision;
    public Vector3 SubCenter;

    void _Subdivision()
    {
        SubCenter = Vector3.zero ;
        
        bool is_ref_err = false;
        Vector3 one_offset;
        for (int i = 0; i < SubT.Count; i++)
        {
            if (SubT[i] == null)
            {
                is_ref_err = true;
                break;
            }
        }
        // Rebuilds all BoneCnt + 1 helpers when any is missing or the count is off. The loop below
        // fills only as many helpers as Ruler has, so the last one keeps its initial placement.
        if(is_ref_err || SubT.Count != BoneCnt + 1)
        {
            for (int i = 0; i < SubT.Count; i++)
            {
                if (SubT[i] != null ) 
                {
                    Object.DestroyImmediate(SubT[i].gameObject);
                }
            }
            SubT.Clear();

            for (int i = 0; i < BoneCnt+1; i++)
            {
                GameObject tmp_ob;
                tmp_ob = new GameObject();
                SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(this.transform, tmp_ob.transform);
                tmp_ob.name = "Sub"+ i.ToString();

                SubT.Add(tmp_ob.transform);
            }
        }
        
        // With a straight rail or an empty chain, the helpers are left as they are and SubCenter
        // stays at zero.
        if( JointDir == Vector3.zero || BoneCnt < 1 ) return;
        
        // Midpoint between the first and last bones, taken from the manager's center calculation.
        SubCenter = SingletonMonoBehaviour<cGameMgr>.Instance.MathCenterPos(Ruler[0].position, Ruler[BoneCnt-1].position);

        one_offset = Vector3.zero;
        

        for (int i = 0; i < Ruler.Count; i++)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(Ruler[i], SubT[i]);
            // Turns the helper back by half the bone's local turn: a bone with a 2-degree local
            // turn gives the helper a local rotation of -1 degree.
            SubT[i].localRotation = Quaternion.Inverse(Quaternion.Slerp(Quaternion.identity, Ruler[i].localRotation, 0.5f));

            // Half a bone length, 6.25 for BoneLength 12.5, which moves the helper to the middle
            // of its span.
            one_offset.z = BoneLength / 2.0f;
            Transform mRTT = SingletonMonoBehaviour<cGameMgr>.Instance.MathOffsetPos(SubT[i], one_offset); 
            // MathOffsetPos returns a shared transform that the next iteration moves again, so its
            // pose is copied at once.
            SubT[i].position = mRTT.position ;
            SubT[i].rotation = mRTT.rotation;
        }
    }
    
    public void Rail100(Vector3 dir)
    {
        // Bone 0 sits at 0 and each further bone adds BoneLength, so 9 bones give 8 spans: 8 ×
        // 12.5 = 100.
        BoneCnt = 9;
        BoneLength = 12.5f;
        JointDir = dir;
        Offset = Vector3.zero;
        _Math();
    }
    public void Rail50(Vector3 dir)
    {
        BoneCnt = 9;
        // 8 spans × 6.25 = 50.
        BoneLength = 6.25f;
        JointDir = dir;
        Offset = Vector3.zero;
        _Math();
    }
    public void Rail25(Vector3 dir)
    {
        BoneCnt = 9;
        // 8 spans × 3.125 = 25.
        BoneLength = 25.0f / 8.0f ;
        JointDir = dir;
        Offset = Vector3.zero;
        _Math();
    }

    private void _Math()
    {
        // The linked Rail gets the same total bend so it can update its own direction.
        if (mRail != null)
        {
            mRail.JointDir = JointDir;
            mRail.UpDateDir();
        }
        
        // Each bone gets an equal share of the bend: JointDir (0,18,0) with 9 bones gives 2
        // degrees of y per bone, and these local rotations compound along the chain.
        One_Dir = JointDir / (float)BoneCnt;
        One_Qua = Quaternion.Euler(One_Dir);
        
        bool is_ref_err = false;
        for (int i = 0; i < Ruler.Count; i++)
        {
            if (Ruler[i] == null)
            {
                is_ref_err = true;
                break;
            }
        }
        for (int i = 0; i < OffsetT.Count; i++)
        {
            if (OffsetT[i] == null)
            {
                is_ref_err = true;
                break;
            }
        }

        // Existing objects are destroyed and recreated rather than patched, so any manual edits to
        // the bones are lost.
        if ( Ruler.Count != BoneCnt || OffsetT.Count != BoneCnt || is_ref_err)
        {
            for (int i = 0; i < OffsetT.Count; i++)
            {
                if (OffsetT[i] != null )  
                    Object.DestroyImmediate(OffsetT[i].gameObject);
            }
            OffsetT.Clear();

            for (int i = 0; i < Ruler.Count; i++)
            {
                if ( Ruler[i] != null )  
                    Object.DestroyImmediate(Ruler[i].gameObject);
            }
            Ruler.Clear();

            for (int i = 0; i < BoneCnt; i++)
            {
                GameObject tmp_ob = new GameObject();
                
                // The first bone is set up under this object and each later bone under the one
                // before it, forming the chain that the local positions and rotations act along.
                if (i == 0 )
                    SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(this.transform, tmp_ob.transform); 
                else
                    SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(Ruler[i - 1].transform ,tmp_ob.transform); 
                Ruler.Add(tmp_ob.transform);


                GameObject offset_ob = new GameObject();
                SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(tmp_ob.transform, offset_ob.transform);
                OffsetT.Add(offset_ob.transform);
            }
        }

        for (int i = 0; i < Ruler.Count; i++)
        {
            if (i > 0)
            {
                SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosZ(Ruler[i], BoneLength);
                Ruler[i].name = "Bone" + i;
            }
            else
            {
                SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosZ(Ruler[i], 0.0f);
                Ruler[i].name = "Base" ;
            }
            Ruler[i].localRotation = One_Qua;
            OffsetT[i].name = "Offset" + i;
            // Every bone gets the same Offset, and the presets reset it to zero.
            OffsetT[i].localPosition = Offset;
        }
    }
}
