/*
 * Sets up a quick purchase of shop items. SetItems resolves item IDs to ShopItems with counts and
 * loads the UIFastBuyDlg. When it opens, CbOnOpen shows it modally and Refresh computes the cost
 * in each currency. TryBuy compares those costs with the local player's balances and then either
 * buys every item or reports the shortfall. CbOnOpen and TryBuy use the dialog directly, so
 * SetFastBuyDlg must have supplied it first.
 */
using System.Collections.Generic;
using Metadata;
using App;
using App.Avatars;

namespace Chat
{
    public class FastBuyController :  Data.UIControllerBase
    {
        UIFastBuyDlg dialog;

        public FastBuyController(string name)
            :base(name)
        {
        }

        public void SetFastBuyDlg(UIFastBuyDlg dlg)
        {
            dialog = dlg;
            UnityEngine.Debug.Log("We set ui on UIFastBuyController");
        }

        public void TryBuy()
        {
            // The three costs are the ones UpdateMoney last computed, with R-or-binding prices
            // already split between binding and R; any single currency that falls short blocks the
            // purchase.
            if (bindingCost > LocalPlayer.GetInstance().GetMoneyBinding() || rCost > LocalPlayer.GetInstance().GetMoneyR() || gameCoinCost > LocalPlayer.GetInstance().GetMoneyGameCoin())
            {
                // With includeBinding false, CheckRechargeNeeded shows its own recharge prompt and
                // returns true only when R alone is short; a shortfall in binding money or game
                // coin falls through to the plain not-enough-money message.
                if (!RechargeController.CheckRechargeNeeded(rCost, false))
                {
                    MessageBoxService.Show(Config.Item<ShopWords>().not_enough_money);
                }
            }
            else
            {
                // The cart controller shows the purchase result, once, as for the cart's purchase.
                Data.UIControllerProvider.GetShoppingCartController().SetPendingPurchase(true);
                // Items are bought one by one with Buy(0); null entries are skipped, and the
                // dialog closes after the loop.
                for (int i = 0; i < items.Count; ++i)
                {
                    ShopItem item = items[i];
                    if (item != null)
                    {
                        item.Buy(0);
                    }
                }
                dialog.Show(false);
            }
        }

        public static void OpenFastBuy(int itemID)
        {
            FastBuyController ctrl = Data.UIControllerProvider.GetFastBuyController();
            if (ctrl != null)
            {
                // A single item with count 1; SetItems then loads and opens the dialog.
                ctrl.SetItems(new int[] { itemID }, new int[] { 1 });
            }
        }

        /// <summary>
        /// Returns true and shows a prompt when the player holds fewer than needCount valid items
        /// of itemid, with the popup's onCancel handler opening fast buy for that item. Returns
        /// false when the count is enough or when the template is not an IvtrItemTemplate.
        /// </summary>
        public static bool CheckItemCountForPurchase(int itemid, int needCount)
        {
            Metadata.IvtrItemTemplate item = Metadata.Template.GetValue(itemid) as Metadata.IvtrItemTemplate;
            if (item != null)
            {
                int curCount = Inventory.InventoryManager.CountValidByID(itemid);
                string itemName = item.name;

                if (curCount < needCount)
                {
                    Popup dlg = MessageBoxService.Show(string.Format(Metadata.Config.Item<Metadata.ChatString>().buyHornMsg, itemName), Popup.PopupStyle.Info, true);
                    dlg.onCancel = (CallbackUserdata boxs) =>
                    {
                        OpenFastBuy(itemid);
                    };

                    return true;
                }
            }
            return false;
        }

        public void SetItems(int[] itemid, int[] counts)
        {
            // The list is rebuilt on each call, and the ShoppingCount of each ShopItem found is
            // overwritten.
            items.Clear();
            for (int i = 0; i < itemid.Length; ++i)
            {
                ShopItem item = Shop.FindItemInShop(itemid[i]);
                if (item != null)
                {
                    int count = 1;
                    // A missing or too-short counts array gives count 1. Example: ids {5, 9} and
                    // counts {3} buy 3 of item 5 and 1 of item 9.
                    if (counts != null && counts.Length > i)
                    {
                        count = counts[i];
                    }

                    item.ShoppingCount = count;
                    items.Add(item);
                }
                else
                {
                    // The first ID not found in the shop stops the call with a hint. The dialog is
                    // not loaded, and items keeps the entries added before that ID.
                    ShopWords shopWords = Config.Item<ShopWords>();
                    MessageBoxService.Show(shopWords.no_item_hint);
                    return;
                }
            }
            UIComponentLoader.GetInstance().Load(typeof(UIFastBuyDlg), this.CbOnOpen);
        }

        public void Refresh()
        {
            RefreshPreview();
            UpdateMoney();
        }

        public void UpdateMoney()
        {
            if (dialog != null)
            {
                rCost = 0;
                bindingCost = 0;
                gameCoinCost = 0;
                // Prices of type RAll may be paid from either binding money or R; they are summed
                // here and split after the loop.
                int allMoney = 0;

                for (int i = 0; i < items.Count; ++i)
                {
                    ShopItem item = items[i];
                    int price = item.Price1;
                    // A money type other than these four adds to no cost.
                    switch (item.MoneyType)
                    {
                        case Metadata.MoneyType.GameCoin:
                            {
                                gameCoinCost += price * item.ShoppingCount;
                            }
                            break;
                        case Metadata.MoneyType.RBinding:
                            {
                                bindingCost += price * item.ShoppingCount;
                            }
                            break;
                        case Metadata.MoneyType.RAll:
                            {
                                allMoney += price * item.ShoppingCount;
                            }
                            break;
                        case Metadata.MoneyType.R:
                            {
                                rCost += price * item.ShoppingCount;
                            }
                            break;
                    }
                }

                // Binding money pays first and R covers the rest. Example with a binding balance
                // of 100 and a bindingCost of 30: an allMoney of 50 fits in the 70 left, so
                // bindingCost becomes 80. An allMoney of 90 takes the second branch, so rCost
                // gains 90 - 100 + 30 = 20 and bindingCost becomes 100. With a balance of 20, all
                // of allMoney goes to rCost.
                if (LocalPlayer.GetInstance().GetMoneyBinding() - bindingCost > allMoney)
                {
                    bindingCost += allMoney;
                }
                else if (LocalPlayer.GetInstance().GetMoneyBinding() > bindingCost)
                {
                    rCost += allMoney - LocalPlayer.GetInstance().GetMoneyBinding() + bindingCost;
                    bindingCost = LocalPlayer.GetInstance().GetMoneyBinding();
                }
                else
                {
                    rCost += allMoney;
                }

                dialog.SetMoney(rCost, bindingCost, gameCoinCost);
                dialog.SetPlayerMoney(LocalPlayer.GetInstance().GetMoneyR(), LocalPlayer.GetInstance().GetMoneyBinding(), LocalPlayer.GetInstance().GetMoneyGameCoin());
            }
        }

        void RefreshPreview()
        {
            if (dialog != null)
            {
                // Only the first item is previewed.
                dialog.Refresh(new CartItem { shopItem = items[0] });
            }
        }

        void CbOnOpen(UnityEngine.Component t)
        {
            dialog.DoModal();
            // Costs are computed after the dialog is shown modally, since UpdateMoney does nothing
            // while dialog is null.
            Refresh();
        }

        /// <summary>
        /// The costs are recomputed by UpdateMoney and read by TryBuy.
        /// </summary>
        List<ShopItem> items = new List<ShopItem>();
        int gameCoinCost = 0;
        int bindingCost;
        int rCost = 0;
    }
}
