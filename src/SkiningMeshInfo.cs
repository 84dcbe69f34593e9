/*
 * Shares a skeleton between skinned meshes: _GetBone records the bones of parent, falling back to
 * this object's own SkinnedMeshRenderer, and _CopyBone assigns those bones to the target renderer.
 */
using UnityEngine;

public class SkiningMeshInfo : MonoBehaviour
{
    public SkinnedMeshRenderer parent;
    public SkinnedMeshRenderer to;
    public Transform[] BoneList;

    void _GetBone()
    {
        if (parent == null)
        {
            parent = GetComponent<SkinnedMeshRenderer>();
        }

        if (parent == null)
        {
            return;
        }

        BoneList = parent.bones;
    }

    void _CopyBone()
    {
        if (to == null)
        {
            return;
        }
        // parent must already be set here, either by _GetBone or in the inspector.
        to.bones = parent.bones;
    }
}
