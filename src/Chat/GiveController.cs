/*
 * Sends a gift to another player by mail, in one of two modes. StartGiveItem sends an inventory
 * item, and StartGiveShopItems sends shop items bought for the receiver. Each start clears the
 * other mode's state, formats the title with the local player's name and loads UIGiveDlg. The
 * receiver comes from the invite list or from SetReceiverName. ConfirmGive shows a popup whose
 * onCancel handler sends ItemShoppingSend or ItemSend, and the handlers registered in the
 * constructor report the server's retcode and hide the dialog.
 */
using System.Collections.Generic;
using System.Collections;
using Metadata;
using App;
using App.Avatars;
using Config = Metadata.Config;

namespace Chat
{
    public class GiveController : Data.UIControllerBase
    {
        /// <summary>
        /// The key "UIGiveController" and the command ids must match those registered in the
        /// constructor.
        /// </summary>
        public override void UnregisterEvents()
        {
            MessageDispatcher.RemoveCommandHandler("UIGiveController", 4020);
            MessageDispatcher.RemoveCommandHandler("UIGiveController", 4018);
        }

        string giveTitle;
        string giveReceiveName;
        /// <summary>
        /// giftItem and removeItem are parallel arrays read at the same index in CbConfirmSendItem,
        /// so removeItem needs at least as many entries as giftItem.
        /// </summary>
        ShopItem[] giftItem;
        Balance[] removeItem;
        /// <summary>
        /// Set only in inventory-item mode; ConfirmGive checks giftItem first, so it is used only
        /// when giftItem is null.
        /// </summary>
        IvtrItem giftEquip;
        UIGiveDlg mCallDialog;
        public GiveController(string name)
            : base(name)
        {
            // Replies to command 4020 are cast to ItemShoppingSend_Re and those to 4018 to
            // ItemSend_Re; both go through OnSendItemOrGoddsError.
            MessageDispatcher.AddCommandHandler("UIGiveController", 4020, 3000, (LANRAREL.Command command) =>
            {
                LANRAREL.ItemShoppingSend_Re retProtocol = command as LANRAREL.ItemShoppingSend_Re;

                return OnSendItemOrGoddsError(retProtocol.retcode);
            });

            MessageDispatcher.AddCommandHandler("UIGiveController", 4018, 3000, (LANRAREL.Command command) =>
            {
                LANRAREL.ItemSend_Re retProtocol = command as LANRAREL.ItemSend_Re;

                return OnSendItemOrGoddsError(retProtocol.retcode);
            });
        }

        public override IEnumerator LoadView()
        {
            return null;
        }

        public void StartGiveItem(IvtrItem item)
        {
            giftEquip = item;

            // A new give starts with no receiver until one is chosen.
            giveReceiveName = string.Empty;
            giftItem = null;
            removeItem = null;

            giveTitle = Metadata.Config.Item<Metadata.MailString>().giveGiftTitle_Shop;
            // The mail title is formatted with the local player's name.
            giveTitle = string.Format(giveTitle, LocalPlayer.GetInstance().GetPlayerName());

            UIComponentLoader.GetInstance().Load(typeof(UIGiveDlg), CbOnShowGiveUI);
        }

        public void StartGiveShopItems(ShopItem[] items, Balance[] removeItems)
        {
            giveReceiveName = string.Empty;
            giftItem = items;
            removeItem = removeItems;
            giftEquip = null;

            giveTitle = Metadata.Config.Item<Metadata.MailString>().giveGiftTitle_Shop;
            giveTitle = string.Format(giveTitle, LocalPlayer.GetInstance().GetPlayerName());

            UIComponentLoader.GetInstance().Load(typeof(UIGiveDlg), CbOnShowGiveUI2);
        }

        public void OpenInvite()
        {
            InviteController uiinvi = Data.UIControllerProvider.GetInviteController();
            uiinvi.Open(Stance.Kneeling, false);
            // The handler is set after Open; CbOnClickFriend receives the chosen friends.
            uiinvi.onChosen = CbOnClickFriend;
        }

