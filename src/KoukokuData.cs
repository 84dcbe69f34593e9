/*
 * Holds a billboard's mesh renderer; it has no behaviour of its own.
 */
using UnityEngine;

/*
広告
看板のメッシュ。Meshが空ならAmbObj.GetKoukokuが同じオブジェクトのMeshRendererを入れる
*/
public class KoukokuData : MonoBehaviour
{
	public MeshRenderer	Mesh;
}
