using UnityEngine;

/// <summary>
/// The long note's view: its hold effect (set in the prefab) is shown while the note is pressed.
/// </summary>
public class MBLongNote : MonoBehaviour
{
	public GameObject HoldGFX = null;

	public void ActiveGFX(bool active)
	{
		NGUITools.SetActive(HoldGFX, active);
	}
}
