/*
 * Caches asset bundles, textures, sprites and materials in lists on one MonoBehaviour, and builds
 * materials from text tables. Awake turns the BaseShader entries into base materials and appends
 * AddShader, so each Create_ method clones a fixed BaseMaterial index. LoadTbl fills the texture,
 * material and body-colour tables. SearchCreateMat and the table path of LoadTex can only find
 * entries after that. Texture, sprite and material requests are matched by name against the cached
 * lists, so a repeated request returns the object made by the first. The Remove methods unload or
 * destroy cached objects and empty their lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialMgr : SingletonMonoBehaviour<MaterialMgr> {

	/// <summary>
	/// Each attribute names one of the three table loaders below, OpenTexTbl, OpenMatTbl and
	/// OpenBodyColor; the int fields only carry the attribute.
	/// </summary>
	[Button("OpenTexTbl","テクスチャーテーブル")]	public int open_tex;
	[Button("OpenMatTbl","マテリアルテーブル")]	public int open_mat;
	[Button("OpenBodyColor","車体カラーテーブル")]	public int open_body_color;

	/// <summary>
	/// Appended after the shader-built materials in CreateBaseMat, so their BaseMaterial indices
	/// start at BaseShader.Count.
	/// </summary>
	public List<Material>		AddShader = new List<Material>();
	/// <summary>
	/// Order matters: the Create_ methods read BaseMaterial indices 0, 1, 3, 4, 5, 6 and 7, so
	/// BaseShader plus AddShader must supply at least eight entries in the expected order.
	/// </summary>
	public List<Shader>			BaseShader = new List<Shader>();
	public List<Material>		BaseMaterial = new List<Material>();
	/// <summary>
	/// Holds the materials registered by the Create_ methods; GetMaterial searches it by name and
	/// RemoveMat destroys its contents.
	/// </summary>
	public List<Material>		OrgMatList = new List<Material>();

	/// <summary>
	/// Entries can become null when Unity destroys a bundle, so UpdateAB prunes them before name
	/// comparisons.
	/// </summary>
	public List<AssetBundle> AssetBundleList = new List<AssetBundle>();
	/// <summary>
	/// Keyed by the lowercased name that LoadTex assigns to each texture it loads.
	/// </summary>
	public List<Texture2D> LoadTexList = new List<Texture2D>();
	/// <summary>
	/// Only read by LoadNormTex; nothing in this class adds to it.
	/// </summary>
	public List<Texture2D> NormMapTexList = new List<Texture2D>();
	public List<Sprite> LoadSpriteList = new List<Sprite>();

	//テクスチャーテーブル
	public List<TexTblData> mTexTbl = new List<TexTblData>();
	//マテリアルテーブル
	public List<MatData> mMatTbl = new List<MatData>();

#region body_color

	/// <summary>
	/// Filled by OpenBodyColor and searched by SearchBodyColor on its Body field.
	/// </summary>
	public List<BodyColor>	mBodyColor = new List<BodyColor>();

#endregion

	#region AssetBundle
		
	//アセットバンドルリスト追加
	public void AddAssetBundle(List<string> asset_name_list)
	{
		// Each name goes through the single-name overload, which skips names already present.
		for (int i = 0; i < asset_name_list.Count; i++) {
			AddAssetBundle(asset_name_list[i]);
		}

	}

	//アセットバンドル追加+Load
	public AssetBundle AddAssetBundle(string asset_name)
	{
		// Pruning first keeps the .name access below from hitting a destroyed bundle.
		UpdateAB();

		//重複チェック
		for (int i = 0; i < AssetBundleList.Count; i++) {
			// The name is compared as given, while the loader below is asked for the lowercased
			// name.
			if (AssetBundleList[i].name.CompareTo(asset_name) == 0) {
				return AssetBundleList[i];
			}
		}

		AssetBundle asset = cGameMgr.Instance.Loader.GetAssetBundle(asset_name.ToLower());
		// A failed load returns null and is not cached, so a later call tries again.
		if (asset != null) {
			AssetBundleList.Add(asset);
		}

		return asset;
	}

	//アセットバンドルリスト追加(アセットバンドルが渡される)
	public void AddAssetBundle(List<AssetBundle> asset_list)
	{
		UpdateAB();

		for (int i = 0; i < asset_list.Count; i++) {
			//重複チェック
			bool is_break = false;
			for (int j = 0; j < AssetBundleList.Count; j++) {
				if (AssetBundleList[j].name.CompareTo(asset_list[i].name) == 0) {
					is_break = true;
					break;
				}
			}

			if (is_break) {
				continue;
			}
			// Because each new bundle is appended before the next is checked, a second bundle with
			// the same name in asset_list is also skipped.
			AssetBundleList.Add(asset_list[i]);
		}

	}

	//アセットバンドルリストから外す。データ自体はそのまま
	public void OutofAssetList(string asset_name)
	{
		// Only the first matching entry is removed, and the bundle is not unloaded, so its loaded
		// assets stay alive.
		for (int i = 0; i < AssetBundleList.Count; i++) {
			if (AssetBundleList[i] == null) {
				continue;
			}

			if (AssetBundleList[i].name.CompareTo(asset_name) == 0) {
				AssetBundleList.RemoveAt(i);
				return;
			}
		}

	}

	//アセットバンドル心中
	public void RemoveAssetBundle()
	{
		// Unload(true) also unloads objects loaded from the bundle, so cached textures and sprites
		// from it become null and are later pruned by TexNullRemove or LoadSprite.
		for (int i = 0; i < AssetBundleList.Count; i++) {
			if (AssetBundleList[i] != null) {
				AssetBundleList[i].Unload(true);
				AssetBundleList[i] = null;
			}
		}
		AssetBundleList.Clear();
	}


	//指定したリストのものを削除
	public void RemoveAssetBundle(List<string> asset_name_list)
	{
		for (int i = 0; i < asset_name_list.Count; i++) {
			RemoveAssetBundle(asset_name_list[i]);
		}
	}

	//アセットバンドル心中
	public bool RemoveAssetBundle(string asset_name)
	{
		// Null entries are pruned during the search; the i-- keeps the element that shifts into
		// slot i from being skipped.
		for (int i = 0; i < AssetBundleList.Count; i++) {
			if (AssetBundleList[i] == null) {
				AssetBundleList.RemoveAt(i);
				i--;
			} else if (AssetBundleList[i].name.CompareTo(asset_name) == 0) {
				AssetBundleList[i].Unload(true);
				AssetBundleList[i] = null;
				AssetBundleList.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	//更新――nullになったりするので。
	public void UpdateAB()
	{
		// The i-- re-checks the slot after each removal. For example, [A, null, null, B] becomes
		// [A, null, B] at i = 1; i steps back and returns to 1, and the next removal leaves [A,
		// B].
		for (int i = 0; i < AssetBundleList.Count; i++) {
			if (AssetBundleList[i] == null) {
				AssetBundleList.RemoveAt(i);
				i--;
			}
		}
	}

	//スプライトを取得
	public Sprite LoadSprite(string sprite_name, FilterMode fil = FilterMode.Bilinear)
	{
		// Destroyed sprites are pruned first so the name comparison below does not touch them.
		for (int i = 0; i < LoadSpriteList.Count; i++) {
			if (LoadSpriteList[i] == null) {
				LoadSpriteList.RemoveAt(i);
				i--;
			}
		}

		//重複回避
		for (int i = 0; i < LoadSpriteList.Count; i++) {
			// Unlike LoadTex, the sprite name is not lowercased, so the cache match is
			// case-sensitive.
			if (LoadSpriteList[i].name.CompareTo(sprite_name) == 0) {
				return LoadSpriteList[i];
			}
		}

		// Bundles are scanned in list order, and the first asset path that matches and loads wins.
		for (int i = 0; i < AssetBundleList.Count; i++) {
			string[] names = AssetBundleList[i].GetAllAssetNames();
			foreach (string name in names) {
				// The leading slash anchors the name. For example, "icon" matches "ui/icon.bytes"
				// but not "ui/bigicon.bytes".
				if (name.Contains("/"+sprite_name+".bytes")) {
					Sprite sp = cGameMgr.Instance.Loader.LoadSprite(AssetBundleList[i], sprite_name, fil, Define.PIVOT_CENTER);
					// When the loader returns null, the scan continues through the remaining names
					// and bundles.
					if (sp != null) {
						sp.name = sprite_name;
						LoadSpriteList.Add(sp);
						return sp;
					}
				}
			}
		}

		//NoResはリスト化しない
		Debug.LogError("LoadSprite!! " + sprite_name);

		// Failures are not cached, so every call for a missing sprite rescans all bundles and logs
		// again.
		return null;
	}

	//ノーマルマップだけ、テクスチャーを渡さない
	public Texture2D LoadNormTex(string tex_name)
	{
		// This is a lookup only: it returns a texture already in NormMapTexList, or null.
		if (tex_name == null) {
			return null;
		}

		//重複回避
		for (int i = 0; i < NormMapTexList.Count; i++) {
			if (NormMapTexList[i].name.CompareTo(tex_name) == 0) {
				return NormMapTexList[i];
			}
		}

		return null;
	}

	//テクスチャーを取得
	public Texture2D LoadTex(string tex_name, FilterMode fil = FilterMode.Bilinear, TextureWrapMode warp = TextureWrapMode.Clamp, bool is_search_tex = false)
	{
		// Null and empty names log an error and return null without touching any list.
		if ((tex_name == null) || (tex_name.Length <= 0)) {
			Debug.LogError("LoadTex Null!! " + tex_name);
			return null;
		}

		//小文字
		tex_name = tex_name.ToLower();
		
		//重複回避
		for (int i = 0; i < LoadTexList.Count; i++) {
			if (LoadTexList[i].name.CompareTo(tex_name) == 0) {
				return LoadTexList[i];
			}
		}

		//Tblデータから
		if (is_search_tex) {
			TexTblData tex_data = SearchTexTblData(tex_name);
			if (tex_data != null) {
				// AddAssetBundle returns the cached bundle or loads and caches it.
				AssetBundle asset = AddAssetBundle(tex_data.ABName);
				if (asset != null) {
					Texture2D tex_asset = cGameMgr.Instance.Loader.LoadTex(asset, tex_name, tex_data.fil);
					if (tex_asset != null) {
						tex_asset.wrapMode = tex_data.warp;
						tex_asset.name = tex_name;
						LoadTexList.Add(tex_asset);
						return tex_asset;
					}
				} else {
					// If the bundle cannot be obtained, the loader's string overload is tried with
					// the table's bundle name.
					Debug.LogError("NoAB!! " + tex_data.ABName);
					Texture2D tex_asset = cGameMgr.Instance.Loader.LoadTex(tex_data.ABName, tex_name, tex_data.fil);
					if (tex_asset != null) {
						tex_asset.wrapMode = tex_data.warp;
						tex_asset.name = tex_name;
						LoadTexList.Add(tex_asset);
						return tex_asset;
					}
				}
			}
		}

		// The bundle scan is reached when is_search_tex is false, when the name has no table
		// entry, or when the table path produced no texture.
		for (int i = 0; i < AssetBundleList.Count; i++) {

			if (AssetBundleList[i] == null) {
				continue;
			}

			string[] names = AssetBundleList[i].GetAllAssetNames();
			foreach (string name in names) {
				// Uses the same "/name.bytes" suffix match as LoadSprite, here with the lowercased
				// name.
				if (name.Contains("/"+tex_name+".bytes")) {
					Texture2D tex = cGameMgr.Instance.Loader.LoadTex(AssetBundleList[i], tex_name, fil);
					if (tex != null) {
						// Only on this path do the caller's fil and warp apply.
						tex.wrapMode = warp;
						tex.name = tex_name;
						LoadTexList.Add(tex);
						return tex;
					}
				}
			}

		}

			//NoResはリスト化しない
		Debug.LogError("LoadTex!! " + tex_name);


		// Misses are neither cached nor remembered, so each call repeats the search.
		return null;
	}

	//マテリアルにテクスチャー登録　Emission
	public Texture2D	SetMaterialTexE(string tex_name, Material mat, FilterMode fil = FilterMode.Bilinear, TextureWrapMode warp = TextureWrapMode.Clamp)
	{
		// The same texture goes into both the main and emission slots; if LoadTex returns null,
		// both slots are set to null.
		Texture2D tex = LoadTex(tex_name);
		mat.SetTexture(Define.Shader_MainTex, tex);
		mat.SetTexture(Define.Shader_EmissionMap, tex);
		return tex;
	}

	//マテリアルにテクスチャー登録　Emission Bump
	public Texture2D	SetMaterialTexEB(string tex_name, string n_tex_name, Material mat, FilterMode fil = FilterMode.Bilinear, TextureWrapMode warp = TextureWrapMode.Clamp)
	{
		Texture2D		tex = LoadTex(tex_name);
		mat.SetTexture(Define.Shader_MainTex, tex);
		mat.SetTexture(Define.Shader_EmissionMap, tex);

		// The normal map comes only from NormMapTexList, so an unknown name sets the bump slot to
		// null.
		mat.SetTexture(Define.Shader_BumpMap, LoadNormTex(n_tex_name));

		return tex;
	}

	//テクスチャー削除
	public void	RemoveTex()
	{
		cGameMgr.Instance.DestroyTex(LoadTexList);
	}

	//テクスチャー削除
	public void	RemoveTex(string tex_name)
	{
		for (int i = 0; i < LoadTexList.Count; i++) {
			if (LoadTexList[i] != null) {
				if (LoadTexList[i].name.CompareTo(tex_name) == 0) {
					// Passing true lets DestroyImmediate destroy asset objects. The name is
					// compared as given, so it should be lowercase to match entries that LoadTex
					// stored.
					DestroyImmediate(LoadTexList[i],true);
					LoadTexList[i] = null;
					LoadTexList.RemoveAt(i);
					return;
				}
			}
		}
	}

	//空白、NULLになっているものの削除
	public void TexNullRemove()
	{
		// Catches textures destroyed elsewhere, such as by a bundle Unload(true); the i--
		// re-checks the shifted slot.
		for (int i = 0; i < LoadTexList.Count; i++) {
			if (LoadTexList[i] == null) {
				LoadTexList.RemoveAt(i);
				i--;
			}
		}
	}

	//スプライト削除
	public void	RemoveSprite()
	{
		cGameMgr.Instance.DestroySprite(LoadSpriteList);
	}

	#endregion

	#region Material作成

	void Awake()
	{
		// Base materials are built once at Awake, so BaseShader and AddShader must already be
		// assigned.
		CreateBaseMat();
	}

	//各Tblデータ
	public void	LoadTbl()
	{
		// Loads the texture table, the material table and the body-colour table, in that order.
		OpenTexTbl();
		OpenMatTbl();
		OpenBodyColor();
	}

	//Base作成
	public void CreateBaseMat()
	{
		for(int i=0; i<BaseShader.Count; i++) {
			// A fresh Material per shader, added in BaseShader order.
			Material mat = new Material(BaseShader[i]);
			mat.hideFlags = HideFlags.None;
			BaseMaterial.Add(mat);
		}
		if (AddShader.Count > 0) {
			// For example, 5 shaders and 3 added materials give indices 0–4 from shaders and 5–7
			// from AddShader.
			BaseMaterial.AddRange(AddShader);
		}

	}

	//名前からマテリアル取得
	public Material	GetMaterial(string mat_name)
	{
		// Exact name match; the first entry with the name is returned.
		for (int i = 0; i < OrgMatList.Count; i++) {
			if (OrgMatList[i].name.CompareTo(mat_name) == 0) {
				return OrgMatList[i];
			}
		}
		return null;
	}

	public enum LuxCullingMode {
		Off=0,
		Front,
		Back
	}

	/// <summary>
	/// The ordinal is written to the shader's _Mode property, running from Opaque = 0 to
	/// OpaqueOverColor = 10.
	/// </summary>
	public enum Lux_BlendMode
	{
		Opaque,
		Cutout,
		Fade,
		Transparent,
		OpaqueCutout,
		OpaqueFade,
		OpaqueTransparent,
		Opaque2010,
		OpaqueStencil,
		FadeOver,
		OpaqueOverColor,
	}

	public Material Create_Lux_StandardSpecular(string mat_name, Lux_BlendMode mode, LuxCullingMode cull, string main_tex, Color main_color, string emission_tex, Color emission_color, Color spe_color, float smoothess,  string norm_map, float norm_pow, FilterMode fil = FilterMode.Bilinear, TextureWrapMode warp = TextureWrapMode.Clamp)
	{
		//重複回避
		Material	old_mat = GetMaterial(mat_name);
		// An existing material with this name is returned as-is, even if every other argument
		// differs.
		if (old_mat != null) {
			return old_mat;
		}

		Material mat;
		mat = cGameMgr.Instance.MgrInstantiate<Material>(BaseMaterial[0]);
		mat.name = mat_name;
		// The blend setup runs first and disables _NORMALMAP; the keyword is re-enabled below only
		// when a normal map is found.
		SetupLuxMaterial(mat, mode);
		SetupLuxMaterial(mat, cull);

		// Passing true lets the texture table choose the bundle, filter and wrap mode.
		Texture2D tex = LoadTex(main_tex, fil, warp, true);//全部　main tex
		Texture2D e_tex = LoadTex(emission_tex, fil, warp, true);
		Texture2D norm_tex = LoadNormTex(norm_map);//ノーマルマップはロードをかけない
		if (tex != null) {
			mat.SetTexture(Define.Shader_MainTex, tex);
		}
		// Colours are set even when a texture is missing, so the material still gets its tint.
		mat.SetColor(Define.Shader_Color, main_color);

		if (e_tex != null) {
			mat.SetTexture(Define.Shader_EmissionMap, e_tex);
		}
		mat.SetColor(Define.Shader_EmissionColor, emission_color);

		mat.SetColor(Define.Shader_SpeColor, spe_color);
		mat.SetFloat(Define.Shader_Glossiness, smoothess);

		// The bump scale and _NORMALMAP are only set when LoadNormTex finds the texture in the
		// cache.
		if (norm_tex != null) {
			mat.SetTexture(Define.Shader_BumpMap, norm_tex);
			mat.SetFloat(Define.Shader_BumpScale, norm_pow);
			mat.EnableKeyword("_NORMALMAP");
		}

		OrgMatList.Add(mat);
		return mat;
	}

	public Material Create_InLight(string mat_name, string main_tex, Color main_color, string emission_tex, Color emission_color, FilterMode fil = FilterMode.Bilinear, TextureWrapMode warp = TextureWrapMode.Clamp)
	{
		//重複回避
		Material	old_mat = GetMaterial(mat_name);
		if (old_mat != null) {
			return old_mat;
		}
		// Clones BaseMaterial[3], so this depends on the order of BaseShader and AddShader.
		Material mat = cGameMgr.Instance.MgrInstantiate<Material>(BaseMaterial[3]);
		mat.name = mat_name;

		Texture2D tex = LoadTex(main_tex, fil, warp, true);//全部　main tex
		Texture2D e_tex = LoadTex(emission_tex, fil, warp, true);
		if (tex != null) {
			mat.SetTexture(Define.Shader_MainTex, tex);
		}
		mat.SetColor(Define.Shader_Color, main_color);

		if (e_tex != null) {
			mat.SetTexture(Define.Shader_EmissionMap, e_tex);
		}
		mat.SetColor(Define.Shader_EmissionColor, emission_color);

		OrgMatList.Add(mat);
		return mat;
	}
	

	public Material Create_RainMaskBlue(string mat_name, Color main_color)
	{
		//重複回避
		Material	old_mat = GetMaterial(mat_name);
		if (old_mat != null) {
			return old_mat;
		}
		// Clones BaseMaterial[4] and sets only the tint colour.
		Material mat = cGameMgr.Instance.MgrInstantiate<Material>(BaseMaterial[4]);
		mat.name = mat_name;

		mat.SetColor(Define.Shader_TintColor, main_color);

		OrgMatList.Add(mat);
		return mat;
	}

	public Material Create_WndDist_withBlue(string mat_name, Color main_color)
	{
		//重複回避
		Material	old_mat = GetMaterial(mat_name);
		if (old_mat != null) {
			return old_mat;
		}
		// Clones BaseMaterial[5] and sets only the main colour.
		Material mat = cGameMgr.Instance.MgrInstantiate<Material>(BaseMaterial[5]);
		mat.name = mat_name;

		mat.SetColor(Define.Shader_Color, main_color);

		OrgMatList.Add(mat);
		return mat;
	}

	public Material Create_TrainInStencil(string mat_name)
	{
		//重複回避
		Material	old_mat = GetMaterial(mat_name);
		if (old_mat != null) {
			return old_mat;
		}
		// Clones BaseMaterial[6] with no property changes, just a name and registration.
		Material mat = cGameMgr.Instance.MgrInstantiate<Material>(BaseMaterial[6]);
		mat.name = mat_name;

		OrgMatList.Add(mat);
		return mat;
	}

	public Material Create_Toon(string mat_name, Lux_BlendMode mode, string main_tex, Color main_color, Color emission_color, Color spe_color, float alpha_cut, FilterMode fil = FilterMode.Bilinear, TextureWrapMode warp = TextureWrapMode.Clamp)
	{
		//重複回避
		Material	old_mat = GetMaterial(mat_name);
		if (old_mat != null) {
			return old_mat;
		}
		// Clones BaseMaterial[7].
		Material	mat = cGameMgr.Instance.MgrInstantiate<Material>(BaseMaterial[7]);
		mat.name = mat_name;


		// Self-lighting and reflection are forced on, each by its float toggle together with its
		// keyword.
		mat.SetFloat(Define.Shader_Toon_B_SelfLit, 1);
		mat.EnableKeyword("N_F_SL_ON");
		mat.SetFloat(Define.Shader_Toon_B_Ref, 1);
		mat.EnableKeyword("N_F_R_ON");

		// Cutout is enabled only for a positive alpha_cut, for example 0.5; zero or a negative
		// value leaves it off.
		if (alpha_cut > 0) {
			mat.SetFloat(Define.Shader_Toon_B_Cutout, 1);
			mat.EnableKeyword("N_F_CO_ON");
			mat.SetFloat(Define.Shader_Toon_Cutout, alpha_cut);
			mat.SetFloat(Define.Shader_Toon_Cutout_AlphaBase, 1);
		}

		Texture2D tex = LoadTex(main_tex, fil, warp, true);//全部　main tex
		if (tex != null) {
			mat.SetTexture(Define.Shader_MainTex, tex);
		}

		// The Color arguments act as three-float packs. Emission (1, 0.5, 0.2) gives light
		// intensity 1, self-lit intensity 0.5 and shadow hardness 0.2; spe_color's r, g and b feed
		// reflection intensity, roughness and metallic.
		mat.SetFloat(Define.Shader_Toon_Light_Intensity, emission_color.r);
		mat.SetFloat(Define.Shader_Toon_SelfLit_Intensity, emission_color.g);
		mat.SetFloat(Define.Shader_Toon__SelfShadowHardness, emission_color.b);

		mat.SetFloat(Define.Shader_Toon_Ref_Intensity, spe_color.r);
		mat.SetFloat(Define.Shader_Toon_Ref_Roughtness, spe_color.g);
		mat.SetFloat(Define.Shader_Toon_Ref_Metalic, spe_color.b);

		OrgMatList.Add(mat);
		return mat;
	}

	//テーブルからMat作成
	public Material SearchCreateMat(string mat_name)
	{
		MatData mat_data = SearchMatData(mat_name);
		if (mat_data == null) {
			Debug.LogError("NoMat! " + mat_name);
			return null;
		}
		
		Material mat = null;
		// Standard and UnlitTex have no branch here, so for them mat stays null and the error
		// below is logged.
		if (mat_data.mShaderType == ShaderType.Lux) {
			mat = Create_Lux_StandardSpecular(	mat_name,
												mat_data.mLux_BlendMode,
												mat_data.mLuxCullingMode,
												mat_data.mTex,
												mat_data.mColor,
												mat_data.mEmiTex,
												mat_data.mEmiColor,
												mat_data.SpeColor,
												mat_data.Smooth,
												mat_data.mNormTex,
												mat_data.Norm,
												FilterMode.Bilinear,
												TextureWrapMode.Clamp);
		} else if (mat_data.mShaderType == ShaderType.InLight) {
			mat = Create_InLight(mat_name, mat_data.mTex, mat_data.mColor, mat_data.mEmiTex, mat_data.mEmiColor);
		} else if (mat_data.mShaderType == ShaderType.StencilTransparent) {
			mat = Create_RainMaskBlue(mat_name, mat_data.mColor);
		} else if (mat_data.mShaderType == ShaderType.TrainWndDist_withBlue) {
			mat = Create_WndDist_withBlue(mat_name, mat_data.mColor);
		} else if (mat_data.mShaderType == ShaderType.TrainInStencil) {
			mat = Create_TrainInStencil(mat_name);
		} else if (mat_data.mShaderType == ShaderType.Toon) {
			mat = Create_Toon(mat_name, mat_data.mLux_BlendMode, mat_data.mTex, mat_data.mColor, mat_data.mEmiColor, mat_data.SpeColor, mat_data.AlphaCut);
		}

		if (mat == null) {
			Debug.LogError(mat_name+" Err!!");
		}
		return mat;
	}

	public void SetupLuxMaterial(Material material, LuxCullingMode cull)
	{
		// Maps each Lux culling value to the matching Unity CullMode and stores it as a float.
		switch (cull){
		case LuxCullingMode.Back:
			material.SetFloat(Define.Shader_Cull, (float)UnityEngine.Rendering.CullMode.Back);
			break;
		case LuxCullingMode.Front:
			material.SetFloat(Define.Shader_Cull, (float)UnityEngine.Rendering.CullMode.Front);
			break;
		case LuxCullingMode.Off:
			material.SetFloat(Define.Shader_Cull, (float)UnityEngine.Rendering.CullMode.Off);
			break;
		}
	}

	private void SetupLuxMaterial(Material material, Lux_BlendMode blendMode)
	{
		// Stores the enum ordinal so the shader's mode property matches the state set below.
		material.SetFloat("_Mode", (float)blendMode);

		// Resets optional feature keywords so the clone starts from a known state whatever the
		// base material had.
		material.DisableKeyword("_WETNESS_SIMPLE");
		material.DisableKeyword("_WETNESS_RIPPLES");
		material.DisableKeyword("_WETNESS_FLOW");
		material.DisableKeyword("_WETNESS_FULL");
		material.DisableKeyword("LOD_FADE_PERCENTAGE");
		material.DisableKeyword("LOD_FADE_CROSSFADE");
		material.DisableKeyword("_SNOW");
		material.DisableKeyword("LOD_FADE_CROSSFADE");
		material.DisableKeyword("GEOM_TYPE_MESH");
		material.DisableKeyword("_NORMALMAP");

		// Emission is enabled in every blend mode.
		material.EnableKeyword("_EMISSION");
		switch (blendMode)
		{
		case Lux_BlendMode.Opaque:
			material.SetOverrideTag("RenderType", "");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.Zero);
			material.SetInt(Define.Shader_ZWrite, 1);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			// A renderQueue of -1 makes Unity use the queue defined by the shader.
			material.renderQueue = -1;
			break;
		case Lux_BlendMode.OpaqueCutout:
			material.SetOverrideTag("RenderType", "TransparentCutout");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.Zero);
			material.SetInt(Define.Shader_ZWrite, 1);
			material.EnableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			// Queues 500 and 600 draw these modes well before the default geometry queue of 2000.
			material.renderQueue = 500;
			break;
		case Lux_BlendMode.OpaqueFade:
			material.SetOverrideTag("RenderType", "Transparent");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			material.SetInt(Define.Shader_ZWrite, 0);
			material.DisableKeyword("_ALPHATEST_ON");
			material.EnableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = 600;
			break;
		case Lux_BlendMode.OpaqueTransparent:
			material.SetOverrideTag("RenderType", "Transparent");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			material.SetInt(Define.Shader_ZWrite, 0);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = 600;
			break;
		case Lux_BlendMode.OpaqueStencil:
			material.SetOverrideTag("RenderType", "");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.Zero);
			material.SetInt(Define.Shader_ZWrite, 1);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			// 1900 places this material just ahead of ordinary geometry.
			material.renderQueue = 1900; // geometry
			break;
		case Lux_BlendMode.Opaque2010:
			material.SetOverrideTag("RenderType", "");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.Zero);
			material.SetInt(Define.Shader_ZWrite, 1);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = 2010; // geometry
			break;
		case Lux_BlendMode.OpaqueOverColor:
			material.SetOverrideTag("RenderType", "");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.Zero);
			material.SetInt(Define.Shader_ZWrite, 1);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			material.EnableKeyword("_OVERCOLOR");
			material.renderQueue = -1;
			break;
		case Lux_BlendMode.Cutout:
			material.SetOverrideTag("RenderType", "TransparentCutout");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.Zero);
			material.SetInt(Define.Shader_ZWrite, 1);
			material.EnableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			// 2450 is Unity's alpha-test queue.
			material.renderQueue = 2450;
			break;
		case Lux_BlendMode.Fade:
			material.SetOverrideTag("RenderType", "Transparent");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			material.SetInt(Define.Shader_ZWrite, 0);
			material.DisableKeyword("_ALPHATEST_ON");
			material.EnableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			// 3000 is Unity's transparent queue.
			material.renderQueue = 3000;
			break;
		case Lux_BlendMode.Transparent:
			material.SetOverrideTag("RenderType", "Transparent");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			material.SetInt(Define.Shader_ZWrite, 0);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = 3000;
			break;
		// FadeOver changes no blend state; only _Mode and the keyword reset above apply.
		case Lux_BlendMode.FadeOver:
			break;

		}
	}

	/// <summary>
	/// Read from MatData.mShaderType by SearchCreateMat to choose a Create_ method.
	/// </summary>
	public enum ShaderType
	{
		Lux,
		Standard,
		UnlitTex,
		InLight,
		StencilTransparent,
		TrainWndDist_withBlue,
		TrainInStencil,
		Toon
	}

	public enum StanderdBlendMode
	{
		Opaque,
		Cutout,
		Fade,
		Transparent
	}

	/// <summary>
	/// Clones BaseMaterial[1] without a name check and returns nothing; the result is reachable
	/// only through OrgMatList and GetMaterial.
	/// </summary>
	public void Create_Standard(string mat_name, StanderdBlendMode mode, Texture main_tex, Color main_color, Texture emission_tex, Color emission_color)
	{
		Material	mat = cGameMgr.Instance.MgrInstantiate<Material>(BaseMaterial[1]);
		mat.name = mat_name;
		
		SetupMaterial(mat, mode);
		mat.SetTexture(Define.Shader_MainTex, main_tex);
		mat.SetColor(Define.Shader_Color, main_color);

		mat.SetTexture(Define.Shader_EmissionMap, main_tex);
		mat.SetColor(Define.Shader_EmissionColor, main_color);

		OrgMatList.Add(mat);
	}

	
	/// <summary>
	/// Static, so it can set up any material. Its Fade and Transparent queues are 3001, while the
	/// Lux equivalents use 3000.
	/// </summary>
	public static void SetupMaterial(Material material, StanderdBlendMode blendMode)
	{
		switch (blendMode)
		{
		case StanderdBlendMode.Opaque:
			material.SetOverrideTag("RenderType", "");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.Zero);
			material.SetInt(Define.Shader_ZWrite, 1);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = -1;
			break;
		case StanderdBlendMode.Cutout:
			material.SetOverrideTag("RenderType", "TransparentCutout");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.Zero);
			material.SetInt(Define.Shader_ZWrite, 1);
			material.EnableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = 2450;
			break;
		case StanderdBlendMode.Fade:
			material.SetOverrideTag("RenderType", "Transparent");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			material.SetInt(Define.Shader_ZWrite, 0);
			material.DisableKeyword("_ALPHATEST_ON");
			material.EnableKeyword("_ALPHABLEND_ON");
			material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = 3001;
			break;
		case StanderdBlendMode.Transparent:
			material.SetOverrideTag("RenderType", "Transparent");
			material.SetInt(Define.Shader_SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt(Define.Shader_DstBlend, (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			material.SetInt(Define.Shader_ZWrite, 0);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = 3001;
			break;

		}
		
	}

	//マテリアル削除
	public void	RemoveMat()
	{
		// Entries are nulled before Clear so no slot keeps a destroyed material during the loop.
		for (int i = 0; i < OrgMatList.Count; i++) {
			if (OrgMatList[i] != null) {
				// Destroys every material registered by the Create_ methods, including any still
				// assigned to renderers.
				DestroyImmediate(OrgMatList[i]);
				OrgMatList[i] = null;
			}
		}

		OrgMatList.Clear();
	}
	#endregion

	#region テーブル読み込み

	//テクスチャーデータテーブルを確保
	public void OpenTexTbl()
	{

		// The first argument is the same for all three table loaders; the second selects the
		// table.
		string tbl = cGameMgr.Instance.Loader.LoadString("tex_tbl", "tex_tbl");

		string[] mBaseLine = cGameMgr.Instance.ReadTblLine(tbl);	//行

		//Count探す。
		int data_count_pos = -1;
		// The layout is a line containing "Count:" whose second field is the row count, followed
		// by the rows. For example, a "Count:" line at index 2 with value 3 means rows 3, 4 and 5.
		for(int i=0; i<mBaseLine.Length; i++)
		{
			if(mBaseLine[i].Contains("Count:")) {
				data_count_pos = i;
				break;
			}
		}

		// The table must contain a "Count:" line; without one, data_count_pos stays -1 and the
		// indexing throws. A count larger than the remaining lines also throws.
		int count = int.Parse(cGameMgr.Instance.ReadTbl(mBaseLine[data_count_pos])[1]);
		for(int i=0; i<count; i++)
		{
			string[] line_data = cGameMgr.Instance.ReadTbl(mBaseLine[data_count_pos+1+i]);
			TexTblData tex_tbl = new TexTblData();
			tex_tbl.Read(line_data);
			// Rows are appended, so loading twice duplicates entries; SearchTexTblData returns the
			// first.
			mTexTbl.Add(tex_tbl);
		}
	}

	//テクスチャーテーブルから探してデータを返す
	public TexTblData SearchTexTblData(string tex_name)
	{
		// LoadTex passes a lowercased name, so table names must be lowercase to match.
		for(int i=0; i<mTexTbl.Count; i++) {
			if (mTexTbl[i].name.CompareTo(tex_name) == 0) {
				return mTexTbl[i];
			}
		}
		return null;
	}


	//マテリアルテーブルを確保
	public void OpenMatTbl()
	{
		
		// Same "Count:" layout as the texture table.
		string tbl = cGameMgr.Instance.Loader.LoadString("tex_tbl", "mat_tbl");
		
		string[] mBaseLine = cGameMgr.Instance.ReadTblLine(tbl);	//行
		
		//Count探す。
		int data_count_pos = -1;
		for(int i=0; i<mBaseLine.Length; i++)
		{
			if(mBaseLine[i].Contains("Count:")) {
				data_count_pos = i;
				break;
			}
		}
		
		int count = int.Parse(cGameMgr.Instance.ReadTbl(mBaseLine[data_count_pos])[1]);
		for(int i=0; i<count; i++)
		{
			string[] line_data = cGameMgr.Instance.ReadTbl(mBaseLine[data_count_pos+1+i]);
			MatData mat_data = new MatData();
			mat_data.Read(line_data);
			mMatTbl.Add(mat_data);
		}
	}

	//マテリアルテーブルから探してデータを返す
	public MatData SearchMatData(string mat_name)
	{
		// Exact, case-sensitive match; the first row with the name wins.
		for(int i=0; i<mMatTbl.Count; i++) {
			if (mMatTbl[i].name.CompareTo(mat_name) == 0) {
				return mMatTbl[i];
			}
		}
		return null;
	}
	#endregion
	#region 車体カラー

	/// <summary>
	/// Returns the first entry whose Body equals org, or null.
	/// </summary>
	public BodyColor	SearchBodyColor(Define.eOrg org)
	{
		for (int i = 0; i < mBodyColor.Count; i++) {
			if (mBodyColor[i].Body == org) {
				return mBodyColor[i];
			}
		}
		return null;
	}

	//車体のマテリアルテーブルを確保
	public void OpenBodyColor()
	{
		
		string tbl = cGameMgr.Instance.Loader.LoadString("tex_tbl", "body_color");
		
		string[] mBaseLine = cGameMgr.Instance.ReadTblLine(tbl);	//行

		// Works as a two-state reader: a body line, then MatNameCnt material lines, then the next
		// body line.
		bool is_body = true;
		BodyColor body_col = null;
		int mat_cnt=0;
		//全部入り
		for(int i=0; i<mBaseLine.Length; i++)
		{
			string[] data = cGameMgr.Instance.ReadTbl(mBaseLine[i]);
			if(is_body) {	//ボディーデータ
				body_col = new BodyColor();
				body_col.ReadBody(data);
				is_body = false;
				mat_cnt = 0;
				// A body line on the last line is added at once, because no material lines can
				// follow to complete it.
				if (i >= mBaseLine.Length-1) {
					mBodyColor.Add(body_col);
				}
			} else {
				body_col.ReadMat(data);
				mat_cnt ++;
				// For example, with MatNameCnt 2 the lines are body, material, material; the
				// second material line completes the entry and the next line starts a new body.
				if (mat_cnt >= body_col.MatNameCnt) {
					is_body = true;
					mBodyColor.Add(body_col);
				}
			}
		}
	}

	#endregion

}
