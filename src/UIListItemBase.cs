using App;
using UnityEngine;

/// <summary>
/// The behaviour on a list row: it shows the entry (Proxy) that the list bound it to.
/// </summary>
public class UIListItemBase : MonoBehaviour
{
    public IRefreshable Proxy { get; private set; }

    internal void Bind(IRefreshable proxy)
    {
        Proxy = proxy;
        OnBindProxy(proxy);
    }

    internal void UpdateItem()
    {
        OnUpdateItem(Proxy.GetData());
    }

    protected virtual void OnBindProxy(IRefreshable proxy)
    {
    }

    protected virtual void OnUpdateItem(RefreshableGroup group)
    {
    }
}
