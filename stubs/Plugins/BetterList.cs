// Stand-in for NGUI's BetterList<T>: the game only names it (DecoFontMgr.ApplyOffset).
public class BetterList<T>
{
}
