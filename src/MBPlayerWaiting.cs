/*
 * Sets up the local player in the wait room as a coroutine. The component stays disabled while it
 * joins the room and waits for the character items, the wait camera and a valid destination. It
 * then builds and activates the avatar facing 180 degrees, adds collision handling, prepares walk
 * and stand loops and sends a stop-move message with the position. Only then is Update enabled to
 * tick the player each frame, and on destroy the player's state is reset.
 */
using System.Collections;
using UnityEngine;
using App.Avatars;

internal class MBPlayerWaiting : MonoBehaviour
{
    private IEnumerator Start()
    {
        // Keeps Update from ticking a player whose avatar isn't built yet.
        enabled = false;

        yield return StartCoroutine(RoomJoiner.Join(Game.Instance.waitRoom, GameLoop.Current().GetWorldId()));

        player = PlayerManager.GetInstance().GetLocalPlayer();

        while (!player.GetCharacter().AreItemsReady)
        {
            yield return null;
        }

        while (null == MBCameraWaiting.Instance)
        {
            yield return null;
        }

        var pos = player.GetDestination();
        // Polls each frame until the destination passes the bounds check, so the camera and avatar
        // use a usable position.
        while (BoundsChecker.IsInvalid(pos))
        {
            yield return null;
            pos = player.GetDestination();
        }

        Logger.Info("MBPlayerWaiting pos: {0}", player.GetDestination());

        MBCameraWaiting.Instance.SetWithTargetPosition(pos);

        var room = GameLoop.Current();
        room.SetSpawnLocation(SpawnLocation.GetCurrent());

        var rot = Quaternion.Euler(0, 180, 0);
        player.BuildAvatar(pos, rot, Metadata.WorldType.WaitRoom);
        player.GetAvatar().AddComponent<MBPlayer>();
        player.Activate();

        player.GetRigidbody().useConeFriction = false;
        player.GetRigidbody().useGravity = true;

        player.GetAnimation().Clear();

        // 加入播放等待动画事件
        player.GetAnimation().AddClip("walk", WrapMode.Loop);
        player.GetAnimation().AddClip("stand", WrapMode.Loop);

        // 给网络服务器发送玩家的位置信息
        LANRAREL.PlayerStopMove stopMove = new LANRAREL.PlayerStopMove();
        // Clears the low four bits of the move mode and sets them to 3, keeping the high four
        // bits; e.g. 0x25 becomes 0x23.
        player.SetMoveMode(unchecked((byte)(player.GetMoveMode() & 240)));
        player.SetMoveMode(unchecked((byte)(player.GetMoveMode() | 3)));

        stopMove.dest = 1;
        stopMove.stamp = player.NextMoveStamp();

        stopMove.info.x = pos.x;
        stopMove.info.y = pos.y;
        stopMove.info.z = pos.z;
        stopMove.info.move_mode = player.GetMoveMode();
        stopMove.info.roleid = player.GetRoleId();
        stopMove.info.speed = 0;
        stopMove.info.dir = PlayerMovement.EncodeAngle(180.0f);

        CommandSender.Send(stopMove);

        enabled = true;
    }

    private void Update()
    {
        if (player == null)
        {
            player = PlayerManager.GetInstance().GetLocalPlayer();
            if (player == null)
            {
                return;
            }
        }

        if (null == MBCameraWaiting.Instance || player.GetAnimation() == null)
        {
            return;
        }

        player.Tick(Time.realtimeSinceStartup);
    }

    private void OnDestroy()
    {
        if (player == null)
        {
            Logger.Info("player is null");

            player = PlayerManager.GetInstance().GetLocalPlayer();
            if (player == null)
            {
                return;
            }
        }

        player.ResetState();
    }

    private LocalPlayer player;
}
