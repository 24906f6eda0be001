using UnityEngine;

/// <summary>
/// Helpers for NGUI buttons and inputs.
/// </summary>
public static class SpriteHelper
{
    /// <summary>
    /// Makes a button usable or greys it out: its button colour components, and those of its
    /// children, follow the flag, and a button greyed out takes no click.
    /// </summary>
    public static void SetButtonEnabled(GameObject button, bool enabled)
    {
        foreach (UIButtonColor buttonColor in button.GetComponentsInChildren<UIButtonColor>(true))
        {
            buttonColor.enabled = enabled;
            UIButton usable = buttonColor as UIButton;
            if (usable != null)
            {
                usable.isEnabled = enabled;
            }
        }
    }

    /// <summary>
    /// Makes a button usable again after it was greyed out.
    /// </summary>
    public static void Apply(GameObject button)
    {
        SetButtonEnabled(button, true);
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

    /// <summary>
    /// Which end of the digit sprites a number starts from: Right puts its units in the first
    /// sprite.
    /// </summary>
    public enum AtlasKind
    {
        Right
    }

    /// <summary>
    /// Shows or hides the object together with the named objects below it.
    /// </summary>
    public static void SetActiveDeeply(GameObject go, bool active, string[] childNames)
    {
        foreach (string childName in childNames)
        {
            Transform child = ExtendedTransform.GetChildByName(go.transform, childName);
            if (child != null)
            {
                NGUITools.SetActive(child.gameObject, active);
            }
        }
        NGUITools.SetActive(go, active);
    }

    /// <summary>
    /// Writes the number with one digit sprite each, named spritePrefix and the digit, from the
    /// units in the first sprite on; the sprites left over show 0 when fillZero is set and are
    /// hidden otherwise. A number with more digits than sprites keeps its lowest digits.
    /// </summary>
    public static void SpriteSetNumber(int number, GameObject[] digits, string spritePrefix, AtlasKind kind, bool fillZero)
    {
        string text = Mathf.Abs(number).ToString();
        for (int i = 0; i < digits.Length; i++)
        {
            GameObject go = digits[i];
            if (go == null)
            {
                continue;
            }
            bool shown = i < text.Length || fillZero;
            NGUITools.SetActive(go, shown);
            UISprite sprite = go.GetComponent<UISprite>();
            if (shown && sprite != null)
            {
                char digit = i < text.Length ? text[text.Length - 1 - i] : '0';
                sprite.spriteName = spritePrefix + digit;
            }
        }
    }
}
