// Stand-in for the asset-store plug-in SimpleSpectrum (audio spectrum bars): holds its source, draws nothing.
using UnityEngine;

public class SimpleSpectrum : MonoBehaviour
{
	public AudioSource audioSource;

	// The bars would be rebuilt for the new source; there are none to build here.
	public void RebuildSpectrum()
	{
	}
}
