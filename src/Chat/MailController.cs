/*
 * Connects the mail window to game-side mail events. The constructor subscribes handlers on
 * GameProxy.Current, and each handler either refreshes the attached UIMailRoot or, for new mail,
 * shows notices. The root lives in mailRoot, which only SetMailRoot assigns, and every refresh
 * path skips work while it is null. Opening, writing and reading mail go through
 * UIComponentLoader, whose completion callback then acts on mailRoot. UnregisterEvents mirrors the
 * constructor's subscriptions one for one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Chat
{
    internal class MailController : Data.UIControllerBase
    {
        private UIMailRoot mailRoot;
        /// <summary>
        /// Mail texts and mailbox limits are read from config once, when the controller is
        /// constructed.
        /// </summary>
        private Metadata.MailString mailString = Metadata.Config.Item<Metadata.MailString>();

        public MailController(string _name) : base(_name)
        {
            // Each subscription here must have a matching removal in UnregisterEvents, or
            // GameProxy keeps this controller alive and calls into it after teardown.
            GameProxy.Current.onMailsLoaded += this.RefreshUI;
            GameProxy.Current.onMailsLoadedByRpc += this.RefreshUI;

            GameProxy.Current.onDeleteMail += this.OnMailChanged;
            GameProxy.Current.onNewMail += this.OnNewMail;

            GameProxy.Current.onMailListChanged += this.RefreshUI;
            GameProxy.Current.onDeleteMailByRpc += this.OnMailChanged;

            GameProxy.Current.onItemSentByMail += this.OnMailChanged;
            GameProxy.Current.onUpdateMail += this.OnUpdateMail;
        }

        /// <summary>
        /// Announces a new mail with a text animation and a left-side message icon, then warns if
        /// either mailbox has reached its limit.
        /// </summary>
        void OnNewMail(LANRAREL.Rpcdata.Mail mail)
        {
            Inventory.SystemNotifyManager.SysNotifyTextAnimation(mailString.notifyNewItem);
            LeftMessageIconController.PushMessage(new LeftMessage.MailMessage());

            // Each count is compared for equality with its limit, so with a limit of 50 the prompt
            // appears when that list holds exactly 50 mails.
            if (GameProxy.Current.systemMails.Count == mailString.numSystemMailCountMax
            || GameProxy.Current.userMails.Count == mailString.numUserMailCountMax)
            {
                // Only the cancel path is wired: cancelling the info box opens the mailbox through
                // OnOpenMailBox.
                MessageBoxService.AskForConfirm(mailString.notifySelfMailBoxFull, Popup.PopupStyle.Info).onCancel = this.OnOpenMailBox;
            }
        }

        void OnMailChanged(LANRAREL.Rpcdata.Mail mail)
        {
            RefreshUI();
        }

        /// <summary>
        /// The mail and count arguments go unused; an attached root re-renders through UpdateUIMail
        /// rather than the full UpdateUI.
        /// </summary>
        void OnUpdateMail(LANRAREL.Rpcdata.Mail mail, int num)
        {
            if (mailRoot != null)
            {
                mailRoot.UpdateUIMail();
            }
        }

        void RefreshUI()
        {
            if (mailRoot != null)
            {
                mailRoot.UpdateUI();
            }
        }

        /// <summary>
        /// Produces no view here and returns null instead of an enumerator.
        /// </summary>
        public override System.Collections.IEnumerator LoadView()
        {
            return null;
        }

        public void RefreshPanel()
        {
            if (mailRoot != null)
            {
                mailRoot.UpdateUI();
            }
        }

        /// <summary>
        /// Showing loads UIMailRoot first and shows the root from the load callback, so mailRoot
        /// must already be attached by then. Hiding touches only a root that is already attached.
        /// Always returns true.
        /// </summary>
        public bool SetVisible(bool isShow)
        {
            if (isShow)
            {
                App.UIComponentLoader.GetInstance().Load(typeof(UIMailRoot), (obj) =>
                                                                   {
                    mailRoot.Show(isShow);
                }
                                                               );
            }
            else
            {
                if (mailRoot != null)
                {
                    mailRoot.Show(false);
                }
            }
            return true;
        }

        public void ChooseFriend(System.Action<string> onSelected)
        {
            mailRoot.SelectFriend(onSelected);
        }

        /// <summary>
        /// Any click on the bound button hides the mail window.
        /// </summary>
        public void OnButtonClick(GameObject go)
        {
            SetVisible(false);
        }

        /// <summary>
        /// hasView tracks whether a root is attached, so passing null marks the entry
        /// unloaded again.
        /// </summary>
        public void SetMailRoot(UIMailRoot root)
        {
            mailRoot = root;

            if (mailRoot == null)
            {
                hasView = false;
            }
            else
            {
                hasView = true;
            }
        }

        /// <summary>
        /// False while no root is attached, even if a load is pending.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return mailRoot != null && mailRoot.Visible;
            }
        }

        /// <summary>
        /// With the empty defaults, recipient and subject stay blank; the call waits until
        /// UIMailRoot has loaded.
        /// </summary>
        public void WriteMail(string sendto = "", string subject = "")
        {
            App.UIComponentLoader.GetInstance().Load(typeof(UIMailRoot), (obj) =>
                                                               {
                mailRoot.WriteMail(sendto, subject);
            }
                                                           );
        }

        public void ReadMail(LANRAREL.Rpcdata.Mail mail)
        {
            App.UIComponentLoader.GetInstance().Load(typeof(UIMailRoot), (obj) =>
                                                             {
                mailRoot.ReadMail(mail);
            }
            );
        }

        public override void UnregisterEvents()
        {
            GameProxy.Current.onMailsLoaded -= this.RefreshUI;
            GameProxy.Current.onMailsLoadedByRpc -= this.RefreshUI;

            GameProxy.Current.onDeleteMail -= this.OnMailChanged;
            GameProxy.Current.onNewMail -= this.OnNewMail;

            GameProxy.Current.onMailListChanged -= this.RefreshUI;
            GameProxy.Current.onDeleteMailByRpc -= this.OnMailChanged;

            GameProxy.Current.onItemSentByMail -= this.OnMailChanged;
            GameProxy.Current.onUpdateMail -= this.OnUpdateMail;
        }

        /// <summary>
        /// Callback for the mailbox-full prompt: it ignores its data and opens the mail window.
        /// </summary>
        void OnOpenMailBox(CallbackUserdata data)
        {
            SetVisible(true);
        }
    }
}
