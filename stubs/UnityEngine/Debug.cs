// Stand-in for Unity's UnityEngine.Debug: the log goes to standard output; warnings, errors and exceptions carry a prefix.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
		// メッセージを呼んだ仕組み (リフレクション) の行は省く
		public static void LogException(Exception exception)
		{
			string[] lines = exception.ToString().Split('\n');
			Console.Out.WriteLine("Exception: " + string.Join("\n", Array.FindAll(lines, l => !l.Contains("System.Reflection.") && !l.Contains("(wrapper "))));
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
