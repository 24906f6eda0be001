/*
 * Attaches a UIWaitHallRoot to its own game object when it wakes.
 */
using UnityEngine;

public class UIWaitHallStartScript : MonoBehaviour {
    void Awake()
    {
        gameObject.AddComponent<UIWaitHallRoot>();
    }
}
