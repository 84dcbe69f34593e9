/*
 * Scans dialogue text for inline angle-bracket tags. ChkTag is a static test at a given index: it
 * recognises <BR>, <TW# and <WAIT, moves index past the tag and sets br only for <BR>. ChkStr
 * walks forward from copy_pos, appending plain characters to dst until it meets a known tag,
 * records the tag's kind and parameters in the TagCmd, and returns the position just after that
 * tag so the caller can pass it back as copy_pos on the next call. Both methods use the static sub
 * field as scratch space for the substring they compare.
 */
using UnityEngine;

public class Tag
{
    public static string sub;
    //タグ判定
    public static bool ChkTag(string str, ref int index, ref bool br)
    {
        int len = str.Length;
        // A tag needs at least four characters from index, so a shorter tail is reported as plain
        // text and index is left unchanged.
        if ((index + 4) > len || str[index] != '<')
        {
            return false;
        }
        sub = str.Substring(index, 4);
        if (sub == "<BR>")
        {
            index += 4;
            br = true;
            return true;
        }
        else if (sub == "<TW#")
        {
            // When no closing '>' exists, the rest of the string is consumed and the call still
            // reports a tag.
            int end = str.IndexOf('>', index + 4);
            if (end != -1)
            {
                index = end + 1;
                return true;
            }
            else
            {
                index = str.Length;
                return true;
            }
        }
        else if ((index + 5) > len)
        {
            return false;
        }
        sub = str.Substring(index, 5);
        if (sub == "<WAIT")
        {
            int end = str.IndexOf('>', index + 5);
            if (end != -1)
            {
                index = end + 1;
                return true;
            }
            else
            {
                index = str.Length;
                return true;
            }
        }
        // Any other '<' sequence returns false without moving index.
        return false;
    }

    //文字列チェック
    public int ChkStr(string all, ref string dst, int copy_pos, TagCmd t)
    {
        // Clears the command first, so when the scan ends without a tag t keeps whatever Init
        // leaves in it.
        t.Init();
        int len = all.Length;
        // If no tag is found, dst still receives all the remaining text, but the returned value
        // stays equal to copy_pos.
        int pos = copy_pos;
        for (int i = copy_pos; i < len; ++i)
        {
            // A '<' that matches none of the tags below is skipped: it is neither copied to dst
            // nor returned as a tag.
            if (all[i] == '<')
            {
                //通常タグ<BR>
                if ((i + 4) <= len)
                {
                    sub = all.Substring(i, 4);
                    if (sub == "<BR>")
                    {
                        pos = i + 4;
                        dst += "\n";
                        t.Put = 3;
                        return pos;
                    }
                    else if (sub == "<TW#")
                    {
                        //TW文字列を取得
                        int end = all.IndexOf('>', i + 5);
                        // Put is set before the '>' search, so a <TW# with no closing bracket
                        // still reports kind 5, but Param and FParam are not set.
                        t.Put = 5;
                        if (end != -1)
                        {
                            // Fixed layout: four characters after "<TW#" become Param, one
                            // character is skipped, and the next four become FParam; for example
                            // "<TW#0012,1.50>" gives Param 12 and FParam 1.5.
                            string num = all.Substring(i + 4, 4);
                            string num2 = all.Substring(i + 9, 4);
                            t.Param = int.Parse(num);
                            t.FParam = float.Parse(num2);
                            pos = end + 1;
                            return pos;
                        }
                        else
                        {
                            pos = len;
                            return pos;
                        }
                    }
                    else if (sub == "<FC#")
                    {
                        // The closing '>' is searched for only after the nine-character colour
                        // field, and the nine characters after "<FC#" go to DstStr while dst gets
                        // the opening "[FF0000]".
                        int end = all.IndexOf('>', i + 13);
                        if (end != -1)
                        {
                            t.Put = 6;
                            pos = end + 1;
                            dst += "[FF0000]";
                            t.DstStr = all.Substring(i + 4, 9);
                            return pos;
                        }
                        else
                        {
                            pos = len;
                            return pos;
                        }
                    }
                }
                if ((i + 5) <= len)
                {
                    //通常タグ<WAIT>
                    sub = all.Substring(i, 5);
                    if (sub == "<WAIT")
                    {
                        int end = all.IndexOf('>', i + 5);
                        if (end != -1)
                        {
                            // Exactly three characters after "<WAIT" are parsed, so "<WAIT030>"
                            // gives Param 30.
                            string num = all.Substring(i + 5, 3);
                            t.Put = 1;
                            t.Param = int.Parse(num);
                            pos = end + 1;
                            return pos;
                        }
                        else
                        {
                            pos = len;
                            return pos;
                        }
                    }
                    else if (sub == "</FC>")
                    {
                        t.Put = 7;
                        pos = i + 5;
                        // "[-]" closes the colour markup opened by <FC#.
                        dst += "[-]";
                        return pos;
                    }
                }
                if ((i + 6) <= len)
                {
                    //通常タグ<PAGE>
                    sub = all.Substring(i, 6);
                    if (sub == "<PAGE>")
                    {
                        pos = i + 6;
                        t.Put = 2;
                        return pos;
                    }

                }
                if ((i + 7) <= len)
                {
                    //通常タグ<SHAKE>
                    sub = all.Substring(i, 7);
                    if (sub == "<SHAKE#")
                    {
                        int end = all.IndexOf('>', i + 7);
                        if (end != -1)
                        {
                            //パラメータを取ってくる
                            string num = all.Substring(i + 7, 4);
                            t.Put = 4;
                            t.Param = int.Parse(num);
                            pos = end + 1;
                            return pos;
                        }
                        else
                        {
                            pos = len;
                            return pos;
                        }
                    }

                }
            }
            else
            {
                dst += all[i].ToString();
            }
        }
        return pos;
    }
}
