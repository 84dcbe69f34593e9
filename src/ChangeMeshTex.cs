/*
 * Swaps the texture on one material of a MeshRenderer, or else of a SkinnedMeshRenderer, for one
 * of the named textures loaded through the material manager. Change validates the index and the
 * name, loads the texture with bilinear filtering and clamping, and optionally finds the material
 * slot by name. It then copies the old texture's wrap mode and writes the main and emission slots,
 * and does so only in play mode.
 */
using UnityEngine;

public class ChangeMeshTex : ClassBase
{
	public MeshRenderer Target = null;
	public SkinnedMeshRenderer Target2 = null;
	public int MatIndex = 0;
	public string MatName;
	public string asset_name;
	public string[] TexName = null; //変更するテクスチャーを選択
	public string shader_tex_name="_MainTex";
	public string shader_emission_name="_EmissionMap";

	public void Change(int no)
	{
		// Indices outside 0..Length-1 are rejected, and so are null or empty names.
		if( no < 0 || no >= TexName.Length )
		{
			Debug.LogError("ChangeMeshTex Err!!");
			return;
		}
		if (TexName[no] == null || TexName[no].Length <= 0)
		{
			Debug.LogError( name + " " + asset_name + " No:" + no + " " + TexName[no] + " LoadErr!!" );
			return;
		}

		Texture tex = cGameMgr.Instance.mMaterialMgr.LoadTex( TexName[no], FilterMode.Bilinear, TextureWrapMode.Clamp );

		if( null != tex && TexName.Length > no )
		{
			// When MatName is given, MatIndex becomes the first material whose name matches it
			// exactly. With no match, MatIndex keeps its earlier value.
			if( null != Target && MatName != null && MatName.Length>0 )
			{
				for( int i = 0; i < Target.materials.Length; i++ )
				{
					if( (Target.materials[i]).name.CompareTo(MatName)==0 )
					{
						MatIndex = i;
						break;
					}
				}
			}

			if( null != Target && null == Target.materials[MatIndex] && null == Target.materials[MatIndex].mainTexture )
			{
				Debug.LogError( MatName + " Err!!" );
				return;
			}
			// Outside play mode the texture is loaded but assigned to nothing.
			if( Application.isPlaying == true )
			{
				// Target is used first. Target2 is used only when Target is missing or its
				// material has no main texture. Copying the wrap mode replaces the Clamp mode
				// requested at load.
				if( null != Target && null != (Target.materials[MatIndex] ) && (Target.materials[MatIndex].mainTexture != null) )
				{
					tex.wrapMode = (Target.materials[MatIndex] ).mainTexture.wrapMode;
					(Target.materials[MatIndex] ).SetTexture( shader_tex_name, tex );
				}
				else if( null != Target2 )
				{
					tex.wrapMode = (Target2.materials[MatIndex] ).mainTexture.wrapMode;
					(Target2.materials[MatIndex] ).SetTexture( shader_tex_name, tex );
				}

				// The emission slot is written only when its name is longer than one character, so
				// an empty name skips it.
				if(shader_emission_name != null && shader_emission_name.Length > 1)
				{
					if(Target != null)
					{
						(Target.materials[MatIndex] ).SetTexture( shader_emission_name, tex );
					}
					else if(Target2 != null)
					{
						(Target2.materials[MatIndex] ).SetTexture( shader_emission_name, tex );
					}
				}
			}
		}
		else
		{
			Debug.LogError( asset_name + " " + TexName[no]  + " LoadErr!!" );
		}
	}
}
