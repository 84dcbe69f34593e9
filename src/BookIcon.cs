using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BookIcon : MonoBehaviour
{
	public Define.eStory StoryIndex;
	public void BackPosZ(float t) { }
	public void CanselScale() { }
	public void ChangeImage(int a, List<IndexTex> tex) { }
	public void ChangeImage(int a, int b, List<IndexTex> tex) { }
	public void EnterScale() { }
	public void GoPosZ(float z, float t) { }
	public void Hide() { }
	public void Init(Define.eStory story) { }
	public void Show() { }
}
