using Chat;
using Metadata;
using UnityEngine;

/// <summary>
/// Root of the shop screen: the shop dialog with its category and item lists, the coin labels, the
/// gender tabs and the cart, recharge, clear and close buttons, all handed to the ShopController.
/// </summary>
public class UIShopRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private ShopController _controller;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_shop").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _controller = UIControllerManager.GetUIController<ShopController>("UIShopController");
        _controller.SetShopRoot(this);
        _controller.SetDialog(_dialog);

        _dialog.GetEventHandler("Button_quickStart").onClick = delegate(GameObject go) { _controller.OpenShoppingCart(); };
        _dialog.GetEventHandler("Button_clear").onClick = delegate(GameObject go) { _controller.ClearCart(); };
        _dialog.GetEventHandler("Button_recharge").onClick = delegate(GameObject go) { _controller.OpenRecharge(); };
        _dialog.GetEventHandler("Checkbox_male").onClick = delegate(GameObject go) { _controller.SetGender(Gender.Male); };
        _dialog.GetEventHandler("Checkbox_female").onClick = delegate(GameObject go) { _controller.SetGender(Gender.Female); };
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { Close(); };
        _dialog.EventBackButton = delegate(MBDlgBase dlg, object param) { Close(); return true; };
    }

    private void Close()
    {
        _controller.SetVisible(false);
    }

    /// <summary>
    /// Marks the tab of the gender the shop shows.
    /// </summary>
    public void SetShopGender(Gender gender)
    {
        NGUITools.SetActive(_dialog.GetDlgItem("Checkbox_male").transform.Find("Checkmark").gameObject, gender == Gender.Male);
        NGUITools.SetActive(_dialog.GetDlgItem("Checkbox_female").transform.Find("Checkmark").gameObject, gender == Gender.Female);
    }

    /// <summary>
    /// Shows or hides the mask that covers the item list while its rows are being selected.
    /// </summary>
    public void ShowListMask(bool show)
    {
        NGUITools.SetActive(_dialog.GetDlgItem("Sprite_mask"), show);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetShopRoot(null);
        }
    }
}
