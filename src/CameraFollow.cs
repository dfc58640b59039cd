using UnityEngine;

public class CameraFollow : MonoBehaviour {
	public Transform pos;
	public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame covers a Time.deltaTime * speed share of the remaining gap, easing in; Lerp
		// clamps this at 1, so the camera snaps.
		transform.position = Vector3.Lerp(transform.position,pos.position, Time.deltaTime * speed);
	
	}
}
