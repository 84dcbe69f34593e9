using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeEntity : MonoBehaviour
{
	public cInter FadeAlpha;
	public Camera mCamera;
	public void ChangeSprite(string sprite_name) { }
	public void FadeUpdate(float t) { }
	public void HideLoading() { }
	public void Init() { }
	public bool IsCam() { throw new System.NotImplementedException(); }
	public bool IsFade() { throw new System.NotImplementedException(); }
	public bool IsFadeStop() { throw new System.NotImplementedException(); }
	public void SetBKSprite() { }
	public void SetWhiteSprite() { }
	public void ShowLoading() { }
	public void UpdateFadeAlpha() { }
	public IEnumerator _ChangeSprite(string ab_name, string sprite_name) { yield break; }
}
