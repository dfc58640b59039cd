/*
 * Runs the character creation screen. Arrow buttons step the face, hair style, hair color and
 * guild indices with wraparound, and each change is pushed to EquipmentManager or the guild
 * preview. Hair, face and color choices set zoomed, so Update eases the camera to
 * cameraPositions[1]; guild choices ease it back to [0]. Continue writes the chosen indices and
 * default equipment to PlayerPrefs, grants starting coins and loads the tutorial scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CustomizationManager : MonoBehaviour {

	public UI ui;

	bool zoomed = false;

	/// <summary>
	/// Face, hair and guild start at -1 so the Left call in Start lands on index 0. Color starts at
	/// 0, so Start moves it to 1 whenever more than one color exists.
	/// </summary>
	int faceId = -1;
	int hairId = -1;
	int hairColorId = 0;
	int guildId = -1;

	public GameObject camera;
	public Transform [] cameraPositions;

	public EquipmentManager eManager;

	[Serializable]
	public class UI {

		public UITexture guildTexture;
		public UITexture hairColor;

		public UILabel hair;
		public UILabel face;
	}

	[Serializable]
	public class Guild {
		public string anim;
		public Texture icon;
		public GameObject particles;
		public float delay;
		public GameObject position;
	}
	
	public Guild [] guilds;

	/// <summary>
	/// Order matters: LeftHair applies color 0 before LeftColor advances it. LeftGuild runs last,
	/// so the screen opens unzoomed with the guild animation playing.
	/// </summary>
	void Start() {
		LeftFace ();
		LeftHair ();
		LeftColor ();
		LeftGuild ();
	}

	public string [] faceNames;
	public string [] hairNames;
	public Texture [] hairColors;

	void Update() {

		if (zoomed) {
			// Lerping by Time.deltaTime * 2 covers that fraction of the remaining gap each frame,
			// about 3% at 60 fps. This gives an ease-out that slows as it nears the target.
			camera.transform.position = Vector3.Lerp (camera.transform.position, cameraPositions [1].position, Time.deltaTime * 2);
			camera.transform.rotation = Quaternion.Lerp (camera.transform.rotation, cameraPositions [1].rotation, Time.deltaTime * 2);
		}
		else {
			camera.transform.position = Vector3.Lerp (camera.transform.position, cameraPositions [0].position, Time.deltaTime * 2);
			camera.transform.rotation = Quaternion.Lerp (camera.transform.rotation, cameraPositions [0].rotation, Time.deltaTime * 2);
		}

		if (!eManager.gameObject.animation.isPlaying) {
			eManager.gameObject.animation.CrossFade("BW_Idle", 1f);
		}
	}
	
	IEnumerator AnimAndParticles(int id) {
		eManager.gameObject.animation.CrossFade(guilds [id].anim, 0.3f);
		// Particles spawn only after the guild's delay, so their timing follows the animation
		// started above.
		yield return new WaitForSeconds (guilds [id].delay);
		Instantiate (guilds [id].particles, guilds [id].position.transform.position, Quaternion.identity);
	}

	public void LeftGuild() {
		zoomed = false;
		guildId ++;
		if(guildId >= guilds.Length) {
			guildId = 0;
		}
		ui.guildTexture.mainTexture = guilds [guildId].icon;
		StartCoroutine (AnimAndParticles(guildId));
	}
	
	public void RightGuild() {
		zoomed = false;
		guildId --;
		if(guildId < 0) {
			guildId = guilds.Length - 1;
		}
		ui.guildTexture.mainTexture = guilds [guildId].icon;
		StartCoroutine (AnimAndParticles(guildId));
	}

	public void LeftHair() {
		zoomed = true;
		hairId ++;
		if(hairId >= hairNames.Length) {
			hairId = 0;
		}
		ui.hair.text = hairNames [hairId];
		eManager.SelectItem (hairId, eManager.hair);
		// The hair texture depends on both style and color, so changing either one reapplies it.
		eManager.SelectHairTexture (hairId, hairColorId);
	}
	
	public void RightHair() {
		zoomed = true;
		hairId --;
		if(hairId < 0) {
			hairId = hairNames.Length - 1;
		}
		ui.hair.text = hairNames [hairId];
		eManager.SelectItem (hairId, eManager.hair);
		eManager.SelectHairTexture (hairId, hairColorId);
	}

	public void LeftFace() {
		zoomed = true;

		faceId ++;
		if(faceId >= faceNames.Length) {
			faceId = 0;
		}
		ui.face.text = faceNames [faceId];
		eManager.SelectItem (faceId, eManager.head);
	}
	
	public void RightFace() {
		zoomed = true;

		faceId --;
		if(faceId < 0) {
			faceId = faceNames.Length - 1;
		}
		ui.face.text = faceNames [faceId];
		eManager.SelectItem (faceId, eManager.head);
	}
	
	public void LeftColor() {
		zoomed = true;

		hairColorId ++;
		if(hairColorId >= hairColors.Length) {
			hairColorId = 0;
		}
		ui.hairColor.mainTexture = hairColors [hairColorId];
		eManager.SelectHairTexture (hairId, hairColorId);
	}
	
	public void RightColor() {
		zoomed = true;

		hairColorId --;
		if(hairColorId < 0) {
			hairColorId = hairColors.Length - 1;
		}
		ui.hairColor.mainTexture = hairColors [hairColorId];
		eManager.SelectHairTexture (hairId, hairColorId);
	}

	public GameObject menuObj;
	public GameObject loadingObj;

	public void Continue() {
		PlayerPrefs.SetInt ("FirstTime", 1);
		
		PlayerPrefs.SetInt ("hairStyle", hairId);
		PlayerPrefs.SetInt ("hairColor", hairColorId);
		PlayerPrefs.SetInt ("face", faceId);

		// Resets slots eq0 to eq4, which EquipmentManager.SelectEquipment reads, so a new
		// character starts with item 0 in each slot.
		for(int i=0;i<5;i++) {
			string key = "eq"+i;
			PlayerPrefs.SetInt (key, 0);
		}
		PlayerPrefs.Save ();
		menuObj.SetActive (false);
		loadingObj.SetActive (true);
		AllFunctions.AddCoins (25);
		Application.LoadLevel ("Tutorial");
		
	}

}
