using System.Collections.Generic;
using App.Avatars;
using UnityEngine;

namespace Inventory
{
	/// <summary>
	/// Pool of the models that stand in for players, one kind per Layer. A kind's model is copied
	/// from the template of that name under the scene's "PrefabPool" object (templates are kept
	/// inactive there); a model given back is deactivated and kept under the pool for the next
	/// request of its kind.
	/// </summary>
	public static class PrefabPool
	{
		private const string RootName = "PrefabPool";

		private static Dictionary<Layer, Stack<GameObject>> _free = new Dictionary<Layer, Stack<GameObject>>();

		private static Dictionary<GameObject, Layer> _kinds = new Dictionary<GameObject, Layer>();

		private static GameObject _root;

		/// <summary>
		/// A model of that kind, active and out of the pool; null when the scene has no template
		/// for it.
		/// </summary>
		public static GameObject Get(Layer kind)
		{
			GameObject model = null;
			Stack<GameObject> free;
			if (_free.TryGetValue(kind, out free))
			{
				// Models destroyed with their scene compare equal to null and are dropped.
				while (null == model && free.Count > 0)
				{
					model = free.Pop();
				}
			}
			if (null == model)
			{
				GameObject root = _GetRoot();
				Transform template = root != null ? root.transform.Find(kind.ToString()) : null;
				if (null == template)
				{
					return null;
				}
				model = (GameObject)Object.Instantiate(template.gameObject);
				model.name = template.name;
				_kinds[model] = kind;
			}
			model.transform.parent = null;
			model.SetActive(true);
			return model;
		}

		/// <summary>
		/// Gives a model back to the pool. An object the pool did not make is destroyed.
		/// </summary>
		public static void Release(GameObject model)
		{
			Layer kind;
			if (!_kinds.TryGetValue(model, out kind))
			{
				Object.Destroy(model);
				return;
			}
			model.SetActive(false);
			GameObject root = _GetRoot();
			model.transform.parent = root != null ? root.transform : null;
			Stack<GameObject> free;
			if (!_free.TryGetValue(kind, out free))
			{
				free = new Stack<GameObject>();
				_free[kind] = free;
			}
			free.Push(model);
		}

		private static GameObject _GetRoot()
		{
			if (null == _root)
			{
				_root = GameObject.Find(RootName);
			}
			return _root;
		}
	}
}
