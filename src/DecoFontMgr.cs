/*
 * Exposes a public list of UI2DSprite objects plus Clear, AddDeco and ApplyOffset entry points
 * that take a deco number, a vertex index and a vertex list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecoFontMgr : MonoBehaviour {
	public List<UI2DSprite > DecoFontList = new List<UI2DSprite >();
	public void Clear(){
	}
	public void AddDeco(int deco,int ver_index){
	}
	public void ApplyOffset(BetterList<Vector3> verts){
	}
}
