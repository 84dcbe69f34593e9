// Stand-in for Unity's player loop. THE HOST'S ENTRY:
//   the start program builds its first objects (a component wakes - Awake, OnEnable - as it is added to an
//   active object, or when its object becomes active), then calls PlayerLoop.Step() once a frame, or
//   Run(maxFrames), which steps until Application.Quit() or the frame limit. Reset() empties the world.
// One frame: Time and Input move on; Start of the components not started yet; Physics.Step (triggers,
// collisions); Update; coroutines and Invoke; LateUpdate; OnPostRender on the objects of enabled cameras (by camera
// depth: the cameras draw nothing); then the frame's Destroy calls (OnDisable, OnDestroy).
// Messages are found by name on the component's type (private ones too) and cached per type; an exception
// in one is printed like Unity's log and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static List<Component> sComponents = new List<Component>();
		internal static List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static List<Delayed> sInvokes = new List<Delayed>();
		internal static List<Object> sDestroyQueue = new List<Object>();
		static List<Component> sUpdate = new List<Component>();
		static List<Component> sLateUpdate = new List<Component>();
		static List<Component> sPostRender = new List<Component>();
		static List<Component> sStart = new List<Component>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> sMessages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal sealed class Delayed
		{
			public MonoBehaviour mOwner;
			public string mName;
			public float mTime;
			public Delayed(MonoBehaviour owner, string name, float time) { mOwner = owner; mName = name; mTime = time; }
		}

		// Application.Quit が呼ばれたか
		public static bool hasQuit { get { return Application.sQuit; } }

		// 1 フレーム進める
		public static void Step()
		{
			Time.NextFrame();
			Input.NextFrame();
			foreach (string path in Input.sClicks) Click(path);
			List<Component> start = sStart;
			sStart = new List<Component>();
			foreach (Component c in start)
			{
				if (c.mDestroyed) continue;
				if (!Live(c)) { sStart.Add(c); continue; }
				c.mStarted = true;
				Call(c, "Start");
			}
			Physics.Step();
			foreach (Component c in sUpdate.ToArray())
			{
				if (c.mStarted && Live(c)) Call(c, "Update");
			}
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.Ready) co.Resume();
			}
			sCoroutines.RemoveAll(co => co.mDone);
			foreach (Delayed d in sInvokes.ToArray())
			{
				if (Time.time < d.mTime) continue;
				sInvokes.Remove(d);
				if (d.mOwner) Call(d.mOwner, d.mName);
			}
			foreach (Component c in sLateUpdate.ToArray())
			{
				if (c.mStarted && Live(c)) Call(c, "LateUpdate");
			}
			// 描画: 有効なカメラのオブジェクトに OnPostRender (手前のカメラほど後)
			List<Component> post = sPostRender.FindAll(c => c.mStarted && Live(c) && CamOf(c) != null);
			post.Sort((a, b) => CamOf(a).depth.CompareTo(CamOf(b).depth));
			foreach (Component c in post) Call(c, "OnPostRender");
			// フレームの終わり: Destroy されたものを消す
			while (sDestroyQueue.Count > 0)
			{
				Object[] q = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach (Object o in q) Object.DestroyImmediate(o, true);
			}
			sObjects.RemoveAll(g => g.mDestroyed);
			sComponents.RemoveAll(c => c.mDestroyed);
			sUpdate.RemoveAll(c => c.mDestroyed);
			sLateUpdate.RemoveAll(c => c.mDestroyed);
			sPostRender.RemoveAll(c => c.mDestroyed);
			Screen.EndOfFrame();
		}

		// Application.Quit か maxFrames まで回す。回したフレーム数を返す
		public static int Run(int maxFrames)
		{
			int n = 0;
			for (; n < maxFrames && !Application.sQuit; n++) Step();
			return n;
		}

		// 世界を空にする (メッセージは送らない): オブジェクト、コルーチン、時間、キー、Resources、Quit
		public static void Reset()
		{
			foreach (GameObject g in sObjects)
			{
				g.mDestroyed = true;
				foreach (Component c in g.mComponents) c.mDestroyed = true;
			}
			sObjects.Clear(); sComponents.Clear(); sCoroutines.Clear(); sInvokes.Clear(); sDestroyQueue.Clear();
			sUpdate.Clear(); sLateUpdate.Clear(); sPostRender.Clear(); sStart.Clear();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			Screen.Reset();
			Application.sQuit = false;
		}

		static bool Live(Component c)
		{
			Behaviour b = c as Behaviour;
			return !c.mDestroyed && (b == null || b.mEnabled) && c.mGameObject.activeInHierarchy;
		}

		internal static void Register(Component c)
		{
			sComponents.Add(c);
			if (Find(c.GetType(), "Update") != null) sUpdate.Add(c);
			if (Find(c.GetType(), "LateUpdate") != null) sLateUpdate.Add(c);
			if (Find(c.GetType(), "OnPostRender") != null) sPostRender.Add(c);
		}

		// c のオブジェクトの有効なカメラ (GetComponent は白紙のオブジェクトに足すので使わない)
		static Camera CamOf(Component c)
		{
			Camera cam = c.mGameObject.mComponents.Find(k => k is Camera) as Camera;
			return cam != null && Live(cam) ? cam : null;
		}

		// Awake (と OnEnable)。Start は次の Step で
		internal static void Wake(Component c)
		{
			if (c.mAwoken || c.mDestroyed) return;
			c.mAwoken = true;
			Call(c, "Awake");
			sStart.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null && b.mEnabled && !c.mDestroyed && c.mGameObject.activeInHierarchy) SetOn(b, true);
		}

		// go が階層の中でアクティブになった: 上から順に Awake / OnEnable
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (c.mDestroyed) continue;
				if (!c.mAwoken) Wake(c);
				else if (c is Behaviour && ((Behaviour)c).mEnabled) SetOn((Behaviour)c, true);
			}
			foreach (Transform ch in go.transform.mChildren.ToArray())
			{
				if (ch.gameObject.mActive && go.activeInHierarchy) Activate(ch.gameObject);
			}
		}

		// OnEnable / OnDisable は一度ずつ (有効化の途中で先に起こされた子に二度送らない)
		internal static void SetOn(Behaviour b, bool on)
		{
			if (b.mOn == on) return;
			b.mOn = on;
			Call(b, on ? "OnEnable" : "OnDisable");
		}

		// go が非アクティブになった: OnDisable、コルーチンは止まる
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (c.mDestroyed) continue;
				if (c.mAwoken && c is Behaviour && ((Behaviour)c).mEnabled) SetOn((Behaviour)c, false);
				StopCoroutines(c);
			}
			foreach (Transform ch in go.transform.mChildren.ToArray())
			{
				if (ch.gameObject.mActive) Deactivate(ch.gameObject);
			}
		}

		internal static void StopCoroutines(Component owner, IEnumerator routine = null)
		{
			foreach (Coroutine co in sCoroutines)
			{
				if (co.mOwner == (object)owner && (routine == null || co.mRoutine == routine)) co.Stop();
			}
		}

		// ポインタのクリック (Input のスクリプト): 名前の道が path で終わるアクティブなオブジェクトの最初 (path[n] なら n 番目) へ
		static void Click(string path)
		{
			int n = 0, b = path.EndsWith("]") ? path.LastIndexOf('[') : -1;
			if (b > 0) { n = int.Parse(path.Substring(b + 1, path.Length - b - 2)); path = path.Substring(0, b); }
			List<GameObject> hit = sObjects.FindAll(g => !g.mDestroyed && g.activeInHierarchy && ("/" + PathOf(g.transform)).EndsWith("/" + path));
			GameObject go = n < hit.Count ? hit[n] : null;
			if (go == null)
			{
				Debug.LogError("click: no active object " + path);
				return;
			}
			Send(go, "OnHover", true);
			Send(go, "OnPress", true);
			Send(go, "OnPress", false);
			Send(go, "OnClick", null);
			Send(go, "OnHover", false);
		}
		static string PathOf(Transform t) { return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name; }

		// go のコンポーネントすべてにメッセージを送る (Physics の OnTriggerEnter など)
		internal static void Send(GameObject go, string name, object arg)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (!c.mDestroyed) Call(c, name, arg);
			}
		}

		// メッセージを呼ぶ。IEnumerator を返すもの (Start など) はコルーチンとして走る
		internal static object Call(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
				return r;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return null;
		}

		static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> d;
			if (!sMessages.TryGetValue(type, out d)) sMessages[type] = d = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (d.TryGetValue(name, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo k in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (k.Name == name && k.GetParameters().Length <= 1 && !k.IsAbstract) { m = k; break; }
				}
			}
			return d[name] = m;
		}
	}
}
