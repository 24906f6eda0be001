/*
 * Zooms the attached camera by changing its field of view from the mouse scroll wheel, clamped
 * between 30 and 80 degrees.
 */
using UnityEngine;
using App.Avatars;

[RequireComponent(typeof(Camera))]
class MBCameraRoleCreate : MonoBehaviour
{
	void Start () {
	}
	
	const float MIN_FOV = 30.0f;
	const float MAX_FOV = 80.0f;

	void Update () {

		float axisWheel = Input.GetAxis("Mouse ScrollWheel");
		if (!BoundsChecker.IsZero (axisWheel)) {
			// Scrolling up narrows the view, zooming in.
			_LookNearFar(axisWheel * -900);
		}
	}

	private void _LookNearFar (float speed)
	{
		camera.fieldOfView = camera.fieldOfView + speed * Time.deltaTime;
		camera.fieldOfView = Mathf.Clamp(camera.fieldOfView, MIN_FOV, MAX_FOV);
	}
}
