using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 Stage data: InGameData/<StoryTbl.StageDataName>/stagedata.txt (Loader.LoadString(name, "stagedata")).
 Read with cGameMgr.ReadTblLine / ReadTbl: fields are tab separated; lines of one character or less
 and lines starting with // are skipped. A header "Name:<TAB>value" either holds one value or the
 number of rows that follow it. Headers may come in any order; a missing table has no rows.

   Story:   <Define.eStory name or number>
   Dir:     <1 | -1>   travel direction of the trains against the rails' direction (default 1)
   LaneW:   <n>        distance between the parallel lanes of a rail (default 8)
   Start:   <rows>     one row per train (train 0 = player, 1 = CPU, ...):
            rail  no  p          start at point no of rail, p further on in the travel direction
   Rail:    <rows>     rail  block  lanes  flags  knt_s  knt_e  next  points
            rail   index of the rail (0, 1, 2 ...), block = its block (RailBlockMgr)
            lanes  number of parallel lanes (RailCnt); lane k lies k*LaneW to the right of lane 0
            flags  Define.eRailFlg bit numbers separated by ',' ("-" for none)
            knt_s, knt_e  cant at the start and the end (Rail.StartKnt / EndKnt)
            next   rails that follow, separated by ',' ("-" for a dead end); the first is taken,
                   the script command RAIL_NEXT (Rail.NextSort) chooses another
            points lane 0 as "x,y,z" points separated by spaces, at most 100, about 12.5 apart;
                   the rail runs from its first point to the first point of the next rail.
            A point is named by no = lane*100 + index (RailLine.BoneNo).
   Event:   <rows>     event_type  event_no  rail_no  param...   (event_type 3 = goal)
   Rain:    <rows>     same columns (weather and lights, EventChecker.RainChk)
   Dosan:   <rows>     same columns; becomes Rail.DosanData of rail rail_no (type 10 = jump)
   Cpu:     <rows>     rail  run_type  min_len  max_len  max_speed  min_speed  p1
   Station: <rows>     name  sub_name  rail_no  pos
   Amb:     <rows>     rail  no  type   an obstacle (AmbObj with a TrainCollision, ParentBody null) at point no
            (lane*100 + index) of rail; type = TrainBody.eTrainCollider name (StopAMBObj, Sound_S ...)
   Fade:    <rows>     ab  res_name   (loading picture)
 The trigger boxes of Event, Rain, Cpu and Station rows sit at the first point of lane 0 of their rail.
*/

/// <summary>
/// ステージデータ（線路、開始位置、イベント、CPU区間、駅）を読んで持つ。
/// </summary>
public class StageTblMgr : MonoBehaviour
{
	// Rail: の1行
	public class RailData
	{
		public int rail;
		public int block;
		public int lanes;
		public int[] flg;
		public int knt_s;
		public int knt_e;
		public int[] next;
		public Vector3[] pos;
	}

	// Amb: の1行
	public class AmbData
	{
		public int rail;
		public int no;
		public TrainBody.eTrainCollider type;
	}

	public Define.eStory Story;
	public int Dir = 1;
	public float LaneW = 8f;
	public StageRailPos[] RailPos = new StageRailPos[0];
	public RailData[] RailDataList = new RailData[0];
	public event_data[] EventDataList = new event_data[0];
	public event_data[] RainDataList = new event_data[0];
	public event_data[] DosanList = new event_data[0];
	public cpu_data[] CpuDataList = new cpu_data[0];
	public StationData[] StationDataList = new StationData[0];
	public AmbData[] AmbDataList = new AmbData[0];
	public FadeImage[] FadeImageList;

