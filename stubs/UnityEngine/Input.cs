// Stand-in for Unity's UnityEngine.Input. Keys, mouse buttons and axes come from a key script that the host or a
// test gives before or while the loop runs. Frames are Time.frameCount values (the first PlayerLoop.Step is frame 1):
//   Input.Script(KeyCode.Return, 120, 125)   Return is held in frames 120-124: GetKeyDown at 120, GetKeyUp at 125
//   Input.Script(KeyCode.Space, 300, 0)      goes down at 300 and stays down (an up frame <= the down frame)
//   Input.ScriptAxis("L_XAxis", 200, -1f)    the axis reads -1 from frame 200 on
//   Input.Script(text)                       the same as lines "120 Return down", "125 Return up", "200 L_XAxis -1"
//                                            (a key is a KeyCode name or number; '#' starts a comment)
// Mouse buttons are the keys Mouse0-Mouse6. An axis reads 0 until the script moves it; mouseScrollDelta.y is the
// axis "MouseScrollWheel" (one word, as a key script names it).
// The pointer (NGUI's UICamera in the game): nothing is laid out, so a line "<frame> click <path> [x]" names the
// object that the pointer clicks, the first active one whose path of names ends with <path> (<path>[n]: the n-th,
// from 0); PlayerLoop sends it OnHover(true), OnPress(true), OnPress(false), OnClick, OnHover(false). x (0..1,
// default 0.5) is how far across the screen the pointer is: mousePosition.x = x * Screen.width.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class Input
	{
		class Ev
		{
			public int frame;
			public int key;
			public bool down;
			public string axis;
			public float value;
			public string click;
		}

		static List<Ev> sEvents = new List<Ev>();
		static HashSet<int> sHeld = new HashSet<int>();
		static HashSet<int> sPrev = new HashSet<int>();
		static Dictionary<string, float> sAxis = new Dictionary<string, float>();
		internal static List<string> sClicks = new List<string>();
		public static Vector3 mousePosition { get; private set; }

		public static void Script(KeyCode key, int downFrame, int upFrame)
		{
			sEvents.Add(new Ev { frame = downFrame, key = (int)key, down = true });
			if (upFrame > downFrame) sEvents.Add(new Ev { frame = upFrame, key = (int)key });
		}
		public static void ScriptAxis(string axisName, int frame, float value)
		{
			sEvents.Add(new Ev { frame = frame, axis = axisName, value = value });
		}
		public static void Script(string text)
		{
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Split('#')[0].Trim();
				if (line.Length == 0) continue;
				string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				bool click = w.Length > 2 && w[1] == "click";
				if (w.Length != 3 && !(click && w.Length == 4)) throw new FormatException("key script: " + raw);
				int frame = int.Parse(w[0], CultureInfo.InvariantCulture);
				if (click)
				{
					sEvents.Add(new Ev { frame = frame, click = w[2], value = w.Length > 3 ? float.Parse(w[3], CultureInfo.InvariantCulture) : 0.5f });
					continue;
				}
				string arg = w[2].ToLowerInvariant();
				if (arg == "down" || arg == "up")
				{
					KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
					sEvents.Add(new Ev { frame = frame, key = (int)k, down = arg == "down" });
				}
				else ScriptAxis(w[1], frame, float.Parse(w[2], CultureInfo.InvariantCulture));
			}
		}

		// PlayerLoop.Step の始めに: このフレームまでの出来事を当てる
		internal static void NextFrame()
		{
			sPrev = new HashSet<int>(sHeld);
			sClicks.Clear();
			int now = Time.frameCount;
			foreach (Ev e in sEvents.Where(e => e.frame <= now).OrderBy(e => e.frame).ToList())
			{
				if (e.click != null) { sClicks.Add(e.click); mousePosition = new Vector3(e.value * Screen.width, Screen.height * 0.5f, 0f); }
				else if (e.axis != null) sAxis[e.axis] = e.value;
				else if (e.down) sHeld.Add(e.key);
				else sHeld.Remove(e.key);
			}
			sEvents.RemoveAll(e => e.frame <= now);
		}
		internal static void Reset()
		{
			sEvents.Clear(); sHeld.Clear(); sPrev.Clear(); sAxis.Clear(); sClicks.Clear();
			mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return sHeld.Contains((int)key); }
		public static bool GetKeyDown(KeyCode key) { return sHeld.Contains((int)key) && !sPrev.Contains((int)key); }
		public static bool GetKeyUp(KeyCode key) { return !sHeld.Contains((int)key) && sPrev.Contains((int)key); }
		public static bool anyKey { get { return sHeld.Count > 0; } }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static float GetAxis(string axisName)
		{
			float v;
			return sAxis.TryGetValue(axisName, out v) ? v : 0f;
		}
		public static Vector2 mouseScrollDelta { get { return new Vector2(0f, GetAxis("MouseScrollWheel")); } }
	}
}
