// The start: it does the part of the host program (Unity's player) for the game's scripts. It copies
// the shipped game folder, builds the first scene's root (SceneRoot), gives the key script to Input and
// runs the player loop until Application.Quit or the frame limit.
//   mono player/bin/Debug/Player.exe [--data data] [--game run/game] [--keys FILE] [--frames N]
// Key script lines: "<frame> <KeyCode> down|up", or "<frame> <axis name> <value>"; '#' starts a comment.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = "data", game = "run/game", keys = null;
		int frames = 60 * 60 * 5;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--data": data = args[i + 1]; break;
				case "--game": game = args[i + 1]; break;
				case "--keys": keys = args[i + 1]; break;
				case "--frames": frames = int.Parse(args[i + 1]); break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		GameFolder.Make(data, game);
		Application.SetGameFolder(Path.GetFullPath(game));
		if (keys != null)
		{
			Input.Script(File.ReadAllText(keys));
		}
		SceneRoot.Create().SetActive(true);
		int n = PlayerLoop.Run(frames);
		Console.WriteLine("Player: " + n + " frames" + (PlayerLoop.hasQuit ? ", quit" : ", frame limit"));
		return 0;
	}
}