	/// <summary>
	/// ステージデータを読む。データが無いか読めない行があれば false（中身は空になる）。
	/// </summary>
	public bool Open(string text)
	{
		// Cleared first, so a header that is absent leaves its default or an empty table.
		Remove();
		string[] line = cGameMgr.Instance.ReadTblLine(text);
		if (line == null)
		{
			return false;
		}
		try
		{
			for (int i = 0; i < line.Length; i++)
			{
				string[] tbl = cGameMgr.Instance.ReadTbl(line[i]);
				// A header with a trailing space fails EndsWith and its line is skipped. Rows are
				// never seen here, because of i += cnt.
				if (tbl.Length < 2 || tbl[0].EndsWith(":") == false)
				{
					continue;
				}
				string head = tbl[0].Trim();
				if (head == "Story:")
				{
					// Enum.Parse accepts either the name or the number.
					Story = (Define.eStory)Enum.Parse(typeof(Define.eStory), tbl[1].Trim());
					continue;
				}
				if (head == "Dir:")
				{
					Dir = int.Parse(tbl[1]);
					continue;
				}
				if (head == "LaneW:")
				{
					// float.Parse uses the current culture, so the decimal separator follows the
					// machine's locale.
					LaneW = float.Parse(tbl[1]);
					continue;
				}
				// Every other header's value is a row count. The next cnt lines are rows even if
				// they look like headers. Too few lines throws, and everything is cleared.
				int cnt = int.Parse(tbl[1]);
				string[][] rows = new string[cnt][];
				for (int j = 0; j < cnt; j++)
				{
					rows[j] = cGameMgr.Instance.ReadTbl(line[i + 1 + j]);
				}
				// Continues at the line after the table.
				i += cnt;
				// A repeated header replaces the earlier table.
				switch (head)
				{
				case "Start:":
					RailPos = Array.ConvertAll(rows, ReadStart);
					break;
				case "Rail:":
					RailDataList = Array.ConvertAll(rows, ReadRail);
					break;
				case "Event:":
					EventDataList = Array.ConvertAll(rows, ReadEvent);
					break;
				case "Rain:":
					RainDataList = Array.ConvertAll(rows, ReadEvent);
					break;
				case "Dosan:":
					DosanList = Array.ConvertAll(rows, ReadEvent);
					break;
				case "Cpu:":
					CpuDataList = Array.ConvertAll(rows, ReadCpu);
					break;
				case "Station:":
					StationDataList = Array.ConvertAll(rows, ReadStation);
					break;
				case "Amb:":
					AmbDataList = Array.ConvertAll(rows, ReadAmb);
					break;
				case "Fade:":
					FadeImageList = Array.ConvertAll(rows, ReadFade);
					break;
				default:
					// The rows of an unknown header are consumed and dropped.
					Debug.LogError("StageTbl " + head + " ??");
					break;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("StageTbl Err!! " + e.Message);
			// Any bad value clears every table, so a half-read stage is never kept.
			Remove();
			return false;
		}
		return true;
	}

	public void Remove()
	{
		Story = (Define.eStory)0;
		Dir = 1;
		LaneW = 8f;
		RailPos = new StageRailPos[0];
		RailDataList = new RailData[0];
		EventDataList = new event_data[0];
		RainDataList = new event_data[0];
		DosanList = new event_data[0];
		CpuDataList = new cpu_data[0];
		StationDataList = new StationData[0];
		AmbDataList = new AmbData[0];
		// Null, not empty, after Remove or when there is no Fade: table.
		FadeImageList = null;
	}

	static StageRailPos ReadStart(string[] t)
	{
		StageRailPos p = new StageRailPos();
		p.r.rail = int.Parse(t[0]);
		p.r.no = int.Parse(t[1]);
		p.p = float.Parse(t[2]);
		return p;
	}

	static RailData ReadRail(string[] t)
	{
		RailData d = new RailData();
		d.rail = int.Parse(t[0]);
		d.block = int.Parse(t[1]);
		d.lanes = int.Parse(t[2]);
		d.flg = ReadList(t[3]);
		d.knt_s = int.Parse(t[4]);
		d.knt_e = int.Parse(t[5]);
		d.next = ReadList(t[6]);
		string[] pos = t[7].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Allows 1 to 100 points. The cap keeps point indices below the lane*100 step.
		if (pos.Length <= 0 || pos.Length > 100)
		{
			throw new FormatException("Rail " + d.rail + " points " + pos.Length);
		}
		d.pos = new Vector3[pos.Length];
		for (int i = 0; i < pos.Length; i++)
		{
			string[] v = pos[i].Split(',');
			// Extra components are ignored. Fewer than three throws.
			d.pos[i] = new Vector3(float.Parse(v[0]), float.Parse(v[1]), float.Parse(v[2]));
		}
		return d;
	}

	// "1,24" や "-"（無し）
	static int[] ReadList(string t)
	{
		// Only "-" means none. An empty field throws in int.Parse.
		if (t.Trim() == "-")
		{
			return new int[0];
		}
		return Array.ConvertAll(t.Split(','), s => int.Parse(s));
	}

	static event_data ReadEvent(string[] t)
	{
		event_data d = new event_data();
		d.event_type = int.Parse(t[0]);
		d.event_no = int.Parse(t[1]);
		d.rail_no = int.Parse(t[2]);
		// param is every column after the third. A row of exactly 3 columns gives an empty array.
		d.param = new float[t.Length - 3];
		for (int i = 0; i < d.param.Length; i++)
		{
			d.param[i] = float.Parse(t[3 + i]);
		}
		return d;
	}

	static cpu_data ReadCpu(string[] t)
	{
		cpu_data d = new cpu_data();
		d.rail = int.Parse(t[0]);
		d.run_type = int.Parse(t[1]);
		d.min_len = float.Parse(t[2]);
		d.max_len = float.Parse(t[3]);
		d.max_speed = float.Parse(t[4]);
		d.min_speed = float.Parse(t[5]);
		d.p1 = float.Parse(t[6]);
		return d;
	}

	static StationData ReadStation(string[] t)
	{
		StationData d = new StationData();
		d.name = t[0];
		d.sub_name = t[1];
		d.rail_no = int.Parse(t[2]);
		d.pos = float.Parse(t[3]);
		return d;
	}

	static AmbData ReadAmb(string[] t)
	{
		AmbData d = new AmbData();
		d.rail = int.Parse(t[0]);
		d.no = int.Parse(t[1]);
		// The type is matched by enum name after trimming, and an unknown name throws.
		d.type = (TrainBody.eTrainCollider)Enum.Parse(typeof(TrainBody.eTrainCollider), t[2].Trim());
		return d;
	}

	static FadeImage ReadFade(string[] t)
	{
		FadeImage d = new FadeImage();
		d.ab = t[0];
		d.res_name = t[1];
		return d;
	}
}
