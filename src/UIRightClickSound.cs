/*
 * Plays the assigned clip when an NGUI click coincides with a right-button release.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UIEx/RightClickSound")]
public class UIRightClickSound : MonoBehaviour {
    public AudioClip Sound;

    void OnClick() {
        if (Input.GetMouseButtonUp(1)) NGUITools.PlaySound(Sound);
    }
}
