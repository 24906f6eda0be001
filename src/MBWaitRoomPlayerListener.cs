/*
 * Tracks whether the mouse is over this object's collider and, on release of the left or right
 * button while over it, makes the assigned player the local player's selected player.
 */
using UnityEngine;
using App.Avatars;

internal class MBWaitRoomPlayerListener : MonoBehaviour
{
    void OnMouseEnter()
    {
        _isMouseEntered = true;
    }

    void OnMouseExit()
    {
        _isMouseEntered = false;
    }

    void Update()
    {
        if (_isMouseEntered)
        {
            if (Input.GetMouseButtonUp(0))
            {
                LocalPlayer.GetInstance().SetSelectedPlayer(_player);
            }
            else if (Input.GetMouseButtonUp(1))
            {
                LocalPlayer.GetInstance().SetSelectedPlayer(_player);
            }
        }
    }

    public void SetPlayer(Player player)
    {
        _player = player;
    }

    private Player _player;
    private bool _isMouseEntered;
}
