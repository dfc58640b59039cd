using UnityEngine;
using Heyzap;

public class HeyZapMine : MonoBehaviour {

	public static HeyZapMine instance;

	GameObject target;
	string method;
	int value;

	void Awake () {
		instance = this;
		HZIncentivizedAd.SetDisplayListener (AdListener);
		HZIncentivizedAd.Fetch ();
	}

	/// <summary>
	/// Sends method(value) to target only once the ad was watched to the end.
	/// </summary>
	public void ShowRewarded(GameObject target, string method, int value) {
		this.target = target;
		this.method = method;
		this.value = value;
		HZIncentivizedAd.Show ();
	}

	void AdListener(string state, string tag) {
		if (state == "incentivized_result_complete") {
			target.SendMessage (method, value);
			HZIncentivizedAd.Fetch ();
		}
	}
}
