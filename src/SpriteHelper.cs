using UnityEngine;

/// <summary>
/// Helpers for NGUI buttons and inputs.
/// </summary>
public static class SpriteHelper
{
    /// <summary>
    /// Makes a button usable or greys it out: its button colour components, and those of its
    /// children, follow the flag.
    /// </summary>
    public static void a(GameObject button, bool enabled)
    {
        foreach (UIButtonColor buttonColor in button.GetComponentsInChildren<UIButtonColor>(true))
        {
            buttonColor.enabled = enabled;
        }
    }

    /// <summary>
    /// Makes a button usable again after it was greyed out.
    /// </summary>
    public static void Apply(GameObject button)
    {
        a(button, true);
    }

    /// <summary>
    /// The number typed into the input, bounded to min..max; text that is not a number gives the
    /// fallback. The input is set to the value returned.
    /// </summary>
    public static int ReadInt(UIInput input, int fallback, int min, int max)
    {
        int value;
        if (!int.TryParse(input.text, out value))
        {
            value = fallback;
        }
        value = Mathf.Clamp(value, min, max);
        input.text = value.ToString();
        return value;
    }
}
