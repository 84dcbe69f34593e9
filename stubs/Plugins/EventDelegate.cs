// Stand-in for NGUI's EventDelegate: a callback kept in a list and run when the list is executed.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback callback)
	{
		mCallback = callback;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
		}
	}

	// A callback already in the list is not added twice.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].mCallback == callback)
			{
				return list[i];
			}
		}
		EventDelegate add = new EventDelegate(callback);
		list.Add(add);
		return add;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null)
			{
				list[i].Execute();
			}
		}
	}
}
