/*
 * Carries friend, fan and lover events from FriendManager, GameHost and the message bus to the
 * UISocialRoot view, and offers methods other controllers use to show its pages. The constructor
 * subscribes to these events and UnregisterEvents removes the same handlers. Each forward is
 * skipped while no root is bound, and BindRoot sets the root and hasView together. Methods that
 * open the view first request UISocialRoot from the loader and act in its callback, doing nothing
 * if the root is still null then.
 */
using System;
using System.Collections;
using UnityEngine;
using Metadata;
using ii;
using App;
using Inventory;
using Data;

namespace Chat
{
    class SocialController : UIControllerBase
    {
        private UISocialRoot m_root = null;
        private PlayerMenuController m_playerMenu;
        /// <summary>
        /// The two MessageBus registrations use different overloads of OnImageLoaded: one for
        /// images keyed by URL, one keyed by role id and style.
        /// </summary>
        public SocialController(string name):base(name)
        {
            ii.MessageBus.Register(new FriendRefreshListener(this.OnImageLoaded));
            ii.MessageBus.Register(new FanRefreshListener(this.OnImageLoaded));

            FriendManager.FriendAdded += this.OnAdd;
            FriendManager.FriendModified += this.OnModify;
            FriendManager.FriendRemoved += this.OnRemove;
            FriendManager.FanAdded += this.OnAddFan;
            FriendManager.FanModified += this.OnModifyFan;
            FriendManager.FanRemoved += this.OnDelFan;
            FriendManager.FriendListAdded += this.OnAddList;
            FriendManager.AddFriendLineListener(new Action<FriendDetail>(this.OnUpdateFriendLine));
            FriendManager.FriendLineStateChanged += this.OnUpdateLineState;

            // Both lover events use the same handler, which ignores its arguments and lets the
            // view refresh its lover state.
            GameHost.GetInstance().TeamLoverChanged += OnTeamLoverChanged;
            GameHost.GetInstance().LoverChanged += this.OnTeamLoverChanged;
            m_playerMenu = UIControllerProvider.GetPlayerMenuController();
        }

        /// <summary>
        /// The line friend list is opened through the loader like ShowSocialView; the other page
        /// methods below act only on a root that is already bound.
        /// </summary>
        public void ShowLineFriendList()
        {
            UIComponentLoader.GetInstance().Load(typeof(UISocialRoot), delegate (Component obj)
            {
                if (this.m_root != null)
                {
                    this.m_root.ShowLineFriendListDlg();
                }
            });
        }

        public void HideLineFriendList()
        {
            if (this.m_root != null)
            {
                this.m_root.HideLineFriendListDlg();
            }
        }

        public bool IsLineFriendListShown()
        {
            if (this.m_root != null)
            {
                return this.m_root.IsShowLineFriendListDlg();
            }

            return false;
        }

        public void ShowLineFriendRoleList()
        {
            if (this.m_root != null)
            {
                this.m_root.ShowLineFriendRoleListDlg();
            }
        }

        public void ShowCurrentPage()
        {
            if (this.m_root != null)
            {
                this.m_root.ShowCurrentPage();
            }
        }

        public void UpdateCurrentPage()
        {
            if (this.m_root != null)
            {
                this.m_root.UpdateCurrentPage();
            }
        }

        private void OnImageLoaded(string url, Texture2D texture)
        {
            if (this.m_root != null)
            {
                this.m_root.SetLineImage(url, texture);
            }
        }

        public void SetRecallState(string url, bool enabled)
        {
            if (this.m_root != null)
            {
                this.m_root.SetRecallState(url, enabled);
            }
        }

        public void EnableButtons()
        {
            if (this.m_root != null)
            {
                this.m_root.SetButtonEnable();
            }
        }

        private void OnTeamLoverChanged(long roleId, bool isAdd)
        {
            if (this.m_root != null)
            {
                this.m_root.OnLoverChanged();
            }
        }

        private void OnAdd(FriendInfo f)
        {
            UnityEngine.Debug.Log("SocialManager.onAdd " + f.Name);
            if (this.m_root != null)
            {
                this.m_root.OnAdd(f);
            }
        }

        private void OnModify(FriendInfo f)
        {
            UnityEngine.Debug.Log("SocialManager.onModify " + f.Name);
            if (this.m_root != null)
            {
                this.m_root.OnModify(f);
            }
        }

        private void OnRemove(FriendInfo f, FriendInfo.FriendListData way)
        {
            UnityEngine.Debug.Log("SocialManager.onRemove " + f.Name);
            if (this.m_root != null)
            {
                this.m_root.OnRemove(f, way);
            }
        }

