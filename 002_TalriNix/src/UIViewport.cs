using UnityEngine;

/// <summary>
/// Workaround for setting camera.rect breaking camera.aspect:
/// keeps the camera's viewport rectangle and orthographic size in sync
/// with two corner transforms seen through the source camera.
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
		// LateUpdate relies on sourceCamera not being null after this fallback.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Runs after every Update, so the corners have already moved this frame.
	/// </summary>
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			// World-space corners of the viewport
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			// Screen y grows upward, so tl.y above br.y gives a positive height.
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Normalized view rectangle: top left and bottom right corners
			Rect viewRect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// Normalized orthographic size of the cameera
			float screenSize = fullSize * viewRect.height;

			// Update the viewport rectangle and orthographic size
			if (viewRect != mCam.rect) mCam.rect = viewRect;
			if (mCam.orthographicSize != screenSize) mCam.orthographicSize = screenSize;
		}
	}
}
