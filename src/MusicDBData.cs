/*
 * Serializable record for one music database entry: titles in two languages, CD and DD indices,
 * icon name and URL.
 */
using UnityEngine;
using System;

[Serializable]
public class MusicDBData
{
    public float ver;
    public string title_jp;
    public string title_en;
    public int cddb;
    public int dddb;

    public string icon_str;
    public string url;
}