        public void SetReceiverName(string name)
        {
            giveReceiveName = name;

            // The name is kept even when no dialog is set, and RefreshGiveDlg shows it later.
            if (null != mCallDialog)
            {
                mCallDialog.SetFriendName(giveReceiveName);
            }
        }

        public void SetMailTitle(string name)
        {
            giveTitle = name;
        }

        public void SetGiveDlg(UIGiveDlg dialog)
        {
            mCallDialog = dialog;
        }

        public void RefreshGiveDlg()
        {
            if (mCallDialog != null)
            {
                mCallDialog.SetFriendName(giveReceiveName);
                mCallDialog.SetText(giveTitle);
            }
        }

        bool OnSendItemOrGoddsError(int retCode)
        {
            // A retcode of 0 shows the send-success text; any other value goes to ShowError.
            // Either way the dialog is hidden and false is returned to the dispatcher.
            if (retCode == 0)
            {
                MessageBoxService.Show(Metadata.Config.Item<Metadata.ShopWords>().send_success);
            }
            else
            {
                MessageBoxService.ShowError(retCode);
            }

            if (mCallDialog != null)
            {
                mCallDialog.Show(false);
            }

            return false;
        }

        void CbOnShowGiveUI(UnityEngine.Component t)
        {
            if (mCallDialog != null)
            {
                mCallDialog.DoModal();
                RefreshGiveDlg();
            }
        }

        void CbOnShowGiveUI2(UnityEngine.Component t)
        {
            if (mCallDialog != null)
            {
                mCallDialog.DoModal();
                RefreshGiveDlg();
            }
        }

        void CbOnClickFriend(long[] ids, string[] names)
        {
            // An empty selection keeps the previous receiver; when several are chosen, only the
            // first name is used.
            if (names.Length > 0)
            {
                giveReceiveName = names[0];
                mCallDialog.SetFriendName(giveReceiveName);
            }
        }

        void CbConfirmSendItem(CallbackUserdata data)
        {
            LANRAREL.ItemShoppingSend req = new LANRAREL.ItemShoppingSend();
            req.details = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.ShoppingDetail>();
            for (int i = 0; i < giftItem.Length; ++i)
            {
                // A Balance.Credit entry packs the detail with 2, any other entry with 0.
                req.details.Add(giftItem[i].PackShoppingDetail(removeItem[i] == Balance.Credit ? 2 : 0));
            }
            req.receiver_name = new LANRAREL.Common.Octets(giveReceiveName);
            req.content = new LANRAREL.Common.Octets(giveTitle);
            CommandSender.Send(req);
        }

        public void ConfirmGive()
        {
            // The default text. The first gift priced in RAll or RBinding switches it to the hint
            // that R will be charged.
            string content = Metadata.Config.Item<Metadata.ShopWords>().will_send_all_items;

            if (giftItem != null)
            {
                foreach (var item in giftItem)
                {
                    if (item.MoneyType == Metadata.MoneyType.RAll || item.MoneyType == Metadata.MoneyType.RBinding)
                    {
                        content = Config.Item<ShopWords>().hint_give_rbind_item_will_cost_r;
                        break;
                    }
                }
                var dlg2 = MessageBoxService.Show(content, Popup.PopupStyle.Info);
                // The send runs from the popup's onCancel handler, in both branches.
                dlg2.onCancel = this.CbConfirmSendItem;
            }
            else if (giftEquip != null)
            {
                Popup dlg = MessageBoxService.Show(content, Popup.PopupStyle.Info);
                dlg.onCancel = CbConfirmSendGameEquip;
            }
        }

        void CbConfirmSendGameEquip(CallbackUserdata data)
        {
            // The equipment is sent by its inventory position, always with a count of 1.
            CommandSender.Send(new LANRAREL.ItemSend
            {
                item_pos = giftEquip.PosInInventory,
                receiver_name = new LANRAREL.Common.Octets(giveReceiveName),
                content = new LANRAREL.Common.Octets(giveTitle),
                count = 1
            });
        }
    }
}
