/*
 * Adds the waiting-room root component to this object on Awake.
 */
using UnityEngine;

public class UIWaitingRoomStartScript : MonoBehaviour {

    void Awake()
    {
        gameObject.AddComponent<UIWaitingRoomRoot>();
    }
}
