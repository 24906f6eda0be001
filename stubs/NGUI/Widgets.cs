// Stand-ins for NGUI's widgets and controls, as far as the game's files use them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Material material;
}

public class UITexture : UIWidget { }
public class UISprite : UIWidget { }
public class UILabel : UIWidget { }

public class UITextList : MonoBehaviour { }
public class UICheckbox : MonoBehaviour { }
public class UIButtonColor : MonoBehaviour { }
public class UIButton : UIButtonColor { }
public class UIImageButton : MonoBehaviour { }
public class UIPopupList : MonoBehaviour { }
public class UIInput : MonoBehaviour { }
public class UIScrollBar : MonoBehaviour { }
public class UISlider : MonoBehaviour { }
public class UISliderColors : MonoBehaviour { }
public class UISoundVolume : MonoBehaviour { }
public class UITable : MonoBehaviour { }
public class UIButtonSound : MonoBehaviour { }

public class UIAtlas : MonoBehaviour { }
