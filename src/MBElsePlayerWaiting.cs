/*
 * Shows remote players in the wait room: each late update schedules one avatar build per remote
 * player that has a character, then ticks players whose build has finished. The jumping flag means
 * a build is scheduled and the stopped flag means it is done, so a player is ticked only after its
 * coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Avatars;

internal class MBElsePlayerWaiting : MonoBehaviour
{
    private void Start()
    {
    }

    private void LateUpdate()
    {
        // Skip the frame while no camera exists.
        if (Camera.allCameras == null || Camera.allCameras.Length <= 0)
        {
            return;
        }

        foreach (Player net in PlayerManager.GetInstance())
        {
            var player = (net as ElsePlayer);
            if (player != null)
            {
                if (!player.GetIsJumping())
                {
                    if (player.GetCharacter() != null)
                    {
                        Game.StartCoroutine(CoShowElsePlayer(player));
                        // Set right after scheduling so later frames don't start a second build
                        // for the same player.
                        player.SetIsJumping(true);
                    }
                }
                else if (player.GetIsStopped())
                {
                    player.Tick(Time.realtimeSinceStartup);
                }
            }
        }
    }

    private IEnumerator CoShowElsePlayer(ElsePlayer player)
    {
        var control = player.GetCharacter();
        while (!control.AreItemsReady)
        {
            yield return null;
        }

        player.BuildAvatar(player.GetDestination(), player.GetCurrentRotation(), Metadata.WorldType.WaitRoom);
        player.SpawnComponents(Game.Instance.waitRoom);
        player.Activate();
        player.SetIsStopped(true);
    }

    private void OnDestroy()
    {
        foreach (Player net in PlayerManager.GetInstance())
        {
            if (net == LocalPlayer.GetInstance())
            {
                continue;
            }

            ((ElsePlayer)net).RemoveComponents();
        }
    }
}
