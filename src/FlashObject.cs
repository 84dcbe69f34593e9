/*
 * Drives a light flare from per-frame UpdateLightTex calls that pass the camera position, reading
 * ScreenPos as already set. It hides the flare parts when the camera lies outside the AngleXY
 * window, advances the two-segment LightPow curve started by ShowLight or HideLight, sends screen
 * UVs to each FlashObjectData, and fades and places the Ref line by distance. SetUp must supply a
 * LightCamera before Ref's texture is used.
 */
using UnityEngine;

public class FlashObject : MonoBehaviour
{
	public	int				PixelSizeX = 2;
	public	int				PixelSizeY = 2;
	public	float			RenderSubLength = 100;
	public	float			SizeLength = 100;
	public	float			AnglePer = 3f;
	public	Color			ObjectColor;
	public	Vector3			Sub = new Vector3(0,0,0);
	public	Vector3			ScreenPos;
	public	FlashObjectData[]	FlashList;
	public	Vector3			TexUV;
	public	Color			RefColor;
	public	LineRenderer	Ref;
	public	Vector3			CamEye = new Vector3(0, -3, 0);
	public	float			DrawDisTance = 500;
	public	float			distance = 500;
	public	Transform		tCamDir;
	public	Vector2			AngleXY;
	public	float			WaitTime;
	public	VolLight		mVolLight;

	[Button("show_light", "点灯")]
	public	int				show_l;
	[Button("hide_light", "消灯")]
	public	int				hide_l;

	cListInter		LightPow = new cListInter();
	LightCamera		RenderCam;
	Color			base_col = Color.white;
	float			angle_x;
	float			angle_y;

	public void SetActive(bool flg){
		for (int i = 0; i < FlashList.Length; i++){
			FlashList[i].gameObject.SetActive(flg);
		}
		if (Ref != null){
			Ref.gameObject.SetActive(flg);
		}
		gameObject.SetActive(flg);
	}

	void Awake () {
		if (Ref != null){
			Color c = RefColor;
			c.a = 0;
			Ref.material.SetColor(Define.Shader_TintColor, c);
			Ref.SetPosition(0, base.transform.position);
			Ref.SetPosition(1, base.transform.position);
		}
		// Both segments hold 1, so the light starts fully on.
		LightPow.Create(2);
		LightPow.Set(0, 1.0f);
		LightPow.Set(1, 1.0f);
		LightPow.SetEnd();
		// When neither axis is set above zero, both default to 90 degrees.
		if (AngleXY.x <= 0 && AngleXY.y <= 0){
			AngleXY.x = 90;		//angle_x variable......x is Max And Min
			AngleXY.y = 90;		//angle_y variable......x is Max And Min
		}
	}

	public void SetUp(LightCamera p){
		RenderCam = p;
		if (Ref != null){
			Ref.material.SetTexture(Define.Shader_RenderTex, RenderCam.m_LightCamColorTex);
		}
	}
	void show_light(){
		ShowLight(0.5f);
	}
	void hide_light(){
		HideLight(0.5f);
	}
	
	public void ShowLight(float t){
		// GetLast is the curve's final value, so showing an already lit light does nothing.
		if (LightPow.GetLast() >= 1.0f){
			return;
		}
		float last = LightPow.Get();
		// The curve overshoots: with t = 1 it runs from the current value to 1.1 over 0.5, then to
		// 1.0 over 0.5.
		LightPow.Set(0, cInter.eInter.eAdd, last, 1.1f, t / 2);
		LightPow.Set(1, cInter.eInter.eSub, 1.1f, 1.0f, t / 2);
		LightPow.ReStart();
		UpdateLightPow();
	}
	public void HideLight(float t){
		if (LightPow.GetLast() <= 0.0f){
			return;
		}
		float last = LightPow.Get();
		LightPow.Set(0, cInter.eInter.eAdd, last, 1.1f, t / 2);
		LightPow.Set(1, cInter.eInter.eSub, 1.1f, 0.0f, t / 2);
		LightPow.ReStart();
		UpdateLightPow();
	}
	
