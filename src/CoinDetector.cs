/*
 * On touching a Coin-tagged collider, destroys the coin, plays the coin sound if a player exists,
 * and credits 1 coin, or 2 with doubleCoins. MagnetSwitch widens the box collider so coins
 * register from farther away.
 */
using UnityEngine;

public class CoinDetector : MonoBehaviour {

	public GameManager manager;
	public RunnerController runner;

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag ("Coin")) {
			Destroy(other.gameObject);

			if(MusicAndSoundPlayer.instance != null) {
				MusicAndSoundPlayer.instance.CoinSound();
			}
			if(runner.skill.doubleCoins == true) {
				manager.GetCoin (2);
			}
			else {
				manager.GetCoin (1);
			}
		}
	}

	public void MagnetSwitch(bool on) {
		print ("Size: "+on);
		if (on) {
			gameObject.GetComponent<BoxCollider>().size = new Vector3(30f, 8f, 3f);
		}
		else {
			gameObject.GetComponent<BoxCollider>().size = new Vector3(1.2f, 2f, 2f);
		}
	}
}
