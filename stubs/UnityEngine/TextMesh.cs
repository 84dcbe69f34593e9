// Stand-in for Unity's UnityEngine.TextMesh: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
	}
}
