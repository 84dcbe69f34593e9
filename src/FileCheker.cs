/*
 * Checks a user-picked folder for known game or audio files and unlocks content through the
 * cGameMgr singleton. Game folders are matched by exact byte sizes of .exe and .Pack files,
 * counted per family into the is_*_cd and is_*_dl fields that OpenGameDir compares with
 * thresholds. Audio folders are matched by track numbers and lengths read from .cda files into the
 * shared cdda list, or by the manager recognizing mp3/ogg/flac files, which sets the is_dd_*
 * flags. Each match ends in OpenAudioCD, which records the disc, opens music in the save data and
 * writes a track info file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

public class FileCheker : MonoBehaviour {
	public Encry	mEncry;
	/// <summary>
	/// Per-family match counts written by ChkGameDir and compared with thresholds in OpenGameDir.
	/// </summary>
	int is_ls_cd;
	int is_bs_cd;
	int is_cs_cd;
	int is_rs_cd;
	int is_ls_dl;
	int is_bs_dl;
	int is_cs_dl;
	int is_rs_dl;
	/// <summary>
	/// Set by the parameterless ChkDDData and read by OpenAudioDir.
	/// </summary>
	bool is_dd_ls_audio;
	bool is_dd_bs_audio;
	bool is_dd_cs_audio;
	bool is_dd_rs_audio;

	public bool OpenAudioFolder(){
		string path = _OpenFolder();
		if (path == null){
			return false;
		}
		return OpenAudioDir(path);
	}

	public bool OpenGameFolder(){
		string path = _OpenFolder();
		if (path == null){
			return false;
		}
		return OpenGameDir(path);
	}

	/// <summary>
	/// Returns the chosen path, or null unless the dialog returns OK; both public openers treat
	/// null as failure.
	/// </summary>
	string _OpenFolder()
	{
		FolderBrowserDialog f = new FolderBrowserDialog();
		if(f.ShowDialog() == DialogResult.OK){
			return f.SelectedPath;
		}
		return null;
	}

	bool OpenAudioDir(string path){
		bool ret = false;
		DirectoryInfo dir = new DirectoryInfo(path);
		// The first file whose name contains .cda, or .mp3/.ogg, picks which check runs over the
		// whole list.
		FileInfo[] info = dir.GetFiles("*.*", SearchOption.TopDirectoryOnly);
		for (int i = 0; i < info.Length; i++)
		{
			if (info[i].Name.Contains(".cda")){
				ChkAudioDisk(info);
				break;
			}else if (info[i].Name.Contains(".mp3") || info[i].Name.Contains(".ogg")){
				ChkDDData(info);
				break;
			}
		}
		// The manager maps the track list to a disc number; a negative result opens nothing.
		if (cdda.Count > 0){
			int cdno = SingletonMonoBehaviour<cGameMgr>.Instance.SearchCDData(cdda);
			if (cdno >= 0){
				OpenAudioCD(cdno);
				ret = true;
			}
		}
		// Each flag opens a fixed disc number (0, 1, 14 or 15); ret is true if anything opened.
		if (is_dd_ls_audio){
			OpenAudioCD(0);
			ret = true;
		}
		if (is_dd_bs_audio){
			OpenAudioCD(1);
			ret = true;
		}
		if (is_dd_cs_audio){
			OpenAudioCD(14);
			ret = true;
		}
		if (is_dd_rs_audio){
			OpenAudioCD(15);
			ret = true;
		}
		return ret;
	}

	bool OpenGameDir(string path){
		bool ret = false;
		FileInfo[] info = SearchFile(path, "*.*");
		for (int i = 0; i < info.Length; i++){
			if (info[i].Name.Contains(".exe")){
				ChkGameDir(info);
				break;
			}
		}

		// Each family unlocks when either counter reaches its threshold; e.g. .exe files of 413184
		// and 1412608 bytes plus a .Pack of 350228659 bytes give is_ls_cd 3, enough for
		// OpenLSChara.
		if (is_ls_cd >= 3 || is_ls_dl >= 3){
			SingletonMonoBehaviour<cGameMgr>.Instance.OpenLSChara();
			ret = true;
		}
		if (is_bs_cd >= 4 || is_bs_dl >= 5){
			SingletonMonoBehaviour<cGameMgr>.Instance.OpenBSChara();
			ret = true;
		}
		if (is_cs_cd >= 3 || is_cs_dl >= 10){
			SingletonMonoBehaviour<cGameMgr>.Instance.OpenCSChara();
			ret = true;
		}
		if (is_rs_cd >= 13 || is_rs_dl >= 13){
			SingletonMonoBehaviour<cGameMgr>.Instance.OpenRSChara();
			ret = true;
		}

		return ret;
	}

	List<CDDA> cdda = new List<CDDA>();

	/// <summary>
	/// Two passes: the first counts .exe files by exact length and notes which families appear; the
	/// second counts .Pack files by exact length only for families seen in the first, so packs
	/// without a matching .exe add nothing.
	/// </summary>
	void ChkGameDir(FileInfo[] info){
		is_ls_cd = 0;
		is_bs_cd = 0;
		is_cs_cd = 0;
		is_rs_cd = 0;
		is_ls_dl = 0;
		is_bs_dl = 0;
		is_cs_dl = 0;
		is_rs_dl = 0;

		bool is_ls = false;
		bool is_bs = false;
		bool is_cs = false;
		bool is_rs = false;
		for (int i = 0; i < info.Length; i++){
			if (info[i].Name.Contains(".exe")){
				if (info[i].Length == 413184 || info[i].Length == 1412608){
					is_ls_cd++;
					is_ls = true;
				}else if (info[i].Length == 1526784){
					is_ls_dl++;
					is_ls = true;
				}else if (info[i].Length == 1511424){
					is_bs_cd++;
					is_bs = true;
				}else if (info[i].Length == 2209280){
					is_bs_dl++;
					is_bs = true;
				}else if (info[i].Length == 1294336){
					is_cs_cd++;
					is_cs = true;
				}else if (info[i].Length == 1338368){
					is_cs_dl++;
					is_cs = true;
				}else if (info[i].Length == 1385472){
					is_rs_cd++;
					is_rs_dl++;
					is_rs = true;
				}
			}
		}
		for (int i = 0; i < info.Length; i++){
			if (info[i].Name.Contains(".Pack")){
				if (is_ls){
					if (info[i].Length == 350228659){
						is_ls_cd++;
					}
					if (info[i].Length == 365564062 || info[i].Length == 568758322){
						is_ls_dl++;
					}
				}
				if (is_bs){
					// From here on a matching pack raises both counters of its family.
					if (info[i].Length == 273011543 || info[i].Length == 187702956 || info[i].Length == 113054909 || info[i].Length == 91632512){
						is_bs_dl++;
						is_bs_cd++;
					}
				}
				if (is_cs){
					// Four of these sizes also appear in the rs list, so such a pack counts for
					// both families when both were seen.
					if (info[i].Length == 211814590 || info[i].Length == 445227742 || info[i].Length == 60372426 ||
					    info[i].Length == 54256969 || info[i].Length == 11011591 || info[i].Length == 4538765 ||
					    info[i].Length == 764540 || info[i].Length == 53924908 || info[i].Length == 626947){
						is_cs_dl++;
						is_cs_cd++;
					}
				}
				if (is_rs){
					if (info[i].Length == 211964241 || info[i].Length == 446896737 || info[i].Length == 60601330 ||
					    info[i].Length == 54256969 || info[i].Length == 11022215 || info[i].Length == 4538765 ||
					    info[i].Length == 1073344 || info[i].Length == 53924908 || info[i].Length == 626947 ||
					    info[i].Length == 1668046 || info[i].Length == 301345560 || info[i].Length == 244381605){
						is_rs_dl++;
						is_rs_cd++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Byte 22 of each .cda file is taken as the track number, and bytes 41 and 42 as seconds and
	/// minutes, giving minutes*60+seconds; e.g. 30 and 4 give 270.
	/// </summary>
	void ChkAudioDisk(FileInfo[] info){
		cdda.Clear();

		for (int i = 0; i < info.Length; i++){
			if (info[i].Name.Contains(".cda")){
				FileStream fs = File.OpenRead(info[i].FullName);
				CDDA data = new CDDA();
				fs.Seek(22, SeekOrigin.Begin);
				data.track = fs.ReadByte();
				fs.Seek(41, SeekOrigin.Begin);
				int sec = fs.ReadByte();
				int min = fs.ReadByte() * 60;
				data.time = min + sec;
				fs.Close();
				cdda.Add(data);
			}
		}
	}

	HashAlgorithm mHash = new SHA512CryptoServiceProvider();
	string GetHash(FileInfo file){
		Debug.Log(file.Name);
		return System.BitConverter.ToString (mHash.ComputeHash(file.OpenRead())).ToLower().Replace ("-", "");
	}

	void ChkDDData(FileInfo[] info){
		is_dd_ls_audio = false;
		is_dd_bs_audio = false;
		is_dd_cs_audio = false;
		is_dd_rs_audio = false;

		bool is_found = false;

		for (int i = 0; i < info.Length; i++){
			if (info[i].Name.Contains(".mp3") || info[i].Name.Contains(".ogg") || info[i].Name.Contains(".flac")){
				if (SingletonMonoBehaviour<cGameMgr>.Instance.SearchDDData(info[i])){
					is_found = true;
				}
			}
		}
		if (is_found){
			ChkDDData();
		}
	}
	/// <summary>
	/// Turns one manager result into flags or a direct disc open, then calls itself again, so it
	/// repeats until cGameMgr.ChkDDData returns a negative value. Results 0 and 5 set several
	/// flags; 52 and 9 open that disc and also run the matching unlock helper.
	/// </summary>
	void ChkDDData(){
		int cdno = SingletonMonoBehaviour<cGameMgr>.Instance.ChkDDData();
		if (cdno < 0){
			return;
		}

		switch (cdno){
		case 0:
			is_dd_ls_audio = true;
			is_dd_bs_audio = true;
			is_dd_cs_audio = true;
			break;
		case 1:
			is_dd_ls_audio = true;
			break;
		case 2:
			is_dd_bs_audio = true;
			break;
		case 3:
			is_dd_cs_audio = true;
			break;
		case 4:
			is_dd_rs_audio = true;
			break;
		case 5:
			is_dd_ls_audio = true;
			is_dd_bs_audio = true;
			is_dd_cs_audio = true;
			is_dd_rs_audio = true;
			break;
		case 52:
			OpenAudioCD(cdno);
			OpenTalritraEFes13();
			break;
		case 9:
			OpenAudioCD(cdno);
			OpenTalritraEuroVol1();
			break;
		default:
			OpenAudioCD(cdno);
			break;
		}
		ChkDDData();
	}
	
	public void OpenAudioCD(int cd_no){
		if (cd_no < 0){
			return;
		}

		SingletonMonoBehaviour<cGameMgr>.Instance.AddAudioCD((uint)cd_no);

		// Every number from 27 up except 52 and 55 is folded to 18, which has no case below and
		// takes the default branch; e.g. 30 becomes 18 and its track file is Sound18Info.dat.
		switch (cd_no){
		case 52:
		case 55:
			break;
		default:
			if (cd_no >= 27){
				cd_no = 18;
			}
			break;
		}

		switch (cd_no){
		case 0:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenLSMusic(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenEuro(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenSme(true);
			break;
		case 1:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenBSMusic(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenEuro(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenSme(true);
			break;
		case 14:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenCSMusic(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenEuro(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenSme(true);
			break;
		case 15:
		case 16:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenRSMusic(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenEuro(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenSme(true);
			break;
		// These cases return early, skipping SaveOption and MakeSoundTrackInfo; their helpers save
		// on their own, and no track file is written.
		case 52:
		case 55:
			OpenTalritraEFes13();
			return;
		case 8:
		case 9:
			OpenTalritraEuroVol1();
			return;
		default:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenLSMusic(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenBSMusic(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenCSMusic(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenRSMusic(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenEuro(true);
			SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenSme(true);
			break;
		}

		SingletonMonoBehaviour<cGameMgr>.Instance.SaveOption();
		MakeSoundTrackInfo(cd_no);
	}
	/// <summary>
	/// Opens all four music groups, Sme and the H7001 train, then saves both game data and options.
	/// </summary>
	void OpenTalritraEFes13(){
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenLSMusic(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenBSMusic(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenCSMusic(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenRSMusic(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenSme(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.UseTrain(Define.eOrg.H7001);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenTrain(Define.eOrg.H7001);
		SingletonMonoBehaviour<cGameMgr>.Instance.Save();
		SingletonMonoBehaviour<cGameMgr>.Instance.SaveOption();
	}

	void OpenTalritraEuroVol1(){
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenLSMusic(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenBSMusic(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenCSMusic(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenRSMusic(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.OpenSme(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.Save();
		SingletonMonoBehaviour<cGameMgr>.Instance.SaveOption();
	}
	
	/// <summary>
	/// Writes Sound, the two-digit disc number and Info.dat under the app path (disc 1 gives
	/// Sound01Info.dat): a 10-byte name, the track count, each track time, the total, a random
	/// byte, then mEncry's part.
	/// </summary>
	void MakeSoundTrackInfo(int cd_no){
		string song_name = "";
		switch (cd_no){
		case 0:
			song_name = "LS_Sound";
			break;
		case 1:
			song_name = "BS_Sound";
			break;
		case 14:
			song_name = "CS_Sound";
			break;
		case 15:
		case 16:
			song_name = "RS_Sound";
			break;
		default:
			song_name = "CD_Sound";
			break;
		}
		// One byte per char, cut at 10; CD_Sound (8 chars) leaves two zero bytes.
		byte[] byte_name = new byte[10];
		char[] name = song_name.ToCharArray();
		for (int i = 0; i < name.Length; i++){
			if (i >= byte_name.Length){
				break;
			}
			byte_name[i] = (byte)name[i];
		}
		// Any exception from creating or writing the file, or from the track list lookup, is
		// caught and dropped.
		try{
			FileStream fs = File.Create(SingletonMonoBehaviour<cGameMgr>.Instance.GetAppPath() + "/Sound" + cd_no.ToString("D02") + "Info.dat");
			BinaryWriter bw = new BinaryWriter(fs);
			bw.Write(byte_name);
			bw.Write(SingletonMonoBehaviour<cGameMgr>.Instance.mCD_Track_InfoList[cd_no].track_cnt);
			int sec;
			for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.mCD_Track_InfoList[cd_no].track_cnt; i++){
				// Each short time is widened to int, so count, times and total are all 4-byte
				// values.
				sec = SingletonMonoBehaviour<cGameMgr>.Instance.mCD_Track_InfoList[cd_no].track_time[i];
				bw.Write(sec);
			}
			sec = SingletonMonoBehaviour<cGameMgr>.Instance.mCD_Track_InfoList[cd_no].total_time;
			bw.Write(sec);

			// Unity's int Random.Range excludes the upper bound, so the byte lies in 3..249; the
			// same byte goes to WriteEncryPath.
			byte num = (byte)Random.Range(3, 250);
			bw.Write(num);
			mEncry.WriteEncryPath(bw, num);
			
			bw.Flush();
			bw.Close();
			fs.Close();
		}catch{
		}
	}

	/// <summary>
	/// Writes a text report of a picked folder: a count line, index, name and size for each
	/// non-.cda file, then any .cda track numbers and times with their summed total.
	/// </summary>
	void OnDrive(){
		FileInfo[] fileinfo = null;
		FolderBrowserDialog f = new FolderBrowserDialog();
		if(f.ShowDialog() == DialogResult.OK){
			fileinfo = SearchFile(f.SelectedPath, "*.*");
		}
		if (fileinfo == null || fileinfo.Length <= 0){
			return;
		}

		cdda.Clear();

		string dir_name = fileinfo[0].Directory.Name;
		// A name containing a backslash, as a drive root's does, is replaced by a fixed name for
		// the report file.
		if (dir_name.Contains("\\")){
			dir_name = "ファイル一覧";
		}

		string fullpath = null;
		fullpath = SingletonMonoBehaviour<cGameMgr>.Instance.GetAppPath() + dir_name + ".txt";
		if(fullpath != null && fullpath.Length > 0){
			StreamWriter sw = File.CreateText(fullpath);
			string str = "FileCount:\t" + fileinfo.Length.ToString() + "\t4";
			sw.WriteLine(str);
			for (int i = 0; i < fileinfo.Length; i++){
				if (fileinfo[i].Name.Contains(".cda")){
					FileStream fs = File.OpenRead(fileinfo[i].FullName);
					CDDA data = new CDDA();
					fs.Seek(22, SeekOrigin.Begin);
					data.track = fs.ReadByte();
					fs.Seek(41, SeekOrigin.Begin);
					int sec = fs.ReadByte();
					int min = fs.ReadByte() * 60;
					data.time = min + sec;
					fs.Close();
					cdda.Add(data);
				}else{
					str = "\t" + (i + 1).ToString() + "\t" + fileinfo[i].Name + "\t" + fileinfo[i].Length.ToString();
					sw.WriteLine(str);
				}
			}

			int total = 0;
			if (cdda.Count > 0){
				str = "CDTrackCount:\t" + cdda.Count.ToString();
				sw.WriteLine(str);
			}
			for (int i = 0; i < cdda.Count; i++){
				total += cdda[i].time;
				str = "\t" + cdda[i].track.ToString() + "\t" + cdda[i].time.ToString();
				sw.WriteLine(str);
			}
			if (cdda.Count > 0){
				str = "Total\t\t" + total.ToString();
				sw.WriteLine(str);
			}

			if (sw != null){
				sw.Flush();
				sw.Close();
			}
		}
	}
	
	public FileInfo[] SearchFile(string path, string ext){
		DirectoryInfo dir = new DirectoryInfo(path);
		return dir.GetFiles(ext, SearchOption.TopDirectoryOnly);
	}

	/// <summary>
	/// Keeps files whose name contains namefilter as a case-sensitive substring; no match gives an
	/// empty list, not null.
	/// </summary>
	public List<FileInfo> SearchFile(string path, string ext, string namefilter){
		List<FileInfo> files = new List<FileInfo>();
		FileInfo[]    fileinfo = SearchFile (path, ext);
		if (fileinfo != null){
			for (int i = 0; i < fileinfo.Length; i++){
				if (fileinfo[i].Name.Contains(namefilter)){
					files.Add(fileinfo[i]);
				}
			}
		}
		return files;
	}
}
