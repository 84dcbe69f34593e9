/*
 * Two small holders: an audio clip with a voice number, and a mesh filter reference.
 */
using UnityEngine;

public class FVTVoice
{
    public AudioClip Vo;
    public int VoiceNo = 0;
}
public class GNMesh : MonoBehaviour
{
    public MeshFilter Fil;
}
