using UnityEngine;
using System;

public class MenuManager : MonoBehaviour {

	public int level;

	/// <summary>
	/// Runs before the other menu scripts' Start, so they read level from here. The chest start
	/// dates are stored once, because ChestManager converts them every second.
	/// </summary>
	void Awake () {
		if (PlayerPrefs.GetInt ("FirstTime") == 0) {
			Application.LoadLevel ("Customization");
		}
		level = PlayerPrefs.GetInt ("level");

		if (PlayerPrefs.GetString ("dateStartedGameSimple").Length < 1) {
			PlayerPrefs.SetString ("dateStartedGameSimple", Convert.ToString (DateTime.Now));
		}
		if (PlayerPrefs.GetString ("dateStartedGameAds").Length < 1) {
			PlayerPrefs.SetString ("dateStartedGameAds", Convert.ToString (DateTime.Now));
		}
		PlayerPrefs.Save ();
	}
}
