using UnityEngine;

/// <summary>
/// This script lets you connect a camera to some object, such as a UITexture.
/// This is useful for inventory screens where the player model is prepared
/// on a separate layer using an isolated camera.
/// Simply attach this script to a camera, and assign the source target and
/// the corners between which the camera's viewport will be adjusted.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
                Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Screen y grows upward, so bottomRight supplies the bottom edge; dividing by the
				// screen size gives the 0..1 viewport rect.
				Rect rect = new Rect(
	                v0.x / Screen.width,
	                v1.y / Screen.height,
	                (v1.x - v0.x) / Screen.width,
	                (v0.y - v1.y) / Screen.height);

                // fullSize is the orthographic size at full screen height; scaling by the rect
                // height keeps world units the same size on screen.
                float size = fullSize * rect.height;

				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
			{
				// It's generally a good idea to disable the camera when it's not in use
				mCam.enabled = false;
			}
		}
	}
}
