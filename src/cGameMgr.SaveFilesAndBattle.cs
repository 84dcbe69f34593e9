/*
 * Persists small settings files next to the application folder and loads the disc and data tables
 * that other code matches media against. The music list, the opened-CD list and the key
 * configuration are each stored as a UInt32 version followed by their data; the two lists use the
 * length-prefixed UInt32 arrays produced by Write and read by Load. LoadTrackInfo fills
 * mCD_Track_InfoList and mDD_DataList, which ReadSoundInfo, SearchCDData, SearchDDData and the two
 * getters then read, so it has to run before them. SearchDDData marks matched slots in dd_ok, and
 * ChkDDData later reports entries whose slots are all marked. The class also unlocks train sets,
 * looks up table entries, keeps three battle-point counters, starts and stops battle checkers,
 * wraps fade helpers, and runs startup in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public partial class cGameMgr : SingletonMonoBehaviour<cGameMgr>
{
	/// <summary>
	/// Writes MusicList.dat with version 1 followed by the list. If the list does not hold exactly
	/// 14 entries, it is reset with InitMusicList and the reset list is written, but false is
	/// returned. Any exception also returns false.
	/// </summary>
	public bool SaveMusic()
	{
		bool bSave = true;
		try
		{
			FileStream fs = File.Create(GetAppPath()+ "/MusicList.dat");
			BinaryWriter bw = new BinaryWriter(fs);
			if (SaveMusicList.Count != 14) 
			{
				bSave = false;
				InitMusicList();
			}
			UInt32 ver = 1;
			bw.Write(ver);
			this.Write(bw, SaveMusicList.ToArray());
			bw.Flush();
			bw.Close();
			fs.Close();
		}
		catch
		{
			bSave = false;
		}
		return bSave;
	}
	/// <summary>
	/// Reads back the file that SaveMusic writes. The version word is read but not checked. A read
	/// error leaves the list empty, and a missing file is created from the current list. Any count
	/// other than 14 is then logged, reset and saved; for example, a file with 10 entries logs
	/// "SaveMusicList Err 10". The method always returns true.
	/// </summary>
	public bool LoadMusic()
	{
		if (Loader.FileChk(GetAppPath() + "/MusicList.dat"))
		{
			FileStream fs = null;
			try
			{
				fs = File.OpenRead(GetAppPath() + "/MusicList.dat");
				BinaryReader br = new BinaryReader(fs);
				UInt32 ver = br.ReadUInt32();
				SaveMusicList.Clear();
				SaveMusicList.AddRange(Load(br));
				br.Close();
				fs.Close();
			}
			catch
			{
				if (fs != null)
				{
					fs.Close();
				}
				SaveMusicList.Clear();
			}
		}
		else
		{
			SaveMusic();
		}
		if (SaveMusicList.Count != 14) 
		{
			Debug.LogError("SaveMusicList Err "+SaveMusicList.Count);
			InitMusicList();
			SaveMusic();
		}
		return true;
	}
	/// <summary>
	/// Ignores CD numbers that are already present. Each new number rewrites the whole file at
	/// once.
	/// </summary>
	public void AddAudioCD(UInt32 cd_no)
	{
		if (IsAudioCD(cd_no))
		{
			return;
		}
		OpenCDList.Add(cd_no);
		SaveAudioCD();
	}
	/// <summary>
	/// Linear search, so the cost grows with the number of opened CDs.
	/// </summary>
	public bool IsAudioCD(UInt32 cd_no)
	{
		for (int i = 0;i < OpenCDList.Count;i++)
		{
			if (OpenCDList[i] == cd_no)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Uses the same version-1, length-prefixed format as SaveMusic, in OpenCDList.dat.
	/// </summary>
	public bool SaveAudioCD()
	{
		bool bSave = true;
		try
		{
			FileStream fs = File.Create(GetAppPath()+ "/OpenCDList.dat");
			BinaryWriter bw = new BinaryWriter(fs);
			UInt32 ver = 1;
			bw.Write(ver);
			this.Write(bw, OpenCDList.ToArray());
			bw.Flush();
			bw.Close();
			fs.Close();
		}
		catch
		{
			bSave = false;
		}
		return bSave;
	}
	/// <summary>
	/// Unlike LoadMusic, this has no try block, so an exception from a short or damaged file
	/// reaches the caller. A missing file is created from the current list.
	/// </summary>
	public bool LoadAudioCD()
	{
		if (Loader.FileChk(GetAppPath() + "/OpenCDList.dat"))
		{
			FileStream fs = File.OpenRead(GetAppPath() + "/OpenCDList.dat");
			BinaryReader br = new BinaryReader(fs);
			UInt32 ver = br.ReadUInt32();
			OpenCDList.Clear();
			OpenCDList.AddRange(Load(br));
			br.Close();
			fs.Close();
		}
		else
		{
			SaveAudioCD();
		}
		return true;
	}

	/// <summary>
	/// Version 2 layout: six key codes as UInt32 in a fixed order, then the check, X and Y axis
	/// flag words. LoadKeyConfig reads these in the same order, so both methods must change
	/// together.
	/// </summary>
	public bool SaveKeyconfig()
	{
		bool bSave = true;
		try
		{
			FileStream fs = File.Create(GetAppPath()+ "/Keyconfig.dat");
			BinaryWriter bw = new BinaryWriter(fs);
			UInt32 ver = 2;
			bw.Write(ver);
			bw.Write((UInt32)mKeyData[0].SpeedUp);
			bw.Write((UInt32)mKeyData[0].Breake);
			bw.Write((UInt32)mKeyData[0].EBreake);
			bw.Write((UInt32)mKeyData[0].LDrift);
			bw.Write((UInt32)mKeyData[0].RDrift);
			bw.Write((UInt32)mKeyData[0].StartKey);
			bw.Write(Axis_ChkFlg.GetFlg());
			bw.Write(Axis_XFlg.GetFlg());
			bw.Write(Axis_YFlg.GetFlg());
			bw.Flush();
			bw.Close();
			fs.Close();
		}
		catch
		{
			bSave = false;
		}
		return bSave;
	}

	/// <summary>
	/// A version 1 file ends after the six keys, so the axis settings are reset to defaults. In
	/// version 2, bits 0 to 2 of each flag word set axes 0 to 2. For example, flg = 5 (binary 101)
	/// enables the check for axes 0 and 2 and disables it for axis 1. A read error returns false,
	/// but any keys assigned before the error stay changed. A missing file is written from the
	/// current settings, and that write's result is returned.
	/// </summary>
	public bool LoadKeyConfig()
	{
		if (Loader.FileChk(GetAppPath() + "/Keyconfig.dat"))
		{
			try
			{
				FileStream fs = File.OpenRead(GetAppPath() + "/Keyconfig.dat");
				BinaryReader br = new BinaryReader(fs);
				UInt32 ver = br.ReadUInt32();
				mKeyData[0].SpeedUp = (KeyCode)br.ReadUInt32();
				mKeyData[0].Breake = (KeyCode)br.ReadUInt32();
				mKeyData[0].EBreake = (KeyCode)br.ReadUInt32();
				mKeyData[0].LDrift = (KeyCode)br.ReadUInt32();
				mKeyData[0].RDrift = (KeyCode)br.ReadUInt32();
				mKeyData[0].StartKey = (KeyCode)br.ReadUInt32();

				if (ver >= 2)
				{
					UInt32 flg = br.ReadUInt32();
					UInt32 xflg = br.ReadUInt32();
					UInt32 yflg = br.ReadUInt32();

					for (int i = 0;i < 3;i++)
					{
						SetAxisChk(i,((flg&(1<<i)) > 0));
						SetAxisX(i,((xflg&(1<<i)) > 0));
						SetAxisY(i,((yflg&(1<<i)) > 0));
					}
				}
				else
				{
					InitAxisConfig();
				}
				br.Close();
				fs.Close();

				return true;
			}
			catch
			{
			}

			return false;
		}
		else
		{
			return SaveKeyconfig();
		}

	}

	/// <summary>
	/// Reads DataPath + "disk_info_ss.bin". ReadChar decodes a single character with the reader's
	/// default UTF-8 encoding, and the result is used as a small integer. If a version above zero
	/// is already loaded and matches the file's version, the lists are left as they are. Otherwise
	/// the file holds an Int16 count of CD entries, each with a character track count, one Int16
	/// time per track and an Int16 total. After that comes an Int16 count of data entries, each
	/// with a track count, a data_type character and one UInt32 size per track. On an exception the
	/// error is logged and false is returned, and the lists may be partly filled.
	/// </summary>
	public bool LoadTrackInfo()
	{
		try
		{
			FileStream fs = File.OpenRead(cGameMgr.Instance.DataPath+"disk_info_ss.bin");
			BinaryReader br = new BinaryReader(fs);
			Int32 ver = br.ReadChar();
			if (TrackInfoVer > 0 && (ver == TrackInfoVer))
			{
				br.Close();
				fs.Close();
				return true;
			}
			TrackInfoVer = ver;
			mCD_Track_InfoList.Clear();
			mDD_DataList.Clear();
			Int16 cnt = br.ReadInt16();
			for (int i = 0;i < cnt;i++)
			{
				CD_Track_Info cdi = new CD_Track_Info();
				Int32 track = br.ReadChar();
				// Create is called with the track count before track_time is indexed up to that
				// count.
				cdi.Create(track);
				for (int j = 0;j < track;j++)
				{
					cdi.track_time[j] = br.ReadInt16();
				}
				cdi.total_time = br.ReadInt16();
				mCD_Track_InfoList.Add(cdi);
			}
			cnt = br.ReadInt16();
			for (int i = 0;i < cnt;i++)
			{
				DD_Data dd = new DD_Data();
				Int32 track = br.ReadChar();
				dd.Create(track);
				dd.data_type = br.ReadChar();
				for (int j = 0;j < track;j++)
				{
					dd.size[j] = br.ReadUInt32();
				}
				mDD_DataList.Add(dd);
			}
			br.Close();
			fs.Close();
			return true;
		}
		catch
		{
			Debug.LogError("ReadTrackInfo Err!!");
		}
		return false;
	}

	/// <summary>
	/// Checks the sound-info files for disc indices 0, 1, 14, 15 and 16, depending on which music
	/// flags mSaveData reports. The RS flag covers two discs. The results are ignored.
	/// </summary>
	void SoundFileChk()
	{
		if (mSaveData.IsLSMusic())
		{
			ReadSoundInfo(0);
		}
		if (mSaveData.IsBSMusic())
		{
			ReadSoundInfo(1);
		}
		if (mSaveData.IsCSMusic())
		{
			ReadSoundInfo(14);
		}
		if (mSaveData.IsRSMusic())
		{
			ReadSoundInfo(15);
			ReadSoundInfo(16);
		}
	}

	/// <summary>
	/// The file name uses a two-digit disc number, so cd_no 1 gives "Sound01Info.dat". After a
	/// 10-byte header, the track count, each track time and the total time must equal the entry in
	/// mCD_Track_InfoList. Then a length byte and Encry.ReadEncryPath must succeed. Any mismatch
	/// deletes the file and returns false. If the list has no entry at cd_no, the index throws, the
	/// catch returns false, and the file is kept.
	/// </summary>
	bool ReadSoundInfo(int cd_no)
	{
		try
		{
			string path = GetAppPath() + "/Sound" + cd_no.ToString("D02") + "Info.dat";
			if (!File.Exists(path))
			{
				return false;
			}
			FileStream fs = File.OpenRead(path);
			BinaryReader br = new BinaryReader(fs);
			br.ReadBytes(10);
			if (br.ReadInt32() != mCD_Track_InfoList[cd_no].track_cnt)
			{
				br.Close();
				fs.Close();
				File.Delete(path);
				return false;
			}
			for (int i = 0;i < mCD_Track_InfoList[cd_no].track_cnt;i++)
			{
				if (br.ReadInt32() != mCD_Track_InfoList[cd_no].track_time[i])
				{
					br.Close();
					fs.Close();
					File.Delete(path);
					return false;
				}
			}
			if (br.ReadInt32() != mCD_Track_InfoList[cd_no].total_time)
			{
				br.Close();
				fs.Close();
				File.Delete(path);
				return false;
			}
			byte len = br.ReadByte();
			if (!Encry.ReadEncryPath(br,len))
			{
				br.Close();
				fs.Close();
				File.Delete(path);
				return false;
			}
			br.Close();
			fs.Close();
			return true;
		}
		catch
		{}
		return false;
	}


	/// <summary>
	/// Writes an Int32 element count followed by each value. Load reads the same layout.
	/// </summary>
	void Write(BinaryWriter bw, UInt32[] p)
	{
		bw.Write(p.Length);
		for (int i = 0;i < p.Length;i++)
		{
			bw.Write(p[i]);
		}
		p = null;
	}
	/// <summary>
	/// A negative count makes the array allocation throw, and a short stream throws while reading.
	/// LoadMusic catches both of these.
	/// </summary>
	UInt32[] Load(BinaryReader br)
	{
		UInt32[] result;
		Int32 size = br.ReadInt32();
		result = new UInt32[size];
		for (int i = 0;i < size;i++)
		{
			result[i] = br.ReadUInt32();
		}
		return result;
	}

	/// <summary>
	/// Returns the index of the first entry whose IsCD matches the given tracks, or -1 if none
	/// does.
	/// </summary>
	public int SearchCDData(List<CDDA> cdda)
	{
		for (int i = 0;i < mCD_Track_InfoList.Count;i++)
		{
			if (mCD_Track_InfoList[i].IsCD(cdda))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Compares the file length with every slot not yet matched, in every entry. One file can
	/// therefore mark slots in several entries; a 1000-byte file marks each unmatched slot whose
	/// expected size is 1000. Returns true if at least one slot was marked.
	/// </summary>
	public bool SearchDDData(System.IO.FileInfo p)
	{
		bool bRet = false;
		for (int i = 0;i < mDD_DataList.Count;i++)
		{
			for (int j = 0;j < mDD_DataList[i].data_cnt;j++)
			{
				if (mDD_DataList[i].dd_ok[j])
				{
					continue;
				}

				if (mDD_DataList[i].size[j] == p.Length)
				{
					mDD_DataList[i].dd_ok[j] = true;
					bRet = true;
				}
			}
		}
		return bRet;
	}

	/// <summary>
	/// Returns the data_type of the first entry that is not yet open and has all its slots matched,
	/// and marks it open so that the next call moves on to other entries. An entry with data_cnt 0
	/// qualifies at once, because 0 &gt;= 0. Returns -1 when no entry qualifies.
	/// </summary>
	public int ChkDDData()
	{
		for (int i = 0;i < mDD_DataList.Count;i++)
		{
			if (mDD_DataList[i].is_open)
			{
				continue;
			}
			int cnt = 0;
			for (int j = 0;j < mDD_DataList[i].data_cnt;j++)
			{
				if (mDD_DataList[i].dd_ok[j])
				{
					cnt++;
				}
			}
			if (cnt >= mDD_DataList[i].data_cnt)
			{
				mDD_DataList[i].is_open = true;
				return mDD_DataList[i].data_type;
			}
		}
		return -1;
	}
	/// <summary>
	/// Logs the error and returns null for an out-of-range index, so callers must check for null.
	/// </summary>
	public CD_Track_Info GetCD_Data(int index)
	{
		if (index < 0 || index >= mCD_Track_InfoList.Count)
		{
			Debug.LogError("NoCDData!! "+index);
			return null;
		}
		return mCD_Track_InfoList[index];
	}
	public DD_Data GetDD_Data(int index)
	{
		if (index < 0 || index >= mDD_DataList.Count)
		{
			Debug.LogError("NoDDData!! "+index);
			return null;
		}
		return mDD_DataList[index];
	}

	/// <summary>
	/// Calls UseTrain and then OpenTrain for each train in this set, then saves once with Save(). A
	/// train can appear in more than one set.
	/// </summary>
	public void OpenLSChara()
	{
		mSaveData.UseTrain(Define.eOrg.JR223);
		mSaveData.OpenTrain(Define.eOrg.JR223);

		mSaveData.UseTrain(Define.eOrg.H7001);
		mSaveData.OpenTrain(Define.eOrg.H7001);

		mSaveData.UseTrain(Define.eOrg.Arban21000R);
		mSaveData.OpenTrain(Define.eOrg.Arban21000R);

		mSaveData.UseTrain(Define.eOrg.K800);
		mSaveData.OpenTrain(Define.eOrg.K800);

		mSaveData.UseTrain(Define.eOrg.H2300);
		mSaveData.OpenTrain(Define.eOrg.H2300);

		mSaveData.UseTrain(Define.eOrg.K80);
		mSaveData.OpenTrain(Define.eOrg.K80);

		mSaveData.UseTrain(Define.eOrg.AE86);
		mSaveData.OpenTrain(Define.eOrg.AE86);

		mSaveData.UseTrain(Define.eOrg.Deki);
		mSaveData.OpenTrain(Define.eOrg.Deki);

		Save();
	}

	public void OpenBSChara()
	{
		mSaveData.UseTrain(Define.eOrg.KQ2199);
		mSaveData.OpenTrain(Define.eOrg.KQ2199);

		mSaveData.UseTrain(Define.eOrg.KQ21XX);
		mSaveData.OpenTrain(Define.eOrg.KQ21XX);

		mSaveData.UseTrain(Define.eOrg.H7001);
		mSaveData.OpenTrain(Define.eOrg.H7001);

		mSaveData.UseTrain(Define.eOrg.K8000);
		mSaveData.OpenTrain(Define.eOrg.K8000);

		mSaveData.UseTrain(Define.eOrg.Arban21000R);
		mSaveData.OpenTrain(Define.eOrg.Arban21000R);

		mSaveData.UseTrain(Define.eOrg.H8008);
		mSaveData.OpenTrain(Define.eOrg.H8008);

		Save();
	}

	public void OpenCSChara()
	{
		mSaveData.UseTrain(Define.eOrg.JR2000);
		mSaveData.OpenTrain(Define.eOrg.JR2000);

		mSaveData.UseTrain(Define.eOrg.KQ21XX);
		mSaveData.OpenTrain(Define.eOrg.KQ21XX);

		mSaveData.UseTrain(Define.eOrg.Rapit);
		mSaveData.OpenTrain(Define.eOrg.Rapit);

		mSaveData.UseTrain(Define.eOrg.H9000);
		mSaveData.OpenTrain(Define.eOrg.H9000);

		mSaveData.UseTrain(Define.eOrg.H2800);
		mSaveData.OpenTrain(Define.eOrg.H2800);

		mSaveData.UseTrain(Define.eOrg.K80);
		mSaveData.OpenTrain(Define.eOrg.K80);

		Save();
	}

	/// <summary>
	/// For T50000 the two calls run in the opposite order from the rest of the set.
	/// </summary>
	public void OpenRSChara()
	{
		mSaveData.OpenTrain(Define.eOrg.T50000);
		mSaveData.UseTrain(Define.eOrg.T50000);

		mSaveData.UseTrain(Define.eOrg.Mu2000);
		mSaveData.OpenTrain(Define.eOrg.Mu2000);

		mSaveData.UseTrain(Define.eOrg.Pano);
		mSaveData.OpenTrain(Define.eOrg.Pano);

		mSaveData.UseTrain(Define.eOrg.T200);
		mSaveData.OpenTrain(Define.eOrg.T200);

		mSaveData.UseTrain(Define.eOrg.DRC);
		mSaveData.OpenTrain(Define.eOrg.DRC);

		Save();
	}

	/// <summary>
	/// Returns the first matching entry, or null without logging anything.
	/// </summary>
	public TrainTbl SearchTrainTbl(Define.eOrg org)
	{
		for (int i = 0;i < mTrainTbl.Count;i++)
		{
			if (mTrainTbl[i].Org == org)
			{
				return (mTrainTbl[i]);
			}
		}
		return null;
	}

	public StoryTbl SearchStoryTbl(Define.eStory story)
	{
		for (int i = 0;i < mStoryTbl.Count;i++)
		{
			if (mStoryTbl[i].Story == story)
			{
				return (mStoryTbl[i]);
			}
		}
		return null;
	}

	/// <summary>
	/// Sums the MusicList counts of all entries before the matching story. With entries holding 3
	/// and 2 tracks, the third story gets index 5. An unknown story returns the total count of all
	/// entries.
	/// </summary>
	public int GetStoryBGMIndex(Define.eStory story)
	{
		int ret = 0;
		for (int i = 0;i < mStoryTbl.Count;i++)
		{
			if (mStoryTbl[i].Story == story)
			{
				return (ret);
			}
			ret += mStoryTbl[i].MusicList.Count;
		}
		return ret;
	}

	/// <summary>
	/// Logs the missing type and index pair before returning null.
	/// </summary>
	public SysMsgTbl SearchSysMsg(int type, int index)
	{
		for (int i = 0;i < mSysMsgTbl.Count;i++)
		{
			if (mSysMsgTbl[i].Type == type && mSysMsgTbl[i].Index == index)
			{
				return (mSysMsgTbl[i]);
			}
		}
		Debug.LogError("No MsgTbl "+type+" "+index);
		return null;
	}
	/// <summary>
	/// Indexes Msg by the current Langage and returns an empty string when no entry matches.
	/// </summary>
	public string SearchSysMsgString(int type,int index)
	{
		SysMsgTbl tbl = SearchSysMsg(type,index);
		if (tbl != null)
		{
			return tbl.Msg[Langage];
		}
		return "";
	}

	/// <summary>
	/// BtlPoint holds three counters, and all the accessors below limit the index to 0 to 2.
	/// </summary>
	public void InitBtlPoint()
	{
		for (int i = 0;i < 3;i++)
		{
			BtlPoint[i] = 0;
		}
	}
	/// <summary>
	/// An index out of range is ignored without any message.
	/// </summary>
	public void SetBtlPoint(int index, int p)
	{
		if (index < 0 || index >= 3)
		{
			return;
		}
		BtlPoint[index] = p;
	}
	public void AddBtlPoint(int index, int p)
	{
		if (index < 0 || index >= 3)
		{
			return;
		}
		BtlPoint[index] += p;
	}
	/// <summary>
	/// Returns false for an index out of range and otherwise checks whether the counter has reached
	/// p.
	/// </summary>
	public bool ChkBtlPoint(int index, int p)
	{
		if (index < 0 || index >= 3)
		{
			return false;
		}
		return BtlPoint[index] >= p;
	}
	/// <summary>
	/// Stars are added only in free-run mode, when flag 2 is set, flag 16 is clear and TrainUI
	/// exists.
	/// </summary>
	public void AddFreeModePoint(int point,TimeGetBonus.eTimeGet eget)
	{
		if (!IsFreeRunMode())
		{
			return;
		}
		if (!FlgChk(2))
		{
			return;
		}
		if (FlgChk(16))
		{
			return;
		}
		if (TrainUI!= null)
		{
			TrainUI.AddStar(point,eget);
		}
	}

	/// <summary>
	/// Resets the points, sets WinTrain to -1 and sets manager flag 6. It then starts the first
	/// checker in the event, station and CPU lists.
	/// </summary>
	public void BtlStart()
	{
		if (mLiveSplit != null)
		{
			mLiveSplit.StartBtl();
		}
		InitBtlPoint();
		WinTrain = -1;
		SetMgrFlg(6,true);
		if (mComicMgr.mScriptEngine.mEventCheckerMgr.mEventCheckerList.Count > 0)
		{
			mComicMgr.mScriptEngine.mEventCheckerMgr.mEventCheckerList[0].ChkStart();
		}
		// Among the rain checkers, only the first one whose EventData has rail_no above 0 is
		// started.
		if (mComicMgr.mScriptEngine.mRainCheckerMgr.mEventCheckerList.Count > 0)
		{
			for (int i = 0;i < mComicMgr.mScriptEngine.mRainCheckerMgr.mEventCheckerList.Count;i++)
			{
				if (mComicMgr.mScriptEngine.mRainCheckerMgr.mEventCheckerList[i].EventData != null &&
				    mComicMgr.mScriptEngine.mRainCheckerMgr.mEventCheckerList[i].EventData.rail_no > 0) 
				{
					mComicMgr.mScriptEngine.mRainCheckerMgr.mEventCheckerList[i].ChkStart();
					break;
				}
			}
		}
		if (mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList.Count > 0)
		{
			mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList[0].ChkStart();
		}
		if (mComicMgr.mScriptEngine.mCpuCheckerMgr.mEventCheckerList.Count > 0)
		{
			mComicMgr.mScriptEngine.mCpuCheckerMgr.mEventCheckerList[0].ChkStart();
		}
	}

	/// <summary>
	/// Stops the mLiveSplit object when it is present and sets manager flag 16.
	/// </summary>
	public void BtlEnd()
	{
		if (mLiveSplit != null)
		{
			mLiveSplit.StopBtl();
		}
		SetMgrFlg(16,true);
	}

	/// <summary>
	/// This overload lets a caller yield until mFade finishes loading the sprite from the named
	/// bundle.
	/// </summary>
	public IEnumerator ChangeFadeSprite(string ab_name, string sprite_name)
	{
		yield return StartCoroutine(mFade._ChangeSprite(ab_name, sprite_name));
	}
	public void ChangeFadeSprite(string sprite_name)
	{
		mFade.ChangeSprite(sprite_name);
	}
	public void ChangeFadeBKSprite()
	{
		mFade.SetBKSprite();
	}
	public void ChangeFadeWhiteSprite()
	{
		mFade.SetWhiteSprite();
	}

	public void ActiveURLMgr()
	{
		mLoadURLMgr.gameObject.SetActive(true);
	}
	public void DeActiveURLMgr()
	{
		mLoadURLMgr.gameObject.SetActive(false);
	}

	/// <summary>
	/// Creates the template only once and keeps it inactive. GetTrainAura clones it.
	/// </summary>
	public void CreateTrainAura()
	{
		if (mTrainAura == null)
		{
			mTrainAura = CreateObject("Prefab/TrainAura", transform).GetComponent<TrainAura>();
			mTrainAura.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each clone is recorded in CreatedTrainAura and placed on the body's BodyPos transform.
	/// </summary>
	public TrainAura GetTrainAura(TrainBody body)
	{
		CreateTrainAura();
		TrainAura ret = this.MgrInstantiate<TrainAura>(mTrainAura);
		CreatedTrainAura.Add(ret);
		InitTransform(body.BodyPos.transform,ret.transform);
		return ret;
	}
	/// <summary>
	/// Calls Remove and then DestroyImmediate on each clone still alive, skipping null entries, and
	/// then empties the list.
	/// </summary>
	private void RemovedTrainAura()
	{
		for (int i = 0; i < CreatedTrainAura.Count; i++)
		{
			if (CreatedTrainAura[i] != null)
			{
				CreatedTrainAura[i].Remove();
				DestroyImmediate(CreatedTrainAura[i].gameObject);
			}
			
		}
		CreatedTrainAura.Clear();
	}

	void SetUV()
	{
		m_Fire_UV.Set(cInter.eInter.eFlat, 0, 1f, 0.8f);
		m_Fire_UV.SetLoop(true);
	}

	
	/// <summary>
	/// Is2000Btl and Is8200Btl below test SelectStory and ignore GameMode.
	/// </summary>
	public bool IsStoryMode()
	{
		return (GameMode == MenuModeSelect._MenuMode.eStory);
	}
	public bool Is2000Btl()
	{
		if ((SelectStory == Define.eStory.eLS))
		{
			return true;
		}
		if (SelectStory == Define.eStory.eE233)
		{
			return true;
		}
		if (SelectStory == Define.eStory.eTQ5000)
		{
			return true;
		}
		if (SelectStory == Define.eStory.eTQ300)
		{
			return true;
		}
		return false;
	}
	public bool Is8200Btl()
	{
		if (SelectStory == Define.eStory.eTQ5050)
		{
			return true;
		}
		if (SelectStory == Define.eStory.eTQ8500)
		{
			return true;
		}
		if (SelectStory == Define.eStory.eTQ8500Last)
		{
			return true;
		}
		return false;
	}

	public bool IsFreeRunMode()
	{
		return (GameMode == MenuModeSelect._MenuMode.eFreeRun);
	}
	public bool IsMusiumMode()
	{
		return (GameMode == MenuModeSelect._MenuMode.eMusium);
	}

	/// <summary>
	/// Removes the last path segment of Application.dataPath, so "C:/Game/Run_Data" becomes
	/// "C:/Game". The result has no trailing slash, which is why callers add "/" before file names.
	/// </summary>
	public string GetAppPath()
	{
		string appPath = Application.dataPath;
		int pos = appPath.LastIndexOf("/");
		return appPath.Remove(pos);
	}

	/// <summary>
	/// DataPath ends with a slash, so LoadTrackInfo appends the file name to it directly. The
	/// InGameData, ScreenShot and Record folders are created if they are missing.
	/// </summary>
	public void InitDataPath()
	{
		DataPath = Application.dataPath;
		int pos = DataPath.LastIndexOf("/");
		DataPath = DataPath.Remove(pos);
		DataPath += "/InGameData/";
		if (!Directory.Exists(DataPath))
		{
			Directory.CreateDirectory(DataPath);
		}

		if (!Directory.Exists(GetAppPath() + "/ScreenShot/"))
		{
			Directory.CreateDirectory(GetAppPath() + "/ScreenShot/");
		}
		if (!Directory.Exists(GetAppPath() + "/Record/"))
		{
			Directory.CreateDirectory(GetAppPath() + "/Record/");
		}

	}

	/// <summary>
	/// Seeds Random from the current millisecond, which gives one of only 1000 seeds.
	/// </summary>
	void Awake()
	{
		UnityEngine.Random.InitState(DateTime.Now.Millisecond);

		// Caches shader property IDs in Define's static fields so other code can set material
		// values without string lookups.
		Define.Shader_Per = Shader.PropertyToID("_Per");
		Define.Shader_MainTex = Shader.PropertyToID("_MainTex");
		Define.Shader_Color = Shader.PropertyToID("_Color");
		Define.Shader_AlphaColor = Shader.PropertyToID("_AlphaColor");
		Define.Shader_Noise = Shader.PropertyToID("_Noise");
		Define.Shader_BlockNoise = Shader.PropertyToID("_BlockNoise");
		Define.Shader_Gritch = Shader.PropertyToID("_Glitch");
		Define.Shader_EffTime = Shader.PropertyToID("_EffTime");
		Define.Shader_EmissionColor = Shader.PropertyToID("_EmissionColor");
		Define.Shader_EmissionMap = Shader.PropertyToID("_EmissionMap");
		Define.Shader_SpeColor = Shader.PropertyToID("_SpecColor");
		Define.Shader_RenderTex = Shader.PropertyToID("_RenderTex");
		Define.Shader_TexPos = Shader.PropertyToID("_TexPos");
		Define.Shader_TintColor = Shader.PropertyToID("_TintColor");
		Define.Shader_MaskTex = Shader.PropertyToID("_MaskTex");
		Define.Shader_Cutoff = Shader.PropertyToID("_Cutoff");
		Define.Shader_Glossiness = Shader.PropertyToID("_Glossiness");
		Define.Shader_BumpMap = Shader.PropertyToID("_BumpMap");
		Define.Shader_BumpScale = Shader.PropertyToID("_BumpScale");
		Define.Shader_Cull = Shader.PropertyToID("_Cull");
		Define.Shader_SrcBlend = Shader.PropertyToID("_SrcBlend");
		Define.Shader_DstBlend = Shader.PropertyToID("_DstBlend");
		Define.Shader_ZWrite = Shader.PropertyToID("_ZWrite");
		Define.Shader_DissolveMaskInvert = Shader.PropertyToID("_DissolveMaskInvert");
		Define.Shader_DissolveMaskBoundsMin = Shader.PropertyToID("_DissolveMaskBoundsMin");
		Define.Shader_DissolveMaskBoundsMax = Shader.PropertyToID("_DissolveMaskBoundsMax");
		Define.Shader_DissolveMaskTRS = Shader.PropertyToID("_DissolveMaskTRS");

		Define.RGBSplitSize = Shader.PropertyToID("_SplitSize");

		// トゥーンシェーダー用定数
		Define.Shader_Toon_B_Cutout = Shader.PropertyToID("_N_F_CO");
		Define.Shader_Toon_B_SelfLit = Shader.PropertyToID("_N_F_SL");
		Define.Shader_Toon_B_Ref = Shader.PropertyToID("_N_F_R");
		Define.Shader_Toon_Cutout = Shader.PropertyToID("_Cutout");
		Define.Shader_Toon_Cutout_AlphaBase = Shader.PropertyToID("_AlphaBaseCutout");
		Define.Shader_Toon_Light_Intensity = Shader.PropertyToID("_EnvironmentalLightingIntensity");
		Define.Shader_Toon_SelfLit_Intensity = Shader.PropertyToID("_SelfLitIntensity");
		Define.Shader_Toon__SelfShadowHardness = Shader.PropertyToID("_SelfShadowHardness");
		Define.Shader_Toon_Ref_Intensity = Shader.PropertyToID("_ReflectionIntensity");
		Define.Shader_Toon_Ref_Roughtness = Shader.PropertyToID("_ReflectionRoughtness");
		Define.Shader_Toon_Ref_Metalic = Shader.PropertyToID("_RefMetallic");

		Define.FireRGB_R = Shader.PropertyToID("_R");
		Define.FireRGB_G = Shader.PropertyToID("_G");
		Define.FireRGB_B = Shader.PropertyToID("_B");

		Define.SCROOL_X1 = Shader.PropertyToID("_ScrollX");
		Define.SCROOL_X2 = Shader.PropertyToID("_ScrollX2");
		Define.SCROOL_Y1 = Shader.PropertyToID("_ScrollY");
		Define.SCROOL_Y2 = Shader.PropertyToID("_ScrollY2");

		ScreenMax = 1;
		// Paths must be set before Load, LoadOption and the checks below run.
		InitDataPath();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		MgrUpdatePer.Set(1f);

		Application.targetFrameRate = 60;

		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;

		MasterBGMVol.Set(0.7f);	// 初期は70%
		MasterSEVol.Set(0.7f);	// 初期は70%
		BGMVol.Set(1);
		SEVol.Set(1);
		RainVol.Set(1);
		Humikiri_Vol.Set(1f);

		ResoRefIndex = 2;
		DrawDistanceIndex = 2;

		ChkVerPath();
		ChkModFile();
		ChkKB();
		ChkShojaku();

		Load();
		LoadOption();

		if (mDLTbl == null)
		{
			mDLTbl = new FileTbl();
		}
		mDLTbl.Init();

		mLoadingBar.gameObject.SetActive(true);
		mLoadingBar.Set(0f, 0f);

		MgrFlg.Init();
		UpdateMasterVol(true);

		SetUV();

		SetClashCamOffset(0f,0f,50f);

		// The object kept across scene loads is the parent when there is one and this object
		// otherwise.
		if (RootGameObject == null)
		{
			RootGameObject = (transform.parent != null) ? transform.parent.gameObject : null;
			if (RootGameObject == null)
			{
				RootGameObject = this.gameObject;
			}
		}
		DontDestroyOnLoad(RootGameObject);

		mFade.Init();
		mFade.ShowLoading();

		TrainUpdate = true;

		if (mRailPosChecker == null)
		{
			mRailPosChecker = CreateObject("Prefab/RailPosChecker", transform).GetComponent<RailPosChecker>();
			mRailPosChecker.gameObject.SetActive(false);
		}

		mListener.enabled = false;
		// The rest of startup continues in the _Awake coroutine.
		StartCoroutine(_Awake());
	}

	/// <summary>
	/// Player 2 defaults are applied only if mKeyData has a second entry. The axis settings are
	/// always reset.
	/// </summary>
	public void InitKeyData()
	{
		mKeyData[0].Set1P();
		if (mKeyData.Length > 1)
		{
			mKeyData[1].Set2P();
		}
		InitAxisConfig();
	}
}
