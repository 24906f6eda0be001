using App.Avatars;
using Chat;
using Data;
using Metadata;
using UnityEngine;

/// <summary>
/// The renewal dialog: the item's name, the two renewal terms to choose from (Debit for the short
/// one, Credit for the long one), the price against the money held, and a confirm button.
/// </summary>
public class UIItemRenewDlg : MBDlgBase
{
    private UILabel _labelName;
    private UILabel _labelPrice;
    private UILabel _labelMoney;
    private GameObject _checkDebit;
    private GameObject _checkCredit;
    private GameObject _notEnough;

    protected override void OnPostInit()
    {
        ItemRenewController controller = UIControllerProvider.GetRenewController();
        controller.SetRenewDlg(this);

        _labelName = GetDlgItem<UILabel>("Label_name");
        _labelPrice = GetDlgItem<UILabel>("Label_price");
        _labelMoney = GetDlgItem<UILabel>("Label_money");
        _checkDebit = GetDlgItem("Checkmark_debit");
        _checkCredit = GetDlgItem("Checkmark_credit");
        _notEnough = GetDlgItem("Label_notEnough");

        GetEventHandler("Button_debit").onClick = delegate(GameObject go) { controller.SetPriceTier(Balance.Debit); };
        GetEventHandler("Button_credit").onClick = delegate(GameObject go) { controller.SetPriceTier(Balance.Credit); };
        GetEventHandler("Button_confirm").onClick = delegate(GameObject go) { controller.ConfirmRenew(); };
        GetEventHandler("Button_cancel").onClick = delegate(GameObject go) { Show(false); };
        ClickModalPanelToClose = true;
    }

    public void RefreshItemInfo(IvtrItem item)
    {
        _labelName.text = item.Name;
    }

    public void RefreshLifeTime(Balance term)
    {
        NGUITools.SetActive(_checkDebit, term == Balance.Debit);
        NGUITools.SetActive(_checkCredit, term == Balance.Credit);
    }

    /// <summary>
    /// The money shown is the balance of the item's currency; a hint shows when it is short.
    /// </summary>
    public void RefreshMoney(int price, int money, MoneyType moneyType)
    {
        _labelPrice.text = price.ToString();
        _labelMoney.text = money.ToString();
        NGUITools.SetActive(_notEnough, money < price);
    }
}
