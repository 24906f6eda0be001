using UnityEngine;

/// <summary>
/// GameObject helpers used across the scripts.
/// </summary>
public static class ExtendedGameObject
{
	/// <summary>
	/// Sets the active flag of the object and of every object below it.
	/// </summary>
	public static void SetActiveDeeply(this GameObject go, bool active)
	{
		foreach (Transform child in go.transform)
		{
			SetActiveDeeply(child.gameObject, active);
		}
		go.SetActive(active);
	}
}
