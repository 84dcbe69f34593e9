/*
 * Gives a static Instance for T, found in the scene with FindObjectOfType whenever the cached
 * reference is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//シーンに1つだけ置く MonoBehaviour 最初に使われた時にシーンから探す
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if ( instance == null )
			{
				instance = (T)FindObjectOfType( typeof( T ) );
			}
			return instance;
		}
	}
}
