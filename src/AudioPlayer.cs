/*
 * Holds an AudioSource together with a group number and an audio number.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
	public	AudioSource		Player;
	public	int				AudioGroup;
	public	int				AudioNo;
}
