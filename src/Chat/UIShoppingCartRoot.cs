using Chat;
using UnityEngine;

/// <summary>
/// Root of the shopping cart screen: the cart list, what the cart costs and what the player holds
/// in each currency, and the buy, give and close buttons of the ShoppingCartController.
/// </summary>
public class UIShoppingCartRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private ShoppingCartController _controller;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_shoppingcart").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _controller = UIControllerManager.GetUIController<ShoppingCartController>("UIShoppingCartController");
        _controller.SetCartDialog(_dialog);
        _controller.SetCartList(_dialog.GetDlgItem<UIListView>("list_item"));
        _controller.SetCartRoot(this);

        _dialog.GetEventHandler("Button_buy").onClick = delegate(GameObject go) { _controller.ValidateAndBuy(); };
        _dialog.GetEventHandler("Button_give").onClick = delegate(GameObject go) { _controller.GiveItems(); };
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _controller.SetCartOpen(false); };
    }

    /// <summary>
    /// What the cart costs: R, bound R and game coin.
    /// </summary>
    public void SetMoney(int r, int binding, int gameCoin)
    {
        _dialog.GetDlgItem<UILabel>("Label_cost_R").text = r.ToString();
        _dialog.GetDlgItem<UILabel>("Label_cost_RBinding").text = binding.ToString();
        _dialog.GetDlgItem<UILabel>("Label_cost_G").text = gameCoin.ToString();
    }

    /// <summary>
    /// What the player holds: R, bound R and game coin.
    /// </summary>
    public void SetPlayerMoney(int r, int binding, int gameCoin)
    {
        _dialog.GetDlgItem<UILabel>("Label_own_R").text = r.ToString();
        _dialog.GetDlgItem<UILabel>("Label_own_RBinding").text = binding.ToString();
        _dialog.GetDlgItem<UILabel>("Label_own_G").text = gameCoin.ToString();
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetCartRoot(null);
        }
    }
}
