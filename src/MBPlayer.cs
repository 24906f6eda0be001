/*
 * Watches collisions on the local player's avatar: entering a collision disables movement, and
 * while contact lasts it counts calls in which the player's position barely changes, setting the
 * position to the player's original position after more than 500 such calls.
 */
using UnityEngine;
using App.Avatars;

internal class MBPlayer : MonoBehaviour
{
    private void Start()
    {
        _hostPlayer = LocalPlayer.GetInstance();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (_hostPlayer == null || null == _hostPlayer.GetAvatar())
        {
            return;
        }

        _enterPosition = _hostPlayer.GetOriginalPosition();
        _hostPlayer.SetMoveEnabled(false);
    }

    private void OnCollisionStay(Collision collisionInfo)
    {
        if (_hostPlayer == null || null == _hostPlayer.GetAvatar())
        {
            return;
        }

        // 与上次的位置进行比较，位移很小的时候计数
        var distance = Vector3.Distance(_enterPosition, _hostPlayer.GetOriginalPosition());
        // Distance is measured against the previous stay call rather than the entry point, because
        // the reference is updated at the end of each call.
        if (distance < 0.5f)
        {
            _count++;
        }

        // 位移很小的次数超过500次，就强制恢复
        if (_count > 500)
        {
            _hostPlayer.SetPosition(_hostPlayer.GetOriginalPosition());
            _count = 0;
        }

        _enterPosition = _hostPlayer.GetOriginalPosition();
    }

    private int _count;
    private LocalPlayer _hostPlayer;
    private Vector3 _enterPosition = Vector3.zero;
}
