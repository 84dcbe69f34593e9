/*
 * Re-renders one face of a cubemap per frame from the assigned camera, cycling through all six
 * faces every six frames.
 */
using UnityEngine;

public class RealTimeCube : MonoBehaviour
{
    public Camera cam;
    public Cubemap CubeTex;
    public int t;

    void Awake()
    {
        if (CubeTex == null)
            CubeTex = new Cubemap(128, TextureFormat.ARGB32, true);
    }

    void Start()
    {

    }

    void Update()
    {

    }
    int old = -1;
    void LateUpdate()
    {
        t = Time.frameCount % 6;
        if (t != old)
        {
            // Bit t of the mask selects face t.
            cam.RenderToCubemap(CubeTex, 1 << t);
            old = t;
        }
    }
}
