// The game folder of a run: a fresh copy of the shipped data, so that no run writes into the repository.
// Each shipped folder named <x>.den becomes the file <x>.den, a zip of its files: the plain stand-in
// bundle that the AssetBundle stand-in reads.
using System.IO;
using System.IO.Compression;

public static class GameFolder
{
	public static void Make(string data, string game)
	{
		if (Directory.Exists(game))
		{
			Directory.Delete(game, true);
		}
		Copy(data, game);
	}

	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string f in Directory.GetFiles(from))
		{
			File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		}
		foreach (string d in Directory.GetDirectories(from))
		{
			string target = Path.Combine(to, Path.GetFileName(d));
			if (d.EndsWith(".den"))
			{
				ZipFile.CreateFromDirectory(d, target);
			}
			else
			{
				Copy(d, target);
			}
		}
	}
}
