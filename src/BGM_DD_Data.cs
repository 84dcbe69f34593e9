/*
 * Plain data holders: a file name with its hash text, and a path list that Init must create before
 * AddFile.
 */
using UnityEngine;
using System.Collections.Generic;

public class FileHash {
	public	string	file_name;
	public	string	hash;
}

public class FileVerTbl {
	public string path;
}
public class FileTbl {
	public List<FileVerTbl> DLTbl;

	public void Init(){
		DLTbl = new List<FileVerTbl>();
	}
	public void AddFile(FileVerTbl p){
		DLTbl.Add(p);
	}
}
