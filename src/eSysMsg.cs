/// <summary>
/// システムメッセージ表の種別。値は sys_msg 表の 1 列目 (Define.eSysMsgType と同じ並び) で、
/// Select02 は 2 (MenuMsg: 画面の見出しやボタン名) を指す。
/// </summary>
public enum eSysMsg
{
	Select02 = 2,
}
