/*
 * Drives three reward chests whose index is shared across available, ui.buttons, ui.labels and
 * ui.texts. Chest 0 opens on a timer, chest 1 once a PlayerPrefs flag is set, and chest 2 on a
 * timer plus a rewarded ad. A coroutine recomputes availability every second and repaints the
 * buttons. Open rewards chests 0 and 1 directly through AdsCallback, while chest 2 goes through
 * HeyZapMine, which is handed the method name "AdsCallback". AdsCallback then shows the reward
 * popup and resets that chest's flag or start time.
 */
using System;
using UnityEngine;

public class ChestManager : MonoBehaviour {

	public MenuManager manager;

	public bool[] available;
	public UI ui;

	DateTime startDateSimple;
	DateTime startDateAds;

	DateTime nowDateSimple;
	DateTime nowDateAds;

	public int chestAfterInGameMinutes = 3;
	public int adsChestAfterInGameMinutes = 2;

	[Serializable]
	public class UI {
		public GameObject notificationIcon;
		public UILabel rewardLabel;
		public GameObject doubleRewardButton;
		public GameObject popup;

		public UISprite[] buttons;
		public UILabel[] labels;

		public string[] texts;

	}
	void Start () {
		StartCoroutine (CheckUI ());

	}

	System.Collections.IEnumerator CheckUI() {
		while (true) {
			CheckUIFast ();
			yield return new WaitForSeconds(1);
		}
	}

	
	void CheckAvailability() {

		if(PlayerPrefs.GetInt("lvlChest") == 1) {
			available[1] = true;
		}
		else {
			available[1] = false;
			int nextLevel = manager.level+2;
			ui.texts[1] = "Next available \n on level "+nextLevel+".";
		}
		
		// Both keys must hold a date string that Convert.ToDateTime can parse; AdsCallback writes
		// them with Convert.ToString(DateTime.Now).
		startDateSimple = Convert.ToDateTime(PlayerPrefs.GetString("dateStartedGameSimple"));
		startDateAds = Convert.ToDateTime(PlayerPrefs.GetString("dateStartedGameAds"));
		nowDateSimple = DateTime.Now;
		nowDateAds = DateTime.Now;
		
		TimeSpan elapsedSimple = nowDateSimple.Subtract(startDateSimple);
		TimeSpan elapsedAds = nowDateAds.Subtract(startDateAds);
		
		if(elapsedSimple.TotalMinutes > chestAfterInGameMinutes) {
			available[0] = true;
		}
		else {
			available[0] = false;

			// Minutes and Seconds are components of the elapsed time, not totals. With a 3-minute
			// wait and 1 min 20 s elapsed, min = 3 - 1 - 1 = 1 and sec = 60 - 20 = 40, giving "1
			// min 40 s". At exactly 1 min 0 s, sec is 60, so the next line rolls it to 2 min 0 s.
			int min = chestAfterInGameMinutes - (elapsedSimple.Minutes)-1;
			int sec = 60 - (elapsedSimple.Seconds);
			if(sec == 60) { min++; sec = 0; }
			ui.texts[0] = "Next in \n "+min + " min " +sec+" s";
		}
		
		if(elapsedAds.TotalMinutes > adsChestAfterInGameMinutes) {
			if(Heyzap.HZIncentivizedAd.IsAvailable()) {
				available[2] = true;
			}
			else {
				ui.texts[2] = "No Ads are \n available this time";
			}
		}
		else {
			available[2] = false;
			
			int min = adsChestAfterInGameMinutes - (elapsedAds.Minutes)-1;
			int sec = 60 - (elapsedAds.Seconds);
			if(sec == 60) { min++; sec = 0; }
			ui.texts[2] = "No Ads this time \n Check in "+min+" min "+sec+" s";
		}
	}
	void CheckUIFast() {
		CheckAvailability ();
		
		ui.notificationIcon.SetActive (false);
		// The loop runs to ui.buttons.Length, so available, labels and texts need at least that
		// many entries.
		for (int i=0; i< ui.buttons.Length; i++) {
			if(available [i]) {
				ui.notificationIcon.SetActive (true);
				ui.buttons [i].spriteName = "lgb_normal";
				ui.buttons[i].gameObject.GetComponent<UIButton>().normalSprite = "lgb_normal";
				ui.labels [i].text = "Open";
			}
			else {
				ui.buttons[i].spriteName = "ngb_red_normal";
				ui.buttons[i].gameObject.GetComponent<UIButton>().normalSprite = "ngb_red_normal";
				ui.labels [i].text = ui.texts[i];

			}
		}
	}
	/// <summary>
	/// HeyZapMine invokes this by its string name after the ad for chest 2, and Open calls it
	/// directly for chests 0 and 1. The UI is refreshed before the popup appears so the opened
	/// chest's button turns red.
	/// </summary>
	public void AdsCallback(int id) {
		available [id] = false;
		ui.rewardLabel.text = AllFunctions.ChestReward (id) + "";

		CheckUIFast();

		ui.popup.SetActive (true);

		// Doubling itself needs an ad, so it is offered only for non-ad chests and only while an
		// ad is ready.
		if (Heyzap.HZIncentivizedAd.IsAvailable() && id != 2) {
			ui.doubleRewardButton.SetActive (true);
		}
		else {
			ui.doubleRewardButton.SetActive (false);
		}
		print ("Opened Chest ID : "+id);
		Invoke ("HidePopup", 4);

		if(id == 1) {
			PlayerPrefs.SetInt("lvlChest", 0);
			PlayerPrefs.Save();
		}
		if(id == 0) {
			PlayerPrefs.SetString("dateStartedGameSimple", Convert.ToString(DateTime.Now));
		}
		if(id == 2) {
			PlayerPrefs.SetString("dateStartedGameAds", Convert.ToString(DateTime.Now));
		}


	}
	public void Open(int id) {

		if (available [id]) {
			if(id != 2) {
				AdsCallback(id);
			}
			else {
				
				print("Show Ads");
				HeyZapMine.instance.ShowRewarded(gameObject, "AdsCallback", 2);
			}
			
		}
	}

	void HidePopup() {
		ui.popup.SetActive (false);
	}

	public void ClosePopup() {
		ui.popup.SetActive (false);
	}

	public void DoubleReward() {
		ui.doubleRewardButton.SetActive (false);
		print ("Double");
		HeyZapMine.instance.ShowRewarded (gameObject, "DoubleCallback", 0);
	}

	public void DoubleCallback(int val) {
		ui.rewardLabel.text = AllFunctions.lastReward + " x2";
		AllFunctions.DoubleReward ();
	}
}
