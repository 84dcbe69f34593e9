// Stand-in for Unity's UnityEngine.ParticleSystemRenderer: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystemRenderer : Renderer
	{
	}
}
