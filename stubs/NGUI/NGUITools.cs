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

    /// <summary>Activates or deactivates the object's direct children, leaving the object itself as it is.</summary>
    public static void SetActiveChildren(GameObject go, bool state)
    {
        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
            SetActive(t.GetChild(i).gameObject, state);
    }
}
