// Stand-in for Unity's UnityEngine.Shader: a named placeholder (compiles nothing) and stable property ids per name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> sFound = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> sIds = new Dictionary<string, int>();

		// 名前ごとに同じ置き換えシェーダーを返す
		public static Shader Find(string name)
		{
			Shader s;
			if (!sFound.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				sFound[name] = s;
			}
			return s;
		}

		// 同じ名前には常に同じ id (1 から順)
		public static int PropertyToID(string name)
		{
			int id;
			if (!sIds.TryGetValue(name, out id))
			{
				id = sIds.Count + 1;
				sIds[name] = id;
			}
			return id;
		}
	}
}
