using UnityEngine;

/// <summary>
/// The wait room's camera, added by name to the wait room's art: the one that is awake is
/// Instance, through which the local player reads the camera and its facing.
/// </summary>
public class MBCameraWaiting : MonoBehaviour
{
	public static MBCameraWaiting Instance;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// The camera's place relative to the player it looks at.
	/// </summary>
	public Vector3 TargetOffset = new Vector3(0f, 3f, -8f);

	/// <summary>
	/// Puts the camera at its offset from the target position, looking at it.
	/// </summary>
	public void SetWithTargetPosition(Vector3 targetPosition)
	{
		transform.position = targetPosition + TargetOffset;
		transform.LookAt(targetPosition, Vector3.up);
	}
}
