/*
 * Plays one-shot sounds through a single AudioSource; Awake publishes the instance statically for
 * other scripts, and SkillSound indexes skillClips by skill number.
 */
using UnityEngine;

public class MusicAndSoundPlayer : MonoBehaviour {

	public static MusicAndSoundPlayer instance;

	public AudioSource source;
	public AudioClip coinClip;
	public AudioClip attackClip;
	// Indexed by skill: Dash, Double, Magnet, Shield, Heal.
	public AudioClip[] skillClips;

	void Awake () {
		instance = this;
	}

	public void CoinSound() {
		source.PlayOneShot (coinClip);
	}

	public void AttackSound() {
		source.PlayOneShot (attackClip);
	}

	public void SkillSound(int skill) {
		source.PlayOneShot (skillClips [skill]);
	}
}
