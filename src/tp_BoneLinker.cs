using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes a model dance as a player's model does: every frame the model's root takes the place of
/// the target player's model, and each bone takes the pose of the target's bone of the same name.
/// With no target, or while the target has no model, the model is left as it is.
/// </summary>
[AddComponentMenu("ArtCode/Bone Linker")]
public class tp_BoneLinker : MonoBehaviour
{
	App.Avatars.Player _targetPlayer;

	// The target's bones by name, gathered again whenever the target's model changes.
	GameObject _targetModel;
	Dictionary<string, Transform> _targetBones = new Dictionary<string, Transform>();

	public App.Avatars.Player TargetPlayer
	{
		get { return _targetPlayer; }
		set
		{
			_targetPlayer = value;
			_targetModel = null;
			_targetBones.Clear();
		}
	}

	void LateUpdate()
	{
		if (_targetPlayer == null)
			return;

		GameObject model = _targetPlayer.GetAvatar();
		if (model == null)
			return;

		if (model != _targetModel)
		{
			_targetModel = model;
			_targetBones.Clear();
			foreach (Transform bone in model.GetComponentsInChildren<Transform>(true))
			{
				// The first bone of a name wins, as Transform.Find would find it.
				if (!_targetBones.ContainsKey(bone.name))
					_targetBones.Add(bone.name, bone);
			}
		}

		transform.position = model.transform.position;
		transform.rotation = model.transform.rotation;

		foreach (Transform bone in gameObject.GetComponentsInChildren<Transform>(true))
		{
			if (bone == transform)
				continue;

			Transform targetBone;
			if (_targetBones.TryGetValue(bone.name, out targetBone))
			{
				bone.localPosition = targetBone.localPosition;
				bone.localEulerAngles = targetBone.localEulerAngles;
			}
		}
	}
}
