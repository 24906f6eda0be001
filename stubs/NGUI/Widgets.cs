// Stand-ins for NGUI's widgets and controls, as far as the game's files use them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Material material;
}

public class UITexture : UIWidget { }
public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}
public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UITextList : MonoBehaviour { }
public class UICheckbox : MonoBehaviour
{
    public bool isChecked;
}
public class UIButtonColor : MonoBehaviour { }
public class UIButton : UIButtonColor { }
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
