using UnityEngine;
using System;

public class GameManager : MonoBehaviour {

	public UI ui;
	public RunnerController runner;

	int coins;
	float startZ;

	[Serializable]
	public class UI {
		public GameObject gameUI;
		public UILabel coinsLabel;

		public GameObject gameOver;
		public UILabel metersLabel;
		public UILabel coinsGameOverLabel;
		public UILabel scoreLabel;
	}

	void Start () {
		startZ = runner.transform.position.z;
	}

	/// <summary>
	/// Coins go to the bank at once and count toward the Coins quest.
	/// </summary>
	public void GetCoin(int value) {
		coins += value;
		AllFunctions.AddCoins (value);
		PlayerPrefs.SetInt ("QuestTotalCoins", PlayerPrefs.GetInt ("QuestTotalCoins") + value);
		ui.coinsLabel.text = coins + "";
	}

	/// <summary>
	/// The score is the meters run plus the coins picked up. The best run and the best score are
	/// kept for the Distance and Score quests, and every run adds to TotalDistance.
	/// </summary>
	public void GameOver() {
		int meters = (int)(runner.transform.position.z - startZ);
		int score = meters + coins;

		ui.gameOver.SetActive (true);
		ui.metersLabel.text = meters + " m";
		ui.coinsGameOverLabel.text = coins + "";
		ui.scoreLabel.text = score + "";

		if (meters > PlayerPrefs.GetInt ("QuestDistance")) {
			PlayerPrefs.SetInt ("QuestDistance", meters);
		}
		PlayerPrefs.SetInt ("QuestTotalDistance", PlayerPrefs.GetInt ("QuestTotalDistance") + meters);
		if (score > PlayerPrefs.GetInt ("QuestScore")) {
			PlayerPrefs.SetInt ("QuestScore", score);
		}
		PlayerPrefs.Save ();
	}
}
