// Stand-in for Unity's UnityEngine.Behaviour: a component that can be switched on and off (OnEnable/OnDisable).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		[System.NonSerialized] internal bool mOn;	// OnEnable を送った (OnDisable はまだ)

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (!mAwoken || mDestroyed || !gameObject.activeInHierarchy) return;
				PlayerLoop.SetOn(this, value);
			}
		}
		public bool isActiveAndEnabled { get { return mEnabled && mAwoken && !mDestroyed && gameObject.activeInHierarchy; } }
	}
}
