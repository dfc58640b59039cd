/*
 * Exposes a public method that destroys the object this component sits on.
 */
using UnityEngine;

public class DestroyEvent : MonoBehaviour {
	
	public void Destroy() {
		Destroy (gameObject);
	}

}
