/*
 * Track metadata for discs: CD_Track_Info keeps the expected seconds per track and IsCD matches
 * them against CDDA entries read from .cda files, while DD_Data holds per-item size and flag
 * arrays sized by Create.
 */
using UnityEngine;
using System.Collections.Generic;

public class CD_Track_Info {
	public int		track_cnt;
	public short[]	track_time;
	public short	total_time;

	public CD_Track_Info(){
		track_cnt = 0;
		track_time = null;
		total_time = 0;
	}

	public void Create(int cnt){
		Release();

		track_cnt = cnt;
		track_time = new short[track_cnt];
		for (int i = 0; i < track_cnt; i++){
			track_time[i] = -1;
		}
	}

	public void Release(){
		track_time = null;
	}

	public bool IsCD(List<CDDA> cdda){
		// Sorts the caller's list in place by track number so entry i lines up with track_time[i];
		// e.g. tracks 3,1,2 become 1,2,3 before the count and per-track time checks.
		cdda.Sort((x, y) => {return x.track - y.track;});
	
		if (track_cnt != cdda.Count){
			return false;
		}
		for (int i = 0; i < cdda.Count; i++){
			if (track_time[i] != cdda[i].time){
				return false;
			}
		}

		return true;
	}
}

public class DD_Data {
	public int		data_cnt;
	public int		data_type;
	public bool		is_open;
	public uint[]	size;
	public bool[]	dd_ok;

	public DD_Data(){
		data_cnt = 0;
		is_open = false;
		size = null;
		dd_ok = null;
	}

	public void Create(int cnt){
		data_cnt = cnt;
		size = new uint[data_cnt];
		dd_ok = new bool[data_cnt];
		for (int i = 0; i < data_cnt; i++){
			size[i] = 0;
			dd_ok[i] = false;
		}
	}
}

public class CDDA {
	public int track;
	public int time;
}
