using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpLogo : MonoBehaviour
{
	public void Hide() { }
	public void LogoUpdate() { }
	public IEnumerator Show() { yield break; }
}
