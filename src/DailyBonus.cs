/*
 * Every 30 seconds, compares now with the stored PlayDate to decide whether the daily reward can
 * be claimed. One whole day (24 to under 48 hours) since the last claim continues the streak, more
 * resets daysInRow to 0, and less shows a countdown. ClaimReward pays out, records the date, bumps
 * the streak and rechecks.
 */
using UnityEngine;
using System.Collections;
using System;

public class DailyBonus : MonoBehaviour {

	public GameObject notif;

	public GameObject claimButton;
	public GameObject closeButton;

	public UILabel leftText;

	public UILabel rewardLabel;

	DateTime oldDate;
	DateTime newDate;

	int reward = 0;

	void Start () {
		StartCoroutine (DayCheckCoroutine ());
	}

	System.Collections.IEnumerator DayCheckCoroutine() {
		while (true) {
			Check ();
			yield return new WaitForSeconds(30);
		}
	}

	void Check() {

		string strDate = PlayerPrefs.GetString ("PlayDate");
		// An empty PlayDate means no reward was ever claimed, so the first reward is offered at
		// once.
		if (strDate.Length > 1) {
			oldDate = Convert.ToDateTime (strDate);
			newDate = DateTime.Now;

			TimeSpan ts = newDate.Subtract (oldDate);

			if(ts.Days == 1) {
				Debug.Log ("New Reward!");
				FillRewards(PlayerPrefs.GetInt("daysInRow"));
				
				int day = PlayerPrefs.GetInt("daysInRow") + 1;
				Debug.Log ("Days in Row: "+day);
			}
			else if(ts.Days > 1) {
				Debug.Log ("Skipped Day!");
				PlayerPrefs.SetInt("daysInRow", 0);
				FillRewards(PlayerPrefs.GetInt("daysInRow"));
			}
			else {
				// Example: 5 h 30 min since the claim gives 24 - 5 - 1 = 18 h and 60 - 30 = 30 min
				// left. Minutes are kept between 1 and 59.
				int hoursLeft = 24 - (ts.Hours) - 1;
				int minLeft = 60 - (ts.Minutes);
				if(minLeft == 60) {
					minLeft = 59;
				}
				if(minLeft == 0) {
					minLeft = 1;
				}
				leftText.text = "Next in \n "+hoursLeft+" h "+minLeft+" min.";
				Debug.Log ("No Reward");
				notif.SetActive (false);
				closeButton.SetActive(true);
				claimButton.SetActive(false);
			}
			PlayerPrefs.Save ();
		}
		else {
			newDate = DateTime.Now;
			oldDate = DateTime.Now;

			Debug.Log ("First day Reward!");
			FillRewards(PlayerPrefs.GetInt("daysInRow"));
		}

		// Example: daysInRow 2 and level 3 give 3 * 150 + 3 * 50 = 600 coins.
		reward = (PlayerPrefs.GetInt ("daysInRow")+1) * 150 + PlayerPrefs.GetInt("level") * 50;
		rewardLabel.text = reward + "";
	}

	public void ClaimReward() {
		AllFunctions.AddCoins (reward);
		string strDateToday = Convert.ToString (newDate);
		PlayerPrefs.SetString ("PlayDate", strDateToday);

		int day = PlayerPrefs.GetInt ("daysInRow") + 1;
		PlayerPrefs.SetInt ("daysInRow", day);
		Check ();
	}

	public void FillRewards(int day) {
		notif.SetActive (true);
		closeButton.SetActive(false);
		claimButton.SetActive(true);
	}
}
