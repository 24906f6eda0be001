/// <summary>
/// Tells the screens that the local player's money changed: the shop and the item bag redraw their
/// coin labels from the listeners added here.
/// </summary>
public class UIEventHub
{
    public delegate void UIEventHandler();

    private static UIEventHub instance = new UIEventHub();

    private event UIEventHandler moneyChanged;

    public static UIEventHub Instance
    {
        get { return instance; }
    }

    public void AddListener(UIEventHandler handler)
    {
        moneyChanged += handler;
    }

    /// <summary>
    /// Runs every listener, in the order they were added.
    /// </summary>
    public void Dispatch()
    {
        UIEventHandler handler = moneyChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
