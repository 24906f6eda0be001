/*
 * Attaches a UIWaitingHintRoot to its own game object when it wakes.
 */
using UnityEngine;

public class UIConnectingStartScript : MonoBehaviour {
    void Awake()
    {
        gameObject.AddComponent<UIWaitingHintRoot>();
    }
}
