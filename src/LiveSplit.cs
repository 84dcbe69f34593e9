/*
 * Keeps per-slot run timing flags and counters. LiveSplit holds seven slots created by Create and
 * routes every call to the one chosen by BtlIndex, ignoring an index out of range. UpdateTime adds
 * game time between story start and story end, and battle time only while a battle has also
 * started and not ended. Create must run before the other methods.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Fields stay in declaration order, four int flags then four float counters.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class AutoSplitter
{
	/// <summary>
	/// The four flags are set to 1 when their event happens, and Init sets them back to 0.
	/// </summary>
	public	int			StoryStart;
	public	int			BtlStart;
	public	int			BtlEnd;
	public	int			StoryEnd;
	public	float		GameFrame;
	public	float		RealTime;
	public	float		BtlFrame;
	public	float		BtlTime;

	public AutoSplitter()
	{
		Init();
	}
	public void Init()
	{
		StoryStart	= 0;
		BtlStart	= 0;
		BtlEnd		= 0;
		StoryEnd	= 0;
		GameFrame	= 0;
		RealTime	= 0;
		BtlFrame	= 0;
		BtlTime		= 0;
	}
}

[System.Serializable]
public class LiveSplit{

	public long				ScanPlz		= 2305985947956687616;
	public	int				BtlIndex;
	public AutoSplitter[]	mSplitter;

	public void Create()
	{
		mSplitter = new AutoSplitter[7];
		for(int i = 0;i < 7;i++)
		{
			mSplitter[i] = new AutoSplitter();
		}
	}

	public void StartStory()
	{
		if( BtlIndex < 0 || BtlIndex >= mSplitter.Length){ return;}
		// Starting a story clears all the earlier flags and counters of the slot.
		mSplitter[BtlIndex].Init();
		mSplitter[BtlIndex].StoryStart = 1;
	}
	public void StartBtl()
	{
		if(BtlIndex < 0 || BtlIndex >= mSplitter.Length){ return;}
		mSplitter[BtlIndex].BtlStart = 1;
	}
	public void StopBtl()
	{
		if(BtlIndex < 0 || BtlIndex >= mSplitter.Length){ return;}
		mSplitter[BtlIndex].BtlEnd = 1;
	}
	public void StopStory()
	{
		if(BtlIndex < 0 || BtlIndex >= mSplitter.Length){ return;}
		mSplitter[BtlIndex].StoryEnd = 1;
	}

	public void UpdateTime()
	{
		if(BtlIndex < 0 || BtlIndex >= mSplitter.Length){ return; }

		if(mSplitter[BtlIndex].StoryStart == 0 || mSplitter[BtlIndex].StoryEnd == 1){ return;}
		
		// The frame counts add MgrUpdate, while the time counts add unscaled real time.
		mSplitter[BtlIndex].GameFrame += SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate;
		mSplitter[BtlIndex].RealTime += Time.unscaledDeltaTime;

		if(mSplitter[BtlIndex].BtlStart == 0 || mSplitter[BtlIndex].BtlEnd == 1){ return;}

		mSplitter[BtlIndex].BtlFrame += SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate;
		mSplitter[BtlIndex].BtlTime += Time.unscaledDeltaTime;
	}
}
