// Stand-in for NGUI's NGUITools: the helpers the game calls. Sounds are recorded, not played.
using UnityEngine;

public static class NGUITools
{
    /// <summary>The last clip asked for; the stand-in plays no audio.</summary>
    public static AudioClip lastPlayedSound;

    public static void SetActive(GameObject go, bool state)
    {
        if (go) go.SetActive(state);
    }

    public static void PlaySound(AudioClip clip)
    {
        if (clip != null) lastPlayedSound = clip;
    }

    /// <summary>The first enabled camera that sees the layer.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        foreach (Camera cam in Camera.allCameras)
            if ((cam.cullingMask & layerMask) != 0) return cam;
        return null;
    }
}
