using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts an object back into the pool instead of destroying it: it is deactivated and kept under the
/// pool's root, so that its spawner can reuse it.
/// </summary>
public static class GameObjectExtensionDestroyByPool
{
	private static GameObject _root;

	public static void DestroyByPool(this GameObject go)
	{
		if (go == null)
			return;
		if (_root == null)
		{
			_root = new GameObject("ObjectPool");
			Object.DontDestroyOnLoad(_root);
		}
		go.SetActive(false);
		go.transform.parent = _root.transform;
	}
}
