using System.Collections.Generic;

//============================================================
// 選択肢1つ分のデータ
//============================================================
public class SelectEntity
{
	/// <summary>
	/// Text shown for the entry (SelectWnd).
	/// </summary>
	public string Label;
	/// <summary>
	/// Values the entry stands for, e.g. width and height of a resolution.
	/// </summary>
	public List<int> Param = new List<int>();
}
