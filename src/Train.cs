/// <summary>
/// 他作品のフォルダから解放される車両の番号。値は Define.eOrg の番号 (SaveData.UseTrainFlg のビット)。
/// TRAIN14〜17 は名前の数字がそのまま番号。ほかは解放元 (OpenLSChara / OpenBSChara / OpenCSChara /
/// OpenRSChara) ごとに、OptionWnd が告知する順へ Define.eOrg の小さい順で割り当てている。
/// </summary>
public static class Train
{
	// OpenLSChara
	public const int HONE			= (int)Define.eOrg.Arban21000R;
	/// <summary>
	/// These are const ints cast from Define.eOrg, so their values are fixed at compile time and
	/// can serve as switch case labels without a cast at each use.
	/// </summary>
	public const int ISAMOON		= (int)Define.eOrg.H2300;
	public const int KADOSHIMA		= (int)Define.eOrg.JR223;
	public const int GELO			= (int)Define.eOrg.K800;
	public const int ROCKET			= (int)Define.eOrg.H7001;
	public const int BUTTERFLY		= (int)Define.eOrg.K80;
	public const int TOMOHIKO		= (int)Define.eOrg.AE86;
	public const int SYONAN			= (int)Define.eOrg.Deki;
	// OpenBSChara
	public const int ICHIGO			= (int)Define.eOrg.KQ21XX;
	/// <summary>
	/// SYONAN_K and TOMOHIKO_S name different eOrg members from SYONAN and TOMOHIKO above, so the
	/// similar names refer to separate cars.
	/// </summary>
	public const int SYONAN_K		= (int)Define.eOrg.K8000;
	public const int TOMOHIKO_S		= (int)Define.eOrg.H8008;
	public const int KOUBA			= (int)Define.eOrg.KQ2199;
	// OpenCSChara
	public const int TRAIN16		= (int)Define.eOrg.H2800;
	public const int TRAIN17		= (int)Define.eOrg.H9000;
	public const int HIRAMEKI		= (int)Define.eOrg.JR2000;
	public const int FANTASY_UP		= (int)Define.eOrg.Rapit;
	// OpenRSChara
	public const int FANTASY_DOWN	= (int)Define.eOrg.Pano;
	public const int FANTASY_GREEN	= (int)Define.eOrg.Mu2000;
	public const int FANTASY_RED	= (int)Define.eOrg.T50000;
	public const int TRAIN15		= (int)Define.eOrg.DRC;
	/// <summary>
	/// TRAIN14 comes last here even though it has the lowest number among the TRAIN names.
	/// </summary>
	public const int TRAIN14		= (int)Define.eOrg.T200;
}
