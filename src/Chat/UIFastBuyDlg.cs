using Chat;
using UnityEngine;

/// <summary>
/// The quick purchase dialog: the first item to buy with its count, what it costs and what the
/// player holds in each currency, and the buy and close buttons of the FastBuyController.
/// </summary>
public class UIFastBuyDlg : MBDlgBase
{
    private FastBuyController _controller;

    protected override void OnPostInit()
    {
        _controller = UIControllerManager.GetUIController<FastBuyController>("UIFastBuyController");
        _controller.SetFastBuyDlg(this);

        GetEventHandler("Button_confirm").onClick = delegate(GameObject go) { _controller.TryBuy(); };
        GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
        ClickModalPanelToClose = true;
    }

    /// <summary>
    /// What the purchase costs: R, bound R and game coin.
    /// </summary>
    public void SetMoney(int r, int binding, int gameCoin)
    {
        GetDlgItem<UILabel>("Label_cost_R").text = r.ToString();
        GetDlgItem<UILabel>("Label_cost_RBinding").text = binding.ToString();
        GetDlgItem<UILabel>("Label_cost_G").text = gameCoin.ToString();
    }

    /// <summary>
    /// What the player holds: R, bound R and game coin.
    /// </summary>
    public void SetPlayerMoney(int r, int binding, int gameCoin)
    {
        GetDlgItem<UILabel>("Label_own_R").text = r.ToString();
        GetDlgItem<UILabel>("Label_own_RBinding").text = binding.ToString();
        GetDlgItem<UILabel>("Label_own_G").text = gameCoin.ToString();
    }

    /// <summary>
    /// Shows the item of the row: its name, the count bought and its debit price.
    /// </summary>
    public void Refresh(CartItem item)
    {
        Metadata.IvtrItemTemplate template = Metadata.Template.GetValue(item.shopItem.ItemID) as Metadata.IvtrItemTemplate;
        GetDlgItem<UILabel>("Label_name").text = template != null ? template.name : string.Empty;
        GetDlgItem<UILabel>("Label_count").text = item.shopItem.ShoppingCount.ToString();
        GetDlgItem<UILabel>("Label_price").text = item.shopItem.Price1.ToString();
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetFastBuyDlg(null);
        }
    }
}
