// Stand-in for Unity's UnityEngine.AssetBundle: a plain stand-in bundle is a ZIP file of plain files
// (the start packs each shipped folder data/**/x.den/ into the file x.den). LoadFromFile(path) reads
// the zip at `path`; a missing or unreadable file gives null like Unity.
// Assets: every entry of the zip (subfolders too). GetAllAssetNames gives "assets/<path in the
// zip>" in lower case, like Unity's lower-case asset paths; LoadAsset(name) finds an entry by that
// path or by its file name without extension, ignoring case; the asset's name is the file name
// without extension. By extension: .png/.jpg a Texture2D (size from the header; a Sprite when a
// Sprite is asked for), .wav/.ogg/.mp3 an AudioClip (length from the header), .prefab/.fbx a blank
// prefab GameObject (see Resources; a .prefab's text holds its values), anything else (.txt .bytes
// .csv ...) a TextAsset. A name with no entry gives null. Assets are cached per bundle
// and name; Unload(true) destroys them, and the bundle itself reads as null after Unload.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		string[] mFiles;		// zip内の相対パス (区切りは '/')
		Dictionary<string, byte[]> mData = new Dictionary<string, byte[]>();
		Dictionary<string, Object> mCache = new Dictionary<string, Object>();

		AssetBundle(string path)
		{
			List<string> list = new List<string>();
			using (ZipArchive zip = ZipFile.OpenRead(path))
			{
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					if (e.Name.Length == 0) continue;
					string f = e.FullName.Replace('\\', '/');
					using (Stream st = e.Open())
					using (MemoryStream ms = new MemoryStream())
					{
						st.CopyTo(ms);
						mData[f] = ms.ToArray();
					}
					list.Add(f);
				}
			}
			list.Sort(StringComparer.OrdinalIgnoreCase);
			mFiles = list.ToArray();
			name = Path.GetFileNameWithoutExtension(path);
		}

		public static AssetBundle LoadFromFile(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
			try { return new AssetBundle(path); }
			catch (InvalidDataException) { Debug.LogError("AssetBundle: not a bundle " + path); return null; }
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			return new AssetBundleCreateRequest(LoadFromFile(path));
		}

		public string[] GetAllAssetNames()
		{
			string[] ret = new string[mFiles.Length];
			for (int i = 0; i < mFiles.Length; i++) ret[i] = ("assets/" + mFiles[i]).ToLowerInvariant();
			return ret;
		}

		public bool Contains(string name) { return Find(name) >= 0; }

		public Object LoadAsset(string name)
		{
			int i = Find(name);
			return i < 0 ? null : Load(i);
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			Object o = LoadAsset(name);
			if (typeof(T) == typeof(Sprite) && o is Texture2D)
			{
				Texture2D tex = (Texture2D)o;
				Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				s.name = tex.name;
				return s as T;
			}
			return o as T;
		}

		public AssetBundleRequest LoadAllAssetsAsync()
		{
			Object[] all = new Object[mFiles.Length];
			for (int i = 0; i < mFiles.Length; i++) all[i] = Load(i);
			Array.Sort(all, (a, b) => string.CompareOrdinal(a.name, b.name));
			return new AssetBundleRequest(all);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in mCache.Values) DestroyImmediate(o, true);
			}
			mCache.Clear();
			DestroyImmediate(this, true);
		}

		// パスか拡張子なしのファイル名で探す (大文字小文字は区別しない)
		int Find(string asset_name)
		{
			if (string.IsNullOrEmpty(asset_name)) return -1;
			string n = asset_name.Replace('\\', '/');
			if (n.StartsWith("assets/", StringComparison.OrdinalIgnoreCase)) n = n.Substring(7);
			for (int i = 0; i < mFiles.Length; i++)
			{
				if (string.Equals(mFiles[i], n, StringComparison.OrdinalIgnoreCase)) return i;
			}
			for (int i = 0; i < mFiles.Length; i++)
			{
				if (string.Equals(AssetName(mFiles[i]), n, StringComparison.OrdinalIgnoreCase)) return i;
			}
			return -1;
		}

		static string AssetName(string file) { return Path.GetFileNameWithoutExtension(file); }

		Object Load(int i)
		{
			string file = mFiles[i];
			Object o;
			if (mCache.TryGetValue(file, out o) && o != null) return o;
			byte[] data = mData[file];
			string n = AssetName(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
			case ".png":
			case ".jpg":
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(data);
				tex.name = n;
				o = tex;
				break;
			case ".wav":
			case ".ogg":
			case ".mp3":
				o = AudioClip.FromFile(n, data);
				break;
			case ".prefab":
			case ".fbx":
				GameObject go = Resources.Blank(n);
				go.mAsset = true;
				go.mValues = Resources.ReadValues(System.Text.Encoding.UTF8.GetString(data));
				o = go;
				break;
			default:
				o = new TextAsset(n, data);
				break;
			}
			mCache[file] = o;
			return o;
		}
	}
}
