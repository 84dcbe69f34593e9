// Stand-in for Unity's UnityEngine.ResourceRequest: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; }
	}
}
