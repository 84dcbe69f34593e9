using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Train
{
	public const int BUTTERFLY = 5;
	public const int FANTASY_DOWN = 14;
	public const int FANTASY_GREEN = 15;
	public const int FANTASY_RED = 16;
	public const int FANTASY_UP = 13;
	public const int GELO = 3;
	public const int HIRAMEKI = 12;
	public const int HONE = 0;
	public const int ICHIGO = 8;
	public const int ISAMOON = 1;
	public const int KADOSHIMA = 2;
	public const int KOUBA = 11;
	public const int ROCKET = 4;
	public const int SYONAN = 7;
	public const int SYONAN_K = 9;
	public const int TOMOHIKO = 6;
	public const int TOMOHIKO_S = 10;
	public const int TRAIN14 = 17;
	public const int TRAIN15 = 18;
	public const int TRAIN16 = 19;
	public const int TRAIN17 = 20;
}
