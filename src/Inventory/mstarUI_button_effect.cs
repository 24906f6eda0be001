using UnityEngine;

/// <summary>
/// The look of a star note's button: its tint (normal, bright or dark, as NoteJudge.TintMode numbers
/// them) shifted by hue, brightness and saturation, written to the "_TintColor" of every renderer below
/// it; and its approach, LerpFactor, which drives the loop note effects below it.
/// </summary>
public class mstarUI_button_effect : MonoBehaviour
{
    /** In TintMode order: Normal, Bright, Dark */
    private static readonly Color[] TintColors =
    {
        new Color(0.5f, 0.5f, 0.5f, 1f),
        new Color(1f, 1f, 1f, 1f),
        new Color(0.25f, 0.25f, 0.25f, 1f)
    };

    private int _tint;

    /** Hue shift in degrees */
    private int _hue;

    /** Brightness in percent; 100 keeps the tint */
    private int _brightness = 100;

    /** Saturation in percent; 100 keeps the tint */
    private int _saturation = 100;

    private float _lerpFactor;

    private Renderer[] _renderers;

    private mstarUI_LoopNote_effect[] _loopNotes;

    private void Awake()
    {
        _renderers = gameObject.GetComponentsInChildren<Renderer>(true);
        _loopNotes = gameObject.GetComponentsInChildren<mstarUI_LoopNote_effect>(true);
    }

    /// <summary>
    /// The note's progress toward its hit time: 0 when it appears, 1 at the hit, above 1 once late.
    /// Each loop note plays its first phase over the FirstSpeed share of that range and its second
    /// phase over the SecondSpeed share.
    /// </summary>
    public float LerpFactor
    {
        get
        {
            return _lerpFactor;
        }
        set
        {
            _lerpFactor = value;
            foreach (mstarUI_LoopNote_effect loopNote in _loopNotes)
            {
                float progress = value * (loopNote.FirstSpeed + loopNote.SecondSpeed);
                loopNote.FirstTime = progress / loopNote.FirstSpeed;
                loopNote.SecondTime = Mathf.Max(0f, (progress - loopNote.FirstSpeed) / loopNote.SecondSpeed);
            }
        }
    }

    public void SetTintColor(int tint)
    {
        _tint = tint;
        _ApplyColor();
    }

    public void SetColorHue(int hue)
    {
        _hue = hue;
        _ApplyColor();
    }

    public void SetColorBrightness(int brightness)
    {
        _brightness = brightness;
        _ApplyColor();
    }

    public void SetColorSaturation(int saturation)
    {
        _saturation = saturation;
        _ApplyColor();
    }

    private void _ApplyColor()
    {
        Color tint = TintColors[_tint];
        float h, s, v;
        _RGBToHSV(tint, out h, out s, out v);
        h = Mathf.Repeat(h + _hue / 360f, 1f);
        s = Mathf.Clamp01(s * _saturation * 0.01f);
        v = Mathf.Clamp01(v * _brightness * 0.01f);
        Color color = _HSVToRGB(h, s, v);
        color.a = tint.a;
        foreach (Renderer renderer in _renderers)
        {
            renderer.material.SetColor("_TintColor", color);
        }
    }

    private static void _RGBToHSV(Color color, out float h, out float s, out float v)
    {
        float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
        float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
        float delta = max - min;
        v = max;
        s = max > 0f ? delta / max : 0f;
        h = 0f;
        if (delta > 0f)
        {
            if (max == color.r)
            {
                h = (color.g - color.b) / delta;
            }
            else if (max == color.g)
            {
                h = 2f + (color.b - color.r) / delta;
            }
            else
            {
                h = 4f + (color.r - color.g) / delta;
            }
            h = Mathf.Repeat(h / 6f, 1f);
        }
    }

    private static Color _HSVToRGB(float h, float s, float v)
    {
        float sector = h * 6f;
        int i = (int)Mathf.Floor(sector) % 6;
        float f = sector - Mathf.Floor(sector);
        float p = v * (1f - s);
        float q = v * (1f - s * f);
        float t = v * (1f - s * (1f - f));
        switch (i)
        {
            case 0: return new Color(v, t, p, 1f);
            case 1: return new Color(q, v, p, 1f);
            case 2: return new Color(p, v, t, 1f);
            case 3: return new Color(p, q, v, 1f);
            case 4: return new Color(t, p, v, 1f);
            default: return new Color(v, p, q, 1f);
        }
    }
}