        private void OnAddFan(FanInfo f)
        {
            UnityEngine.Debug.Log("SocialManager.onAddFan " + f.Name);
            if (this.m_root != null)
            {
                this.m_root.OnAdd(f);
            }
            // Besides updating the view, a new fan queues a FriendMessage on the left message
            // icon, even when the social view is not loaded.
            LeftMessageIconController.PushMessage(new LeftMessage.FriendMessage());
        }

        private void OnModifyFan(FanInfo f)
        {
            UnityEngine.Debug.Log("SocialManager.onModifyFan " + f.Name);
            if (this.m_root != null)
            {
                this.m_root.OnModify(f);
            }
        }

        private void OnDelFan(FanInfo f)
        {
            UnityEngine.Debug.Log("SocialManager.onDelFan " + f.Name);
            if (this.m_root != null)
            {
                this.m_root.OnRemove(f);
            }
        }

        private void OnAddList(FriendInfo.FriendListData way)
        {
            UnityEngine.Debug.Log("SocialManager.onAddList");
            if (this.m_root != null)
            {
                this.m_root.OnAddList(way);
            }
        }

        private void OnUpdateFriendLine(FriendDetail data)
        {
            if (this.m_root != null)
            {
                this.m_root.UpdateInfo(data);
            }
        }

        /// <summary>
        /// The text is chosen by the friend's current IsOnline rather than by isLogin. A role that
        /// FriendManager does not return produces neither the text nor a view update.
        /// </summary>
        private void OnUpdateLineState(long roleId, bool isLogin)
        {
            var f = FriendManager.GetFriend(roleId);
            if (f != null)
            {
                global::Inventory.FloatTextManager.ShowText(string.Format(f.IsOnline ? Config.Item<SocialString>().formatFriendLogin : Config.Item<SocialString>().formatFriendLogout, f.Name));
                if (this.m_root != null)
                {
                    this.m_root.OnModify(f);
                }
            }
        }

        private void OnImageLoaded(int roleID, long style, Texture2D t, bool other)
        {
            if (this.m_root != null)
            {
                this.m_root.SetImage(roleID, style, t);
            }
        }

        public override System.Collections.IEnumerator LoadView()
        {
            return null;
        }

        /// <summary>
        /// Always returns true; the actual show or hide happens later, in the loader callback.
        /// </summary>
        public bool ShowSocialView(bool isShow)
        {
            UIComponentLoader.GetInstance().Load(typeof(UISocialRoot), delegate (Component obj)
            {
                if (this.m_root != null)
                {
                    this.m_root.Show(isShow);
                }
            });

            return true;
        }

        public void RequestSocialAction(long roleId, Gender gender, string roleName)
        {
            this.m_playerMenu.ShowPlayerMenu(roleId, gender, roleName);
        }

        /// <summary>
        /// hasView follows whether a root is bound, so passing null unbinds the view.
        /// </summary>
        public void BindRoot(UISocialRoot root)
        {
            this.m_root = root;
            if (this.m_root == null)
            {                
                hasView = false;
            }
            else
            {
                hasView = true;
            }          
        }

        public bool IsSocialVisible()
        {
            return this.m_root != null && this.m_root.Visible;
        }

        public void SetSocialVisible(bool value)
        {
            if (value)
            {
                this.m_root.Show(true);
            }
            else
            {
                this.m_root.Show(false);
            }
        }

        /// <summary>
        /// Unsubscribing builds new delegates from the same methods. For the C# events this removes
        /// the original handlers, because delegates with the same target and method compare equal.
        /// </summary>
        public override void UnregisterEvents()
        {
            ii.MessageBus.Unregister(new FriendRefreshListener(this.OnImageLoaded));
            ii.MessageBus.Unregister(new FanRefreshListener(this.OnImageLoaded));
            FriendManager.FriendAdded -= this.OnAdd;
            FriendManager.FriendModified -= this.OnModify;
            FriendManager.FriendRemoved -= this.OnRemove;
            FriendManager.FanAdded -= this.OnAddFan;
            FriendManager.FanModified -= this.OnModifyFan;
            FriendManager.FanRemoved -= this.OnDelFan;
            FriendManager.FriendListAdded -= this.OnAddList;
            FriendManager.RemoveFriendLineListener(new Action<FriendDetail>(this.OnUpdateFriendLine));
            FriendManager.FriendLineStateChanged -= this.OnUpdateLineState;

            GameHost.GetInstance().TeamLoverChanged -= OnTeamLoverChanged;
            GameHost.GetInstance().LoverChanged -= OnTeamLoverChanged;
        }
    }
}
