using System;
using System.Collections.Generic;
using Chat;
using UnityEngine;

/// <summary>
/// Root of the recharge screen: the recharge hint, the offers (the dialog's buttons named
/// "Button_offer_" and the price, each an offer of that price whose code is the button's name), the
/// money the player types, and the recharge and close buttons of the RechargeController.
/// </summary>
public class UIRechargeRoot : MBRootBase
{
    /// <summary>
    /// An offer of the recharge screen: its price (fdf) and its code for the billing service (a).
    /// </summary>
    public class RechargeDesc
    {
        public float fdf;
        public string a;
    }

    private const string OfferPrefix = "Button_offer_";

    private MBDlgBase _dialog;
    private RechargeController _controller;
    private UIInput _inputMoney;

    /// <summary>
    /// The offer the player picked last; null until one is picked.
    /// </summary>
    public RechargeDesc CurrentDesc;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_recharge").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _inputMoney = _dialog.GetDlgItem<UIInput>("Input_money");
        _controller = UIControllerManager.GetUIController<RechargeController>("UIRechargeController");
        _controller.SetRechargeRoot(this);

        foreach (Transform offer in FindOffers(_dialog.transform))
        {
            RechargeDesc desc = new RechargeDesc
            {
                fdf = float.Parse(offer.name.Substring(OfferPrefix.Length)),
                a = offer.name
            };
            UIEventListener.Get(offer.gameObject).onClick = delegate(GameObject go) { CurrentDesc = desc; };
        }

        _dialog.GetEventHandler("Button_confirm").onClick = delegate(GameObject go)
        {
            int money;
            int.TryParse(_inputMoney.text, out money);
            _controller.TryPurchase(money);
        };
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
    }

    private static List<Transform> FindOffers(Transform parent)
    {
        List<Transform> offers = new List<Transform>();
        foreach (Transform child in parent)
        {
            if (child.name.StartsWith(OfferPrefix, StringComparison.Ordinal))
            {
                offers.Add(child);
            }
            offers.AddRange(FindOffers(child));
        }
        return offers;
    }

    /// <summary>
    /// Shows the screen with a fresh hint and no offer picked, or hides it.
    /// </summary>
    public void Show(bool show)
    {
        if (show)
        {
            CurrentDesc = null;
            _inputMoney.text = string.Empty;
            _dialog.GetDlgItem<UILabel>("Label_hint").text = _controller.GetRechargeHint();
            _dialog.DoModal();
        }
        else
        {
            _dialog.Show(false);
        }
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetRechargeRoot(null);
        }
    }
}
