/*
 * On contact with the player, an enemy hits a player who isn't charging. Against a charging
 * player, it dies if the player's attack damage reaches its health, and otherwise plays its hit
 * animation. Health is only compared, never reduced, so each charge is a single kill-or-fail test.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public int level = 1;
	public int damage = 20;
	public int health = 100;


	public int dungeon;
	public string deathAnim;
	public string attackAnim;
	public string hitAnim;
	public GameObject glow;

	public GameObject deathParticles;

	/// <summary>
	/// Level-based stats replace whatever values were set in the inspector.
	/// </summary>
	void Start() {
		damage = AllFunctions.EnemyDamage (level);
		health = AllFunctions.EnemyHealth (level);
	}

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) {
			RunnerController player = other.GetComponent<RunnerController>();
			if(!player.charging) {
				player.Hit(damage, true);
				gameObject.animation.CrossFade (attackAnim, 0.2f);
			}
			else {
				
				if(player.attack.damage >= health) {

					gameObject.animation.CrossFade(deathAnim, 0.2f);
					if(dungeon == PlayerPrefs.GetInt("WhatMonsterToKill")) {
						int count = PlayerPrefs.GetInt("QuestEnemyCount");
						count ++;
						PlayerPrefs.SetInt("QuestEnemyCount", count);
						print ("Added");
					}
					player.KilledEnemy(AllFunctions.GetXpForKill(level));
					Instantiate(deathParticles, transform.position, transform.rotation);
					if(glow != null) {
						Destroy(glow);
					}
					// The delay lets the death animation finish before the object is removed.
					Destroy (gameObject, animation[deathAnim].length);
				}
				else {
					
					gameObject.animation.CrossFade (hitAnim, 0.2f);
					player.TooWeak();
				}
			}
		}
	}
}
