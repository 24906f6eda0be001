// Stand-in for NGUI's UIEventListener: the delegates a script sets on a control, called from the messages
// NGUI sends it (OnClick, and OnInputChanged from a UIInput whose text changed).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void InputDelegate(GameObject go, UIInput input);

    public VoidDelegate onClick;
    public InputDelegate onInputChanged;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    void OnInputChanged(UIInput input)
    {
        if (onInputChanged != null) onInputChanged(gameObject, input);
    }
}
