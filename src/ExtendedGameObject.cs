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

	/// <summary>
	/// The names from the root down to the object, joined by '/'.
	/// </summary>
	public static string GetPath(this GameObject go)
	{
		Transform parent = go.transform.parent;
		return parent == null ? go.name : GetPath(parent.gameObject) + "/" + go.name;
	}

	/// <summary>
	/// The object's own active flag.
	/// </summary>
	public static bool GetActive(this GameObject go)
	{
		return go.activeSelf;
	}

	/// <summary>
	/// The component of type T on the child found by that name (or path) below the transform; null
	/// when there is no such child or it has no such component.
	/// </summary>
	public static T GetComponentNull<T>(this Transform parent, string name) where T : Component
	{
		Transform child = parent.Find(name);
		return child == null ? null : child.GetComponent<T>();
	}

	/// <summary>
	/// A copy of the object beside it: same parent, local position, rotation, local scale and name.
	/// </summary>
	public static GameObject Clone(this GameObject go)
	{
		GameObject clone = (GameObject)Object.Instantiate(go);
		Transform source = go.transform;
		Transform target = clone.transform;
		target.parent = source.parent;
		target.localPosition = source.localPosition;
		target.rotation = source.rotation;
		target.localScale = source.localScale;
		clone.name = go.name;
		return clone;
	}
}