	public void UpdateLightTex(Vector3 cam_pos){
		if (!gameObject.activeInHierarchy){
			return;
		}

		// A point behind the camera (z not above 0) or at infinity clears Sub and skips the
		// update.
		if (float.IsInfinity(ScreenPos.z) || ScreenPos.z <= 0.0f){
			Sub = Vector3.zero;
			return;
		}

		if (tCamDir != null){
			tCamDir.LookAt(cam_pos);
			angle_x = tCamDir.localRotation.eulerAngles.x;
			angle_y = tCamDir.localRotation.eulerAngles.y;
			// Euler angles come in 0..360; this maps them to -180..180, e.g. 350 becomes -10.
			if (angle_x > 180.0f){
				angle_x -= 360.0f;
			}
			if (angle_y > 180.0f){
				angle_y -= 360.0f;
			}

			// Limits are exclusive: with AngleXY.x 90, angle_x 90 already hides the flare parts
			// and Ref.
			if (angle_x <= -AngleXY.x || angle_x >= AngleXY.x || angle_y <= -AngleXY.y || angle_y >= AngleXY.y){
				if (Ref != null){
					Ref.gameObject.SetActive(false);
				}
				for (int i = 0; i < FlashList.Length; i++){
					FlashList[i].gameObject.SetActive(false);
				}
				return;
			}else{
				if (Ref != null){
					Ref.gameObject.SetActive(true);
				}
				for (int i = 0; i < FlashList.Length; i++){
					FlashList[i].gameObject.SetActive(true);
				}
			}
		}

		if (!LightPow.IsEnd()){
			LightPow.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
			UpdateLightPow();
		}

		// Screen position becomes 0..1 UV; e.g. x 960 on a 1920-wide screen gives 0.5.
		TexUV.x = ScreenPos.x / Screen.width;
		TexUV.y = ScreenPos.y / Screen.height;

		for (int i = 0; i < FlashList.Length; i++){
			if (FlashList[i].IsLengthRot){
				// Rotation grows with depth: z 10 with AnglePer 3 gives 30 degrees.
				FlashList[i].Rot.localRotation = Quaternion.Euler(0, 0, ScreenPos.z * AnglePer);
			}

			base_col = FlashList[i].BaseColor;
			FlashList[i].BaseColor = base_col;
			FlashList[i].ScreenUV = TexUV;
			FlashList[i].UpdateFlash();
		}

		if (Ref != null){
			distance = Vector3.Distance(cam_pos, base.transform.position);
			if (distance > DrawDisTance){
				RefColor.a = 0.0f;
			}else{
				// Alpha falls linearly with distance and scales with light power; e.g. distance
				// 250 of 500 at power 1 gives 0.25, capped at 0.5.
				RefColor.a = Mathf.Clamp((1-distance / DrawDisTance) * LightPow.Get() * 0.5f, 0, 0.5f);
			}
			Ref.material.SetVector(Define.Shader_TexPos, TexUV);
			Ref.material.SetColor(Define.Shader_TintColor, RefColor);

			if (RefColor.a > 0.0f){
				// Sub.y is the camera's height minus the object's, held at most -1, so the line
				// starts at least one unit below the object.
				Sub.y = -(base.transform.position.y - cam_pos.y);
				if (Sub.y > -1){
					Sub.y = -1;
				}
				Ref.SetPosition(0, base.transform.position + Sub);
				Ref.SetPosition(1, cam_pos + CamEye);
			}
		}
	}
	void UpdateLightPow(){
		for (int i = 0; i < FlashList.Length; i++){
			FlashList[i].SetLightPow(LightPow.Get());
		}
		if (mVolLight != null){
			mVolLight.SetLightPow(LightPow.Get());
		}
	}
}
