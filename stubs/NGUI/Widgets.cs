// Stand-ins for NGUI's widgets and controls, as far as the game's files use them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Material material;

    /// <summary>The widget's transparency, 0 to 1.</summary>
    public float alpha = 1f;

    /// <summary>Sets the widget's scale to its content's size; the stand-in has no sizes, so the scale becomes 1.</summary>
    public void MakePixelPerfect()
    {
        transform.localScale = Vector3.one;
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public Color color = Color.white;
}
public class UILabel : UIWidget
{
    public string text = string.Empty;
    public Color color = Color.white;
}

public class UITextList : MonoBehaviour { }
/// <summary>A check box: a click turns it on or off.</summary>
public class UICheckbox : MonoBehaviour
{
    public bool isChecked;

    void OnClick()
    {
        isChecked = !isChecked;
    }
}
public class UIButtonColor : MonoBehaviour { }
public class UIButton : UIButtonColor
{
    /// <summary>Off, the button takes no click: NGUI turns its collider off, so no touch reaches it.</summary>
    public bool isEnabled = true;
}
public class UIImageButton : MonoBehaviour { }
public class UIPopupList : MonoBehaviour { }
/// <summary>A text input; a change of its text is sent to the object as OnInputChanged.</summary>
public class UIInput : MonoBehaviour
{
    string m_Text = string.Empty;

    public string text
    {
        get { return m_Text; }
        set
        {
            if (m_Text == value) return;
            m_Text = value;
            SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
public class UIScrollBar : MonoBehaviour { }
public class UISlider : MonoBehaviour { }
public class UISliderColors : MonoBehaviour { }
public class UISoundVolume : MonoBehaviour { }
public class UITable : MonoBehaviour { }
public class UIButtonSound : MonoBehaviour { }

public class UIAtlas : MonoBehaviour { }
