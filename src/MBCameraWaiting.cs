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
}
