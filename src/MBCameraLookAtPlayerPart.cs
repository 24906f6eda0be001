/*
 * Moves the camera around Target to a height and horizontal distance chosen by WatchLocation, then
 * after a two-second pause returns to location 0's values and removes this component. Update picks
 * the goal each frame; _MoveCamera steps toward it and sets _isMoveBack on first arrival.
 */
using UnityEngine;

class MBCameraLookAtPlayerPart : MonoBehaviour
{

	public Transform Target
	{
		get;
		set;
	}

	public int WatchLocation
	{
		get;
		set;
	}

	private bool _isMoveBack = false;

	private float _destinationTime = 0f;

	void Update () {

		// Locations outside 0 to 4, or a missing target, leave the camera untouched.
		if (WatchLocation < 0 || WatchLocation > 4 || null == Target) {
			return;
		}
		if (!_isMoveBack) {
			_MoveCamera(_GetCameraHeight(WatchLocation), _GetCameraDistance(WatchLocation));
		} else {
			if (Time.time - _destinationTime > 2.0f)
			{
				_MoveCamera(12.05795f, 28.24f);
			}
		}
	}

	private float _speedHeight = 3;
	
	private float _speedDistance = 20;
	
	private void _MoveCamera (float height, float finalDistance)
	{
		Vector3 tmpDist = Target.position - transform.position;
		tmpDist.y = 0;
		float curDistance = Mathf.Sqrt(Vector3.Dot(tmpDist,tmpDist));
		// Arrival means horizontal distance within 1 and height within 0.5; the first arrival
		// starts the wait, and the second destroys this component.
		if (Mathf.Abs(curDistance - finalDistance) < 1) {
			if (Mathf.Abs(transform.position.y - height) <= 0.5f ) {
				if (!_isMoveBack) {
					_isMoveBack = true;
					this._destinationTime = Time.time;
				} else {
					Destroy(this);
				}
				return;
			}
		}
		float newHeight = 0;
		if (Mathf.Abs(transform.position.y - height) > 0.5f ) {
			// Height closes a fraction of the gap each frame: a gap of 6 at speed 3 over 0.02 s
			// moves 0.36.
			newHeight = (height - transform.position.y) * this._speedHeight * Time.deltaTime + transform.position.y;
		} else {
			newHeight = height;
		}
		float v = 0.3f;
		float distance = 0;
		if (Mathf.Abs(curDistance - finalDistance) < 1) {
			distance = finalDistance;
		} else {
			float dir = (finalDistance > curDistance) ? 1f : -1f;
			distance = curDistance + dir * this._speedDistance * Time.deltaTime;
		}
		Vector3 dir1 = transform.position - Target.position;
		dir1.y = 0;
		dir1 = dir1.normalized;
		Vector3 CameraPos = Target.position + dir1 * distance;
		CameraPos.y = newHeight;
		transform.position = CameraPos;
		
		float forwardY = Quaternion.FromToRotation(Vector3.forward, dir1).eulerAngles.y;
		// atan(1 - 0.6) adds about 21.8 degrees of yaw.
		float cy = Mathf.Atan(1 - v * 2) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(5.202879f, forwardY + 180f + cy, 0);
	}

	private static float _GetCameraHeight (int watchLocation)
	{
		switch (watchLocation) {
		case 0:
			return 12.05795f;
		case 1:
			return 15.5f;
		case 2:
			return 10f;
		case 3:
			return 6.5f;
		case 4:
			return 3f;
		default:
			return 0;
		}
	}
	
	private static float _GetCameraDistance (int watchLocation)
	{
		return (0 == watchLocation ) ? 28.24f : 15f;
	}
}
