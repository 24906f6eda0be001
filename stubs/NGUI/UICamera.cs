// Stand-in for NGUI's UICamera: the selected (focused) object, told of its selection by OnSelect, and the
// touches by finger with the object each one is on.
using System.Collections.Generic;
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
    /// <summary>A finger's state: the object it is on.</summary>
    public class MouseOrTouch
    {
        public GameObject current;
    }

    static readonly Dictionary<int, MouseOrTouch> s_Touches = new Dictionary<int, MouseOrTouch>();

    /// <summary>The object that receives the events nothing else takes.</summary>
    public static GameObject genericEventHandler;

    /// <summary>The finger's state, created the first time the finger is asked for.</summary>
    public static MouseOrTouch GetTouch(int id)
    {
        MouseOrTouch touch;
        if (!s_Touches.TryGetValue(id, out touch))
        {
            touch = new MouseOrTouch();
            s_Touches.Add(id, touch);
        }
        return touch;
    }
}
