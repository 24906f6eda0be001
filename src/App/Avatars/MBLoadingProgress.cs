using UnityEngine;

/// <summary>
/// The loading screen's progress: each frame it asks the world's delegate how far the load is and
/// shows it as a percentage in the label on its object.
/// </summary>
public class MBLoadingProgress : MonoBehaviour
{
    public delegate float ProgressCallback();

    /// <summary>
    /// Set by the world that is loading.
    /// </summary>
    public static ProgressCallback progressDelegate;

    private UILabel _label;

    void Awake()
    {
        _label = GetComponent<UILabel>();
    }

    void Update()
    {
        if (progressDelegate == null || _label == null)
        {
            return;
        }
        float progress = Mathf.Clamp01(progressDelegate());
        _label.text = ((int)(progress * 100f)).ToString() + "%";
    }
}
