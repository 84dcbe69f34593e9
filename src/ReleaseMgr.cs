/*
 * Editor-side release helper that works on a build folder. Rename gives the built executable and
 * its _Data folder a fixed name. Output then finds the executable under that fixed name and
 * creates a sibling release folder. It copies the executable, the data files listed in FileList
 * and selected InGameData content into that folder, and opens both folders.
 */
using System.IO;
using System.Diagnostics;
using UnityEngine;

public class ReleaseMgr : MonoBehaviour
{
    public string OutputPath;
    [HideInInspector] public string FileList;

    FileInfo exe;

    [HideInInspector]public string diff_path;

    public void Rename()
    {
        DirectoryInfo info = new DirectoryInfo(OutputPath);
        FileInfo[] files = info.GetFiles("*.*", SearchOption.AllDirectories);

        bool output_exe_flag = false;

        for(int i = 0;i < files.Length;i++)
        {
            // Any executable whose name holds the shared title fragment marks the build as
            // present; an executable with the exact fixed name is noted separately.
            if (files[i].Name.Contains("電車") && files[i].Name.Contains(".exe"))
            {
                output_exe_flag = true;
            }

            if (files[i].Name.Contains("電車でＤ ShiningStage") && files[i].Name.Contains(".exe"))
            {
                exe = files[i];
            }
        }

        if (output_exe_flag)
        {
            for(int i = 0;i < files.Length;i++)
            {
                if (files[i].Name.Contains("電車") && files[i].Name.Contains(".exe"))
                {
                    // Cuts from .exe onward, e.g. 'Game.exe' gives 'Game', whose 'Game_Data'
                    // folder is moved to the fixed name before the executable itself; only the
                    // first match is handled.
                    string ExeTitle = files[i].Name.Remove(files[i].Name.IndexOf(".exe"));

                    if (ExeTitle != string.Empty)
                    {
                        Directory.Move(OutputPath + "/" + ExeTitle + "_Data", OutputPath + "/電車でＤ ShiningStage_Data");
                    }

                    files[i].MoveTo(OutputPath + "/電車でＤ ShiningStage.exe");
                    exe = files[i];
                    return;
                }
            }
        }
    }

    public void Output()
    {
        DirectoryInfo info = new DirectoryInfo(OutputPath);
        FileInfo[] files = info.GetFiles("*.*", SearchOption.AllDirectories);

        for (int i = 0; i < files.Length; i++)
        {
            //リネームで見つかる
            if (files[i].Name.Contains("電車でＤ ShiningStage") && files[i].Name.Contains(".exe"))
            {
                exe = files[i];
                break;
            }
        }

        if (exe == null)
        {
            UnityEngine.Debug.LogError("実行ファイルが見つかりません");
            return;
        }

        // The release folder sits beside the build, e.g. 'X_build' becomes 'X_all'; a path without
        // '_build' maps to itself.
        string ReleasePath = OutputPath.Replace("_build", "_all");

        //ディレクトリ作成
        Directory.CreateDirectory(ReleasePath);
        Directory.CreateDirectory(ReleasePath + "/電車でＤ ShiningStage_Data");


        if (exe != null)
        {
            exe.CopyTo(ReleasePath + "/" + exe.Name, true);
        }

        // One relative data-file path per line; carriage returns are removed below so Windows line
        // endings still match.
        string[] str = FileList.Split('\n');

        if (str != null)
        {
            // mono-2.0.dll とか mono.dll とかをでかく出力しないように調整
            for (int i = 0; i < str.Length; i++) 
            {
                FileCopy(OutputPath + "/電車でＤ ShiningStage_Data/", ReleasePath + "/電車でＤ ShiningStage_Data/", str[i].Replace("\r", "").Replace("\n", ""), files);
            }
        }

        UnityEngine.Debug.Log("コピー完了");

        Directory.CreateDirectory(ReleasePath + "/InGameData/");

        Process.Start(ReleasePath);
        Process.Start(cGameMgr.Instance.GetAppPath() + "/InGameData/");

        //Decompress->Compressするとバイナリデータが破損するため,.subデータなどは直接コピーする
        for (int i = 101; i < 1000; i++)
        {
            // Copies ver101.sub, ver102.sub and so on with their same-named folders, stopping at
            // the first number whose .sub file is missing.
            string path = "ver" + i;
            string sub = cGameMgr.Instance.GetAppPath() + "/InGameData/" + path + ".sub";

            if (!File.Exists(sub))
            {
                break;
            }

            File.Copy(sub, ReleasePath + "/InGameData/" + path + ".sub", true);
            DirectoryCopy(cGameMgr.Instance.GetAppPath() + "/InGameData/" + path, ReleasePath + "/InGameData/" + path, true);
        }

        FileCopy(ReleasePath, "music_db.den");
        FileCopy(ReleasePath, "disk_info_ss.bin");
        FileCopy(ReleasePath, "ja-JP.txt");
    }

    /// <summary>
    /// Copies one named file from the app's InGameData folder into the release's InGameData folder,
    /// overwriting any existing copy.
    /// </summary>
    private void FileCopy(string copy_path, string filename)
    {
        File.Copy(cGameMgr.Instance.GetAppPath() + "/InGameData/" + filename, copy_path + "/InGameData/" + filename, true);
    }

    /// <summary>
    /// Recursively copies files, overwriting existing ones; it logs an error and stops if the
    /// source is missing.
    /// </summary>
    void DirectoryCopy(string src_dir, string dst_dir, bool copySubDirs)
    {
        // コピー元のディレクトリ
        var src = new DirectoryInfo(src_dir);

        // 存在チェック
        if (!src.Exists)
        {
            UnityEngine.Debug.LogError("No Dir!!" + src_dir);
            return;
        }

        // ディレクトリ一覧の取得
        var dirs = src.GetDirectories();

        // 出力先
        Directory.CreateDirectory(dst_dir);

        // ファイルのコピー
        foreach (var file in src.GetFiles())
        {
            // 出力先パスを生成
            var outFilePath = Path.Combine(dst_dir, file.Name);

            // ファイルのコピー
            file.CopyTo(outFilePath,true);
        }

        // サブディレクトリが有る判定
        if (copySubDirs)
        {
            foreach (var dir in dirs)
            {
                // 出力先パスを生成
                var outFilePath = Path.Combine(dst_dir, dir.Name);

                // ディレクトリ操作
                DirectoryCopy(dir.FullName, outFilePath, copySubDirs);
            }
        }
    }

    void FileCopy(string frompath, string topath, string file_name, FileInfo[] files)
    {
        // For an entry with a backslash, its leading folder is created in the destination, and any
        // build file whose full path contains the entry is copied.
        if (file_name.Contains(@"\"))
        {
            string DirectoryName = file_name.Remove(file_name.IndexOf(@"\"));
            Directory.CreateDirectory(topath + "/" + DirectoryName);
        }

        for (int i = 0; i < files.Length; i++)
        {
            if (file_name.Contains(@"\"))
            {
                if (files[i].FullName.Contains(file_name))
                {
                    files[i].CopyTo(topath + file_name , true);
                }
            }
            else if (files[i].Name.Contains(file_name) && files[i].Name.Length == file_name.Length)
            {
                // Plain names need an exact match, since Contains plus equal length means
                // equality: 'mono.dll' does not pick up 'mono-2.0.dll', and an empty line matches
                // nothing. The search covers the whole build tree, so a matching name in any
                // folder is copied.
                files[i].CopyTo(topath + file_name, true);
            }
        }
    }
}
