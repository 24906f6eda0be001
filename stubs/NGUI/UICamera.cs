// Stand-in for NGUI's UICamera: the selected (focused) object, told of its selection by OnSelect.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static GameObject s_Selected;

    public static GameObject selectedObject
    {
        get { return s_Selected; }
        set
        {
            if (s_Selected == value) return;
            if (s_Selected != null) s_Selected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            s_Selected = value;
            if (s_Selected != null) s_Selected.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>The widget under the mouse: the stand-in draws nothing, so the pointer is never over one.</summary>
    public static GameObject hoveredObject;
}
