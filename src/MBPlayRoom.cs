/*
 * Drives the round of PlayRoomWorld.Current() each frame.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using App.Avatars;

public class MBPlayRoom : MonoBehaviour
{
private IEnumerator Start()
{
PlayRoomWorld playRoom =  PlayRoomWorld.Current();
// Retried once per frame until the scene roots are ready, then the round begins.
while (!playRoom.InitSceneRootObjects2())
{
	yield return null;
}
yield return StartCoroutine(playRoom.BeginRound());
}

private void Update()
{
PlayRoomWorld playRoom = PlayRoomWorld.Current();
if (playRoom != null)
{
	playRoom.UpdateRound();
}
}

private void OnDestroy()
{
// Turns background downloads back on when this object is destroyed.
Game.IsBackgroundDownloadEnabled = true;
}

private void LateUpdate()
{
// Alt+V changes the KS text, but only when the display style is Ok or Ignore.
if (GameSession.Instance().GetDisplayStyle() == Response.Ok || GameSession.Instance().GetDisplayStyle() == Response.Ignore)
{
if (Input.GetKeyDown(KeyCode.V))
{
if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
{
App.KSKillUI.GetInstance().ChangeKSText();
}
}
}
}
}
