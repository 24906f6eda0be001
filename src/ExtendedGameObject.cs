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
	/// The direct children of the object with those names, in the order of the names; an entry is null
	/// when the object has no child of that name.
	/// </summary>
	public static GameObject[] GetDirectChildren(this GameObject go, string[] names)
	{
		GameObject[] children = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			children[i] = GetChildByName(go, names[i]);
		}
		return children;
	}

	/// <summary>
	/// The direct child of that name, or null.
	/// </summary>
	public static GameObject GetChildByName(this GameObject go, string name)
	{
		foreach (Transform child in go.transform)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// A shown copy of the object beside it: same parent, name and local placement.
	/// </summary>
	public static GameObject Clone(this GameObject go)
	{
		GameObject clone = (GameObject)Object.Instantiate(go);
		Place(clone.transform, go.transform.parent, go.transform);
		clone.name = go.name;
		clone.SetActive(true);
		return clone;
	}

	/// <summary>
	/// Shows an instance of the prefab in the object's place: the instance hangs below the object, so it
	/// moves with it, and the object's own widgets are hidden. The object itself stays, so references to
	/// it remain valid.
	/// </summary>
	public static GameObject ReplacedByPrefab(this GameObject go, GameObject prefab)
	{
		GameObject instance = (GameObject)Object.Instantiate(prefab);
		instance.name = prefab.name;
		instance.transform.parent = go.transform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localEulerAngles = Vector3.zero;
		instance.transform.localScale = prefab.transform.localScale;
		instance.SetActive(true);
		foreach (UIWidget widget in go.GetComponents<UIWidget>())
		{
			widget.enabled = false;
		}
		return instance;
	}

	private static void Place(Transform t, Transform parent, Transform like)
	{
		t.parent = parent;
		t.localPosition = like.localPosition;
		t.localEulerAngles = like.localEulerAngles;
		t.localScale = like.localScale;
	}
}
