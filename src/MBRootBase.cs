using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of a screen's root, added to the root object of an interface level by its start script. It
/// registers the level's root, creates its dialogs from the level's named objects, then finishes its
/// own setup.
/// </summary>
public class MBRootBase : MonoBehaviour
{
	private List<MBDlgBase> _dialogs = new List<MBDlgBase>();

	/// <summary>
	/// How long the screen stays loaded once hidden, in seconds; -1 keeps it for good.
	/// </summary>
	public float LifeTime = -1f;

	void Awake()
	{
		UIRootObjectMananger.Add(name, gameObject);
		OnPreInit();
		foreach (MBDlgBase dialog in _dialogs)
		{
			dialog.Init();
		}
		OnPostInit();
	}

	void OnDisable()
	{
		if (LifeTime >= 0f)
		{
			Destroy(gameObject, LifeTime);
		}
	}

	protected virtual void OnPreInit()
	{
	}

	protected virtual void OnPostInit()
	{
	}

	/// <summary>
	/// Makes the object of that name below the root a dialog of the given type.
	/// </summary>
	protected GameObject CreateDialog(string name, Type type)
	{
		Transform item = _Find(transform, name);
		if (item == null)
		{
			Debug.LogError("CreateDialog: no object " + name + " under " + this.name);
			return null;
		}
		MBDlgBase dialog = (MBDlgBase)(item.GetComponent(type) ?? item.gameObject.AddComponent(type));
		dialog.Root = this;
		_dialogs.Add(dialog);
		return item.gameObject;
	}

	protected GameObject CreateDialog<T>(string name) where T : MBDlgBase
	{
		return CreateDialog(name, typeof(T));
	}

	private static Transform _Find(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			Transform found = child.name == name ? child : _Find(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
