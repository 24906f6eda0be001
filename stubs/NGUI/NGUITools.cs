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
}
