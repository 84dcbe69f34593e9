// Stand-in for Unity's UnityEngine.MonoBehaviour: coroutines and Invoke; the messages are sent by PlayerLoop.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new System.NullReferenceException("routine is null");
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			PlayerLoop.sCoroutines.Add(co);
			co.Resume();	// 最初の yield までは今すぐ進む
			return co;
		}
		public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, routine); }
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this); }

		// time 秒 (スケール時間) 後に名前のメソッドを呼ぶ
		public void Invoke(string methodName, float time) { PlayerLoop.sInvokes.Add(new PlayerLoop.Delayed(this, methodName, Time.time + time)); }
	}
}
