/*
 * Keeps a UIRankRoot view in step with rank data and opens or closes it. Table and friend-rank
 * update events refresh the view only for the kind it currently shows. Photo replies and club
 * changes refresh it whenever a view is bound. ShowRank and OpenRank both load the view and act
 * inside the load callback. If the local player is acting, opening waits on a popup whose cancel
 * callback stops the action and then calls OpenRank.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LANRAREL;
using Metadata;
using App;
using App.Avatars;
using Data;
using Inventory;

namespace Chat
{
    internal class RankController : UIControllerBase
    {
        private UIRankRoot target;

        public RankController(string i) : base(i)
        {
            RankTables.TableUpdated += DataUpdateChanged;
            RankTables.FriendRankUpdated += LRFriendRankUpdateChanged;

            ii.MessageBus.Register(OnGetSelfInfo);
            // No matching removal for the club callback appears in UnregisterEvents.
            ConfigRoot.GetInstance().AddClubChangedListener(OnChangeClub);
        }

        private void OnChangeClub(long id)
        {
            if (target != null)
            {
                target.RefreshClub(id);
            }
        }

        private void OnGetSelfInfo(int i, long j, Texture2D l, bool m)
        {
            if (target != null)
            {
                // The server id and flag are ignored. Only the role id and texture reach the view.
                target.RefreshPhoto(j, l);
            }
        }

        public override void UnregisterEvents()
        {
            RankTables.TableUpdated -= DataUpdateChanged;
            RankTables.FriendRankUpdated -= LRFriendRankUpdateChanged;

            ii.MessageBus.Unregister(OnGetSelfInfo);

            // The base cleanup runs after this class removes its own handlers.
            base.UnregisterEvents();
        }

        private void DataUpdateChanged(RankTables.RankKind i)
        {
            if (target != null)
            {
                // Example: with the view showing kind g, an update for any other kind returns
                // without a refresh.
                if (i != target.Table)
                {
                    return;
                }

                target.UpdateUI();
            }
        }

        private void LRFriendRankUpdateChanged(RankTables.RankKind i)
        {
            if (target != null)
            {
                if (i != target.Table)
                {
                    return;
                }

                target.UpdateLineFrdRankUI();
            }
        }

        public override IEnumerator LoadView()
        {
            return null;
        }

        /// <summary>
        /// Added to the waiting room's OverlayChecks by BindRankRoot, using the same test as
        /// IsRankVisible.
        /// </summary>
        private bool CheckRankVisible()
        {
            return (IsRankVisible());
        }

        public void BindRankRoot(UIRankRoot i)
        {
            target = i;

            // 若为空，设置组件不可用
            if (target == null)
            {
                hasView = false;
            }
            else
            {
                hasView = true;
            }

            WaitingRoomController waitingRoom = UIControllerManager.GetUIController<WaitingRoomController>("UIWaitingRoomController");
            // Checked first so that binding again adds no second entry, provided ActionItem values
            // for the same method compare equal.
            if (waitingRoom != null && !waitingRoom.OverlayChecks.Contains(new UIComponentLoader.ActionItem(CheckRankVisible)))
            {
                waitingRoom.OverlayChecks.Add(new UIComponentLoader.ActionItem(CheckRankVisible));
            }
        }

        public bool IsRankVisible()
        {
            return (target != null && target.Visible);
        }

        /// <summary>
        /// A table of 0 keeps the current table. Example: ShowRank(true, g) on a hidden view shows
        /// it with table g, while ShowRank(true) shows it with its table unchanged. When the view
        /// is already in the requested state, only the "OpenRank" dispatch can run.
        /// </summary>
        public void ShowRank(bool toogle, RankTables.RankKind table = 0)
        {
            bool open = toogle;
            RankTables.RankKind rankType = table;

            if (open && LocalPlayer.GetInstance().IsActing())
            {
                Popup windowData =
                    MessageBoxService.Show(Config.Item<ItemBagConfig>().stop_action_first, Popup.PopupStyle.Info);
                windowData.onCancel = delegate(CallbackUserdata userdata) { LocalPlayer.GetInstance().StopAction(true, true); OpenRank(rankType); };
            }
            else
            {
                UIComponentLoader.GetInstance().Load(typeof(UIRankRoot),
                           delegate(Component obj)
                           {
                               if (target != null)
                               {
                                   if (open != target.Visible)
                                   {
                                       target.Show(open);

                                       if (rankType != 0)
                                       {
                                           target.Table = rankType;
                                       }
                                   }

                                   // The dispatch happens on every open request, even when the
                                   // view was already visible.
                                   if (open)
                                   {
                                       GlitterManager.GetInstance().Dispatch("OpenRank");
                                   }
                               }
                           });
            }
        }

        /// <summary>
        /// Reached only from the popup's cancel callback. It can only open the view, never close
        /// it, and always dispatches "OpenRank" once a view is bound.
        /// </summary>
        private void OpenRank(RankTables.RankKind rankType)
        {
            UIComponentLoader.GetInstance().Load(typeof(UIRankRoot),
                       delegate(Component obj)
                       {
                           if (target != null)
                           {
                               if (!target.Visible)
                               {
                                   target.Show(true);

                                   if (rankType != 0)
                                   {
                                       target.Table = rankType;
                                   }
                               }

                               GlitterManager.GetInstance().Dispatch("OpenRank");
                           }
                       });
        }

        public void OpenRankDialog()
        {
            if (target != null)
            {
                // Does nothing when no view is bound.
                target.ShowRankDlg();
            }
        }
    }
}
