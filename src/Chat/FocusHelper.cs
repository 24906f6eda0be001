using System;

/// <summary>
/// Where the player's input goes: the scene (b), a UI screen, or an NPC being talked to. Screens
/// force it as they open and close; listeners hear each change.
/// </summary>
public static class FocusHelper
{
    public enum FocusKind
    {
        b,
        UI,
        FocusNpc
    }

    public static event Action onFocusTypeChanged;

    private static FocusKind focusType = FocusKind.b;

    public static FocusKind FocusType
    {
        get { return focusType; }
    }

    public static void ForceSetFocusType(FocusKind type)
    {
        focusType = type;
        if (onFocusTypeChanged != null)
        {
            onFocusTypeChanged();
        }
    }
}
