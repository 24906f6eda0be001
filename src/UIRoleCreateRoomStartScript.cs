/*
 * Adds the room creation root to this game object on Awake.
 */
using MB;
using UnityEngine;

public class UIRoleCreateRoomStartScript : MonoBehaviour
{
    void Awake()
    {
        this.gameObject.AddComponent<UIRoleCreateRoomRoot>();
    }
}
