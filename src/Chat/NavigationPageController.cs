/*
 * Runs the main navigation page. SetDialog hands in the dialog, and ShowDialog then shows or hides
 * it. On show it also registers an action menu, refreshes the recharge label and enables or
 * disables the buttons for the current network state. Each Open method opens or toggles another
 * controller fetched from UIControllerProvider, then calls the main menu's ClickLeftBack. The
 * dialog field is the only shared state. ShowDialog, UpdateMeetButton and UpdateRechargeButton do
 * nothing until SetDialog has run, while SetOfflineMode and OnActionMenuShown use the dialog
 * without checking it. The liveness calls act only when the provider returns a non-null
 * controller.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LANRAREL;
using Metadata;
using App;
using App.Avatars;
using Data;

namespace Chat
{
    public class NavigationPageController : UIControllerBase
    {
        /// <summary>
        /// Filled only by SetDialog. LoadView does not set it, so it stays null until SetDialog is
        /// called.
        /// </summary>
        private MBDlgBase dialog;
        /// <summary>
        /// Passed to AddActionMenu under the "NavigationPage" key every time ShowDialog shows the
        /// dialog. The constructor seeds it with one entry.
        /// </summary>
        public  List<UIComponentLoader.ActionItem> PageItems = new List<UIComponentLoader.ActionItem>();

        public NavigationPageController(string m) : base(m)
        {
            // The single entry wraps the loader's IsDialogShown method as an ActionItem.
            PageItems.Add(new UIComponentLoader.ActionItem(UIComponentLoader.GetInstance().IsDialogShown));

            // The liveness controller is made with the page, so that it hears the liveness events
            // from the start.
            UIControllerProvider.GetLivenessController();
        }

        public override IEnumerator LoadView()
        {
            // Returns the loader's coroutine for UINavigationPageRoot. The dialog used by the
            // other methods is not taken from this result.
            return UIComponentLoader.GetInstance().Load(typeof(UINavigationPageRoot));
        }

        /// <summary>
        /// m true shows the dialog and false hides it. With no dialog set, the call does nothing at
        /// all.
        /// </summary>
        public void ShowDialog(bool m)
        {
            if (dialog != null)
            {
                if (m)
                {
                    UIComponentLoader.GetInstance().AddActionMenu("NavigationPage", PageItems, new UIComponentLoader.ActionMenuCallback(OnActionMenuShown));

                    // Passes the negation of GetIsUiNavigating. For example, when navigating is
                    // false, UpdateRechargeButton(true) shows firstRechargeHint.
                    UpdateRechargeButton(!LocalPlayer.GetInstance().GetIsUiNavigating());
                }
                dialog.Show(m);
                // Runs after dialog.Show on both show and hide, so the button states are set from
                // the network state at every call.
                if (Game.Instance.NetworkState == NetworkState.Offline)
                {
                    SetOfflineMode(true);
                }
                else
                {
                    SetOfflineMode(false);
                }
            }
        }

        /// <summary>
        /// m true means offline, and o is its opposite, the online flag. The level, shop, rank and
        /// activity buttons are enabled only when online. In each group the normal sprite and its
        /// "_disable" twin get opposite states, so exactly one of each pair is active. Every child
        /// name must match the dialog hierarchy, since Transform.Find returns null for a missing
        /// child and the following .gameObject would then throw.
        /// </summary>
        private void SetOfflineMode(bool m)
        {
            // Example: SetOfflineMode(true) gives o false, which disables the four buttons and
            // shows their "_disable" sprites.
            bool o = !m;
            Transform s = dialog.transform.Find("subdialog_navigationButtons");
            SpriteHelper.SetButtonEnabled(s.Find("ctrlgroup_level").Find("Button_level").gameObject, o);
            SpriteHelper.SetButtonEnabled(s.Find("ctrlgroup_shop").Find("Button_shop").gameObject, o);
            SpriteHelper.SetButtonEnabled(s.Find("ctrlgroup_rank").Find("Button_rank").gameObject, o);
            SpriteHelper.SetButtonEnabled(s.Find("ctrlgroup_activity").Find("Button_activity").gameObject, o);
            // The roomList button in ctrlgroup_new stays enabled whatever m is.
            SpriteHelper.SetButtonEnabled(s.Find("ctrlgroup_new").Find("Button_roomList").gameObject, true);
            NGUITools.SetActive(s.Find("ctrlgroup_activity").Find("Sprite (chinese_login_sprite_b12)").gameObject,
                                 o);
            NGUITools.SetActive(
                s.Find("ctrlgroup_activity").Find("Sprite (chinese_login_sprite_b12)_disable").gameObject, !o);
            NGUITools.SetActive(s.Find("ctrlgroup_activity").Find("Sprite (common_login_sprite_a102)").gameObject, o);
            NGUITools.SetActive(
                s.Find("ctrlgroup_activity").Find("Sprite (common_login_sprite_a102)_disable").gameObject, !o);
            NGUITools.SetActive(s.Find("ctrlgroup_rank").Find("Sprite (chinese_login_sprite_b14)").gameObject, o);
            NGUITools.SetActive(s.Find("ctrlgroup_rank").Find("Sprite (chinese_login_sprite_b14)_disable").gameObject,
                                 !o);
            NGUITools.SetActive(s.Find("ctrlgroup_rank").Find("Sprite (common_login_sprite_a102)").gameObject, o);
            NGUITools.SetActive(s.Find("ctrlgroup_rank").Find("Sprite (common_login_sprite_a102)_disable").gameObject,
                                 !o);
            NGUITools.SetActive(s.Find("ctrlgroup_shop").Find("Sprite (chinese_login_sprite_b13)").gameObject, o);
            NGUITools.SetActive(s.Find("ctrlgroup_shop").Find("Sprite (chinese_login_sprite_b13)_disable").gameObject,
                                 !o);
            NGUITools.SetActive(s.Find("ctrlgroup_shop").Find("Sprite (common_login_sprite_a102)").gameObject, o);
            NGUITools.SetActive(s.Find("ctrlgroup_shop").Find("Sprite (common_login_sprite_a102)_disable").gameObject,
                                 !o);
            NGUITools.SetActive(s.Find("ctrlgroup_level").Find("Sprite (chinese_login_sprite_b15)").gameObject, o);
            NGUITools.SetActive(s.Find("ctrlgroup_level").Find("Sprite (chinese_login_sprite_b15)_disable").gameObject,
                                 !o);
            NGUITools.SetActive(s.Find("ctrlgroup_level").Find("Sprite (common_login_sprite_a102)").gameObject, o);
            NGUITools.SetActive(s.Find("ctrlgroup_level").Find("Sprite (common_login_sprite_a102)_disable").gameObject,
                                 !o);
            // The ctrlgroup_new sprites are fixed to their normal state and do not follow o.
            NGUITools.SetActive(s.Find("ctrlgroup_new").Find("Sprite (chinese_login_sprite_b16)").gameObject, true);
            NGUITools.SetActive(s.Find("ctrlgroup_new").Find("Sprite (chinese_login_sprite_b16)_disable").gameObject,
                                 false);
            NGUITools.SetActive(s.Find("ctrlgroup_new").Find("Sprite (common_login_sprite_a102)").gameObject, true);
            NGUITools.SetActive(s.Find("ctrlgroup_new").Find("Sprite (common_login_sprite_a102)_disable").gameObject,
                                 false);

            Transform t = dialog.transform.Find("subdialog_topButtons");
            // Shown only when online and the config flag is on. Offline, or online with
            // IsTopButtonOpen false, the top buttons are hidden.
            NGUITools.SetActive(t.gameObject, (o && Config.Item<NavigationPageConfig>().IsTopButtonOpen));
        }

        public void SetDialog(MBDlgBase m)
        {
            dialog = m;
            // Sets the root's LifeTime to -1 as soon as the dialog is stored, before any show.
            m.Root.LifeTime = -1;
        }

        /// <summary>
        /// Toggles the chapter view. If either the chapter list or a chapter is shown it closes,
        /// otherwise it opens with all three arguments -1.
        /// </summary>
        public void OpenChapterController()
        {
            ChapterController m = UIControllerProvider.GetChapterController();
            if (m.IsChapterListShown() || m.IsChapterShown())
            {
                m.Close();
            }
            else
            {
                m.Open(-1, -1, -1);
            }

            MainMenuController o = UIControllerProvider.GetMainMenuController();
            // Runs after either branch. Every Open method in this class ends with this same call.
            o.ClickLeftBack();
        }

        public void OpenWaitHall()
        {
            UIControllerProvider.GetWaitHallController().Open();
            MainMenuController m = UIControllerProvider.GetMainMenuController();
            m.ClickLeftBack();
        }

        public void OpenWaitHallLocked()
        {
            // Same steps as OpenWaitHall, but through OpenLocked(true) instead of Open.
            UIControllerProvider.GetWaitHallController().OpenLocked(true);
            MainMenuController m = UIControllerProvider.GetMainMenuController();
            m.ClickLeftBack();
        }

        public void OpenShop()
        {
            ShopController m = UIControllerProvider.GetShopController();
            // Toggles the shop by inverting its own IsShowing state.
            m.SetVisible(!m.IsShowing());
            MainMenuController o = UIControllerProvider.GetMainMenuController();
            o.ClickLeftBack();
        }

        public void OpenRank()
        {
            RankController m = UIControllerProvider.GetRankController();
            // Toggles the rank view with kind g. RankController.ShowRank sets that table only when
            // the visibility actually changes.
            m.ShowRank(!m.IsRankVisible(), RankTables.RankKind.g);
            MainMenuController o = UIControllerProvider.GetMainMenuController();
            o.ClickLeftBack();
        }

        public void OpenActivity()
        {
            ActivityMainController m = UIControllerProvider.GetActivityMainController();
            m.Toggle();
            MainMenuController o = UIControllerProvider.GetMainMenuController();
            o.ClickLeftBack();
        }

        public void Placeholder()
        {
        }

        /// <summary>
        /// Same steps as OpenActivity: toggle the activity controller, then ClickLeftBack.
        /// </summary>
        public void OpenActivityFromMenu()
        {
            ActivityMainController m = UIControllerProvider.GetActivityMainController();
            m.Toggle();
            MainMenuController o = UIControllerProvider.GetMainMenuController();
            o.ClickLeftBack();
        }

        public void ShowLiveness()
        {
            LivenessController m = UIControllerProvider.GetLivenessController();
            if (m != null)
            {
                m.OpenLiveness();
            }
        }

        public void HideLiveness()
        {
            LivenessController m = UIControllerProvider.GetLivenessController();
            if (m != null)
            {
                // Hiding calls ResetState on the liveness controller rather than a close method.
                m.ResetState();
            }
        }

        /// <summary>
        /// Callback given to AddActionMenu. It inverts the flag: when the menu reports true the
        /// dialog is hidden, and when it reports false the dialog is shown again. It is registered
        /// only from ShowDialog after the dialog check.
        /// </summary>
        private void OnActionMenuShown(bool m)
        {
            if (m)
            {
                dialog.Show(false);
            }
            else
            {
                dialog.Show(true);
            }
        }

        /// <summary>
        /// m sets whether Button_meet is active. o picks the label text: true gives meetDoing and
        /// false gives meetActivityDoing.
        /// </summary>
        public void UpdateMeetButton(bool m, bool o)
        {
            if (dialog != null)
            {
                UIButton s = dialog.GetDlgItem<UIButton>("Button_meet");
                UILabel t = s.transform.GetComponentNull<UILabel>("Label");
                if (s != null)
                {
                    NGUITools.SetActive(s.gameObject, m);
                }

                if (t != null)
                {
                    if (o)
                    {
                        t.text = Config.Item<FriendCenterConfig>().meetDoing;
                    }
                    else
                    {
                        t.text = Config.Item<FriendCenterConfig>().meetActivityDoing;
                    }
                }
            }
        }

        public void UpdateRechargeButton(bool m)
        {
            // Logged before the dialog check, so the value is recorded even when no dialog is set.
            App.Avatars.Logger.Info("SetRechargeState:isFirstRecharge", m);

            if (dialog != null)
            {
                UIButton o = dialog.GetDlgItem<UIButton>("Button_recharge");

                if (o != null)
                {
                    UILabel s = o.transform.GetComponentNull<UILabel>("Label");

                    if (s != null)
                    {
                        RechargeActivityConfig t = Config.Item<RechargeActivityConfig>();

                        // true selects firstRechargeHint and false selects notFirstRechargeHint.
                        // The label changes only when the dialog, the button and its Label child
                        // all exist.
                        if (m)
                        {
                            s.text = t.firstRechargeHint;
                        }
                        else
                        {
                            s.text = t.notFirstRechargeHint;
                        }
                    }
                }
            }
        }
    }
}
