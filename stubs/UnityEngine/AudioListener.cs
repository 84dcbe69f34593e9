// Stand-in for Unity's UnityEngine.AudioListener: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
	}
}
