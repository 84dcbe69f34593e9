/*
 * Wraps the Windows common open and save dialogs. OpenFileName has sequential layout, so its
 * fields marshal in declaration order into the native structure that GetOpenFileName and
 * GetSaveFileName fill in and out. A caller fills it with SetOpenFile or SetSaveAs, calls FileOpen
 * or SaveAs, and reads the chosen path from file when the call returns true.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.IO;

[StructLayout( LayoutKind.Sequential,CharSet = CharSet.Auto )]
public class OpenFileName
{
	public void SetOpenFile( string filter,string ext )
	{
		// The dialog API requires the marshaled size of the structure in this field.
		structSize = Marshal.SizeOf( this );
		// The filter is a NUL-separated list of description and pattern pairs. "All Files" comes
		// first, so the caller's filter should itself be one such pair.
		this.filter = "All Files\0*.*\0" + filter + "\0";
		// Fixed-size buffers of 256 and 64 characters; the max fields tell the dialog the capacity
		// of each buffer.
		file = new string( new char[256] );
		maxFile = file.Length;
		fileTitle = new string( new char[64] );
		maxFileTitle = fileTitle.Length;
		initialDir = Application.dataPath;
		title = "ファイルを開く";
		defExt = ext;
		flags = 530952;
	}
	public void SetSaveAs( string filter,string ext )
	{
		// Reuses the open-dialog setup and then replaces only the title and flags.
		SetOpenFile( filter,ext );
		title = "名前をつけて保存";
		flags = 6;
	}

	public int structSize = 0;
	public IntPtr dlgOwner = IntPtr.Zero;
	public IntPtr instance = IntPtr.Zero;
	public String filter = null;
	public String customFilter = null;
	public int maxCustFilter = 0;
	public int filterIndex = 0;
	public String file = null;
	public int maxFile = 0;
	public String fileTitle = null;
	public int maxFileTitle = 0;
	public String initialDir = null;
	public String title = null;
	public int flags = 0;
	public short fileOffset = 0;
	public short fileExtension = 0;
	public String defExt = null;
	public IntPtr custData = IntPtr.Zero;
	public IntPtr hook = IntPtr.Zero;
	public String templateName = null;
	public IntPtr reservedPtr = IntPtr.Zero;
	public int reservedInt = 0;
	public int flagsEx = 0;
}


public class OpenDlgDll
{
	[DllImport( "Comdlg32.dll",SetLastError=true,ThrowOnUnmappableChar=true,CharSet=CharSet.Auto )]
	public static extern bool GetOpenFileName( [In,Out] OpenFileName ofn );

	[DllImport( "Comdlg32.dll",SetLastError=true,ThrowOnUnmappableChar=true,CharSet=CharSet.Auto )]
	public static extern bool GetSaveFileName( [In,Out] OpenFileName ofn );

	public static bool FileOpen( [In,Out] OpenFileName ofn )
	{
		return GetOpenFileName( ofn );
	}

	public static bool SaveAs( [In,Out] OpenFileName ofn )
	{
		// The save dialog can change the process's current directory, so SaveAs restores the
		// directory before returning.
		string cd = Directory.GetCurrentDirectory();
		bool rc = GetSaveFileName( ofn );
		Directory.SetCurrentDirectory( cd );
		return rc;
	}
}
