// Stand-in for Unity's UnityEngine.Coroutine: an IEnumerator run by PlayerLoop, with the nested ones it yields on a stack.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal bool mDone;
		Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		object mWait;			// yield された値
		int mFrame;			// yield したフレーム
		float mUntil;			// WaitForSeconds の終わり
		List<Coroutine> mWaiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			mOwner = owner;
			mRoutine = routine;
			mStack.Push(routine);
		}

		// このフレームで先へ進めるか
		internal bool Ready
		{
			get
			{
				if (mDone || mWait is Coroutine || mFrame >= Time.frameCount) return false;	// Coroutine 待ちは相手が終わったときに進む
				if (mWait is WaitForSeconds) return Time.time >= mUntil;
				if (mWait is AsyncOperation) return ((AsyncOperation)mWait).isDone;
				// Any other yielded value, WaitForEndOfFrame and WaitForFixedUpdate included, lets
				// the coroutine go on in the next frame; Unity resumes those later in the same
				// frame or at the physics step.
				return true;
			}
		}

		// 次の yield まで進める。入れ子の IEnumerator はすぐ始め、終われば親がすぐ続く
		internal void Resume()
		{
			while (!mDone)
			{
				if (mStack.Count == 0) { Finish(); return; }
				IEnumerator e = mStack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Finish(); return; }
				if (mDone) return;	// 中で止められた
				if (!more) { mStack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { mStack.Push((IEnumerator)y); continue; }
				Coroutine c = y as Coroutine;
				if (c != null && c.mDone) continue;
				if (c != null) c.mWaiters.Add(this);
				mWait = y;
				mFrame = Time.frameCount;
				if (y is WaitForSeconds) mUntil = Time.time + ((WaitForSeconds)y).mSeconds;
				return;
			}
		}

		void Finish()
		{
			mDone = true;
			foreach (Coroutine w in mWaiters.ToArray())
			{
				if (!w.mDone) { w.mWait = null; w.Resume(); }
			}
			mWaiters.Clear();
		}

		// 止める (待っている側はそのまま)
		internal void Stop()
		{
			mDone = true;
			mWaiters.Clear();
		}
	}
}
