using Inventory;
using UnityEngine;

/// <summary>
/// The play room camera's show-time moves, added by name to the play room's art: a show time plays the
/// camera's clip named after the show time's lane, and its end the clip of the dance (SceneSlot.Dance).
/// </summary>
public class MBCameraAnimation : MonoBehaviour
{
	void _OnCameraShowTimeStart(ShowTimeMark showTime)
	{
		Animation clips = GetComponent<Animation>();
		if (clips != null)
		{
			clips.Play(showTime.GetGroup().ToString());
		}
	}

	void _OnCameraShowTimeStop()
	{
		Animation clips = GetComponent<Animation>();
		if (clips != null)
		{
			clips.Play(App.Avatars.PlayRoomWorld.SceneSlot.Dance.ToString());
		}
	}
}
