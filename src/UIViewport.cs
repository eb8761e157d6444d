/*
 * Drives a camera's viewport from two world-space markers: each late update it projects them
 * through the source camera and fits this camera's rect and orthographic size to the area between
 * them.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to cameras makes it possible for them to be used as viewports, ala Half-Life 2's sci-fi binocular effect.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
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
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen points become 0-1 viewport units, e.g. top-left (200,600) and bottom-right
			// (600,300) on an 800x600 screen give rect (0.25, 0.5, 0.5, 0.5).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
