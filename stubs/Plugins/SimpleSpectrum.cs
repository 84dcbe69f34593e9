// Stand-in for the asset-store plug-in SimpleSpectrum: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class SimpleSpectrum : MonoBehaviour
{
	public AudioSource audioSource;
	public void RebuildSpectrum() { }
}
