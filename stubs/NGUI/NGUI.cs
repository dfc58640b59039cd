// Stand-in for NGUI: the widgets and tweens that the scripts use. Nothing is drawn; a tween moves
// its factor with game time and, when a play ends, sends callWhenFinished to eventReceiver.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public string spriteName;
	public float fillAmount = 1;
	public Color color = Color.white;
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
	public float fillAmount = 1;
	public Color color = Color.white;
}

public class UIButton : MonoBehaviour {
	public string normalSprite;
}

/// <summary>On a click, sends functionName to target.</summary>
public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick() {
		target.SendMessage(functionName);
	}
}

public class UITweener : MonoBehaviour {
	public float duration = 1;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float factor;
	int direction = 1;

	public void PlayForward() {
		direction = 1;
		enabled = true;
	}

	public void PlayReverse() {
		direction = -1;
		enabled = true;
	}

	public void ResetToBeginning() {
		factor = direction > 0 ? 0 : 1;
		OnUpdate(factor);
	}

	void Update() {
		factor = Math.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f);
		OnUpdate(factor);
		if (factor == (direction > 0 ? 1 : 0)) {
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
		}
	}

	protected virtual void OnUpdate(float factor) {
	}
}

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		transform.eulerAngles = Vector3.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
