/*
 * Gives the rest of the program typed access to the UI controllers kept in UIControllerManager,
 * with one static getter per screen or panel and no state of its own. Each getter runs the same
 * steps: a typed lookup by a fixed string key and, only on a null result, removal of that key,
 * construction of the controller and registration. The removal has to come before the add, and the
 * key used for lookup must equal the key the instance is filed under, or every call misses and
 * builds again. All but two getters return their local reference; the player menu and personal
 * info getters read the registry a second time. The registry is the only thing shared with other
 * code, such as WaitingTip, which reads the waiting hint entry without going through these
 * getters.
 */
using System.Collections.Generic;
using Chat;

namespace Data
{
    /// <summary>
    /// Each getter returns the controller cached under a fixed name and builds and registers it on
    /// first use, so every caller shares one instance per screen.
    /// </summary>
    internal static class UIControllerProvider
    {
        /// <summary>
        /// Worked trace: on the first call the lookup under "UICreateDanceSceneController" yields
        /// null, the key is cleared, a controller is built with that string and added, and that new
        /// object is returned; a second call gets a non-null lookup result and skips straight to
        /// the return, so both callers hold the same object.
        /// </summary>
        public static CreateDanceSceneController GetCreateDanceSceneController()
        {
            // This name is the registry key; it must match the name the controller reports from
            // GetName, or AddUIController files it under a different key and later lookups keep
            // creating new instances.
            string name = "UICreateDanceSceneController";
            CreateDanceSceneController controller = UIControllerManager.GetUIController<CreateDanceSceneController>(name);
            if (controller == null)
            {
                // A lookup can return null while the key is still taken, either by a null value or
                // by a controller of another type that the "as" cast rejects; the entry is removed
                // first because AddUIController would otherwise refuse the new controller.
                UIControllerManager.RemoveUIController(name);
                controller = new CreateDanceSceneController(name);
                // The return value is ignored, so the controller is handed back to the caller even
                // when the map refuses it.
                UIControllerManager.AddUIController(controller);
            }
            // The result is either the non-null lookup value or an object just created with new,
            // so this getter never returns null and callers cannot tell a first call from a later
            // one.
            return controller;
        }

        /// <summary>
        /// On a lookup hit none of the branch runs, so the usual cost of every getter here is a
        /// single registry read.
        /// </summary>
        public static SystemSettingController GetSystemSettingController()
        {
            string name = "UISystemSettingController";
            SystemSettingController controller = UIControllerManager.GetUIController<SystemSettingController>(name);
            if (controller == null)
            {
                // If the constructor below throws, this removal has already happened, so whatever
                // the key held is gone, nothing new is registered and the exception reaches the
                // caller; the next call starts again from an empty key.
                UIControllerManager.RemoveUIController(name);
                controller = new SystemSettingController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Its key "UIWaitingRoomController" is distinct from the waiting hint and wait hall keys
        /// further down, and the removal targets only the key given, so rebuilding one of these
        /// never disturbs the others.
        /// </summary>
        public static WaitingRoomController GetWaitingRoomController()
        {
            string name = "UIWaitingRoomController";
            WaitingRoomController controller = UIControllerManager.GetUIController<WaitingRoomController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new WaitingRoomController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static ItemBagController GetItemBagController()
        {
            string name = "UIItemBagController";
            ItemBagController controller = UIControllerManager.GetUIController<ItemBagController>(name);
            if (controller == null)
            {
                // This clears only the fixed key, not whatever name the new instance will be filed
                // under, so an earlier entry stored under that other name stays in place.
                UIControllerManager.RemoveUIController(name);
                // The name is not passed in here, so the key comes from whatever name this
                // controller reports for itself; if that differs from "UIItemBagController", every
                // call creates a fresh controller.
                controller = new ItemBagController();
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static MainMenuController GetMainMenuController()
        {
            string name = "UIMainMenuController";
            MainMenuController controller = UIControllerManager.GetUIController<MainMenuController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                // Built without the name, like the item bag; caching only works if its own name
                // equals "UIMainMenuController".
                controller = new MainMenuController();
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The getter and key say SysMessage while the stored type is MessageBoxService; code that
        /// reads the registry directly should pair this key with MessageBoxService as the type
        /// argument, as this getter always does.
        /// </summary>
        public static MessageBoxService GetSysMessageController()
        {
            string name = "UISysMessageController";
            MessageBoxService controller = UIControllerManager.GetUIController<MessageBoxService>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new MessageBoxService(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static ShopController GetShopController()
        {
            string name = "UIShopController";
            ShopController controller = UIControllerManager.GetUIController<ShopController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                // Also built without the name; caching depends on the name this controller reports
                // being "UIShopController".
                controller = new ShopController();
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Navigation page controller: the first call builds and registers it and later calls
        /// return the registered one; it takes the key as its constructor argument, like most
        /// getters here.
        /// </summary>
        public static NavigationPageController GetNavigationPageController()
        {
            string name = "UINavigationPageController";
            NavigationPageController controller = UIControllerManager.GetUIController<NavigationPageController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new NavigationPageController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// To add a getter, copy this shape: pick a key used by no other getter, use it for the
        /// typed lookup, the removal and the constructor, and return the local reference.
        /// </summary>
        public static ShoppingCartController GetShoppingCartController()
        {
            string name = "UIShoppingCartController";
            ShoppingCartController controller = UIControllerManager.GetUIController<ShoppingCartController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new ShoppingCartController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The getter name says CreateRoomInfo and the type is RoomInfoController; only the key
        /// string joins the two, so searching by type or by getter name will not reveal this key.
        /// </summary>
        public static RoomInfoController GetCreateRoomInfoController()
        {
            // This key has no "UI" prefix, unlike the others; callers that look it up directly
            // must use this exact string.
            string name = "CreateRoomInfoController";
            RoomInfoController controller = UIControllerManager.GetUIController<RoomInfoController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new RoomInfoController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The key orders the words as LotteryTiger while the type is TigerLotteryController; copy
        /// the key string as written rather than building it from the type name.
        /// </summary>
        public static TigerLotteryController GetLotteryTigerController()
        {
            string name = "UILotteryTigerController";
            TigerLotteryController controller = UIControllerManager.GetUIController<TigerLotteryController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new TigerLotteryController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Worked case: after the first call has registered the invite controller, every later call
        /// finds it under "UIInviteController" and returns that same object without touching the
        /// registry again.
        /// </summary>
        public static InviteController GetInviteController()
        {
            string name = "UIInviteController";
            InviteController controller = UIControllerManager.GetUIController<InviteController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new InviteController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Nothing here resets an existing controller, so whatever the recharge controller holds
        /// carries over between calls for as long as it stays registered under
        /// "UIRechargeController".
        /// </summary>
        public static RechargeController GetRechargeController()
        {
            string name = "UIRechargeController";
            RechargeController controller = UIControllerManager.GetUIController<RechargeController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new RechargeController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Built only on a miss, so the player guide controller is constructed once per
        /// registration; if its key is removed from the registry, the next call builds a fresh one.
        /// </summary>
        public static PlayerGuideController GetPlayerGuideController()
        {
            string name = "UIPlayerGuideController";
            PlayerGuideController controller = UIControllerManager.GetUIController<PlayerGuideController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new PlayerGuideController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The key drops the "Item" of ItemRenewController and says only Renew, matching the getter
        /// name rather than the type.
        /// </summary>
        public static ItemRenewController GetRenewController()
        {
            string name = "UIRenewController";
            ItemRenewController controller = UIControllerManager.GetUIController<ItemRenewController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new ItemRenewController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Keyed "UIItemQuickUseController"; unlike the item bag, this item controller receives its
        /// name, so its registration lands on the key the lookup uses.
        /// </summary>
        public static ItemQuickUseController GetItemQuickUseController()
        {
            string name = "UIItemQuickUseController";
            ItemQuickUseController controller = UIControllerManager.GetUIController<ItemQuickUseController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new ItemQuickUseController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Like the item quick-use getter above, the fast-buy controller is constructed with its
        /// key, so a second call finds what the first one stored.
        /// </summary>
        public static FastBuyController GetFastBuyController()
        {
            string name = "UIFastBuyController";
            FastBuyController controller = UIControllerManager.GetUIController<FastBuyController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new FastBuyController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// On a miss, whatever is stored under "UILevelupHintController" is removed before the new
        /// controller goes in, so after a successful add that key holds only this
        /// LevelupHintController.
        /// </summary>
        public static LevelupHintController GetLevelupHintController()
        {
            string name = "UILevelupHintController";
            LevelupHintController controller = UIControllerManager.GetUIController<LevelupHintController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new LevelupHintController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Named for item hints in the getter and key but typed ColliderHintController; direct
        /// lookups need this key together with that type.
        /// </summary>
        public static ColliderHintController GetItemHintController()
        {
            string name = "UIItemHintController";
            ColliderHintController controller = UIControllerManager.GetUIController<ColliderHintController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new ColliderHintController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Game helper follows the plain pattern; its key matches its constructor argument, so it
        /// is built once and reused.
        /// </summary>
        public static GameHelperController GetGameHelperController()
        {
            string name = "UIGameHelperController";
            GameHelperController controller = UIControllerManager.GetUIController<GameHelperController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new GameHelperController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Unlike the other getters, this one reads the registry again after adding, so it returns
        /// null if AddUIController refused the new instance.
        /// </summary>
        public static PlayerMenuController GetPlayerMenuController()
        {
            string name = "UIPlayerMenuController";
            // The result of this first lookup is not kept; only whether it is null decides the
            // branch, so on a hit the method reads the registry twice and returns the second read.
            if (UIControllerManager.GetUIController<PlayerMenuController>(name) == null)
            {
                UIControllerManager.RemoveUIController(name);
                PlayerMenuController controller = new PlayerMenuController(name);
                UIControllerManager.AddUIController(controller);
            }
            // A second lookup; it sees the new instance only if registration succeeded under this
            // same name.
            return UIControllerManager.GetUIController<PlayerMenuController>(name);
        }

        public static PersonalInfoController GetPersonalInfoController()
        {
            string name = "UIPersonalInfoController";
            if (UIControllerManager.GetUIController<PersonalInfoController>(name) == null)
            {
                UIControllerManager.RemoveUIController(name);
                // Callers of this getter and the player menu getter must check for null, unlike
                // every other getter here, which returns either a non-null lookup result or an
                // object just created with new.
                PersonalInfoController controller = new PersonalInfoController(name);
                UIControllerManager.AddUIController(controller);
            }
            // Reads the registry again, so it returns null when the new instance was not
            // registered under this name.
            return UIControllerManager.GetUIController<PersonalInfoController>(name);
        }

        /// <summary>
        /// Back to the usual shape after the two re-reading getters: the ad board controller comes
        /// from the local variable, so this getter never returns null.
        /// </summary>
        public static ActivityAdBoardController GetActivityAdBoardController()
        {
            string name = "UIActivityAdBoardController";
            ActivityAdBoardController controller = UIControllerManager.GetUIController<ActivityAdBoardController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new ActivityAdBoardController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Chapter controller: built with its key and kept for reuse until that key is removed from
        /// the registry.
        /// </summary>
        public static ChapterController GetChapterController()
        {
            string name = "UIChapterController";
            ChapterController controller = UIControllerManager.GetUIController<ChapterController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new ChapterController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The play room key is distinct from the waiting room, wait hall and create room info
        /// keys, so each of these room screens has its own controller instance.
        /// </summary>
        public static PlayRoomController GetPlayRoomController()
        {
            string name = "UIPlayRoomController";
            PlayRoomController controller = UIControllerManager.GetUIController<PlayRoomController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new PlayRoomController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Club main follows the plain pattern; a caller holding the returned object shares it with
        /// every later caller while the entry stays registered.
        /// </summary>
        public static ClubMainController GetClubMainController()
        {
            string name = "UIClubMainController";
            ClubMainController controller = UIControllerManager.GetUIController<ClubMainController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new ClubMainController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// WaitingTip looks up this same key directly and does nothing when it is absent, so the
        /// waiting hint shows only after this getter, or other code, has registered the controller.
        /// </summary>
        public static WaitingHintController GetWaitingHintController()
        {
            string name = "UIWaitingHintController";
            WaitingHintController controller = UIControllerManager.GetUIController<WaitingHintController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new WaitingHintController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Give controller: the remove step runs only on a miss, so a registered instance is never
        /// replaced by a later call.
        /// </summary>
        public static GiveController GetGiveController()
        {
            string name = "UIGiveController";
            GiveController controller = UIControllerManager.GetUIController<GiveController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new GiveController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The one local name feeds the lookup, the removal and the constructor, so the three uses
        /// of "UICoveredSelectController" cannot drift apart when the key is edited.
        /// </summary>
        public static CoveredSelectController GetCoveredSelectController()
        {
            string name = "UICoveredSelectController";
            CoveredSelectController controller = UIControllerManager.GetUIController<CoveredSelectController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new CoveredSelectController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static SyntheticController GetSyntheticController()
        {
            string name = "UISyntheticController";
            SyntheticController controller = UIControllerManager.GetUIController<SyntheticController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new SyntheticController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Mail controller: a non-null hit returns at once, so the constructor runs only when the
        /// typed lookup comes back null.
        /// </summary>
        public static MailController GetMailController()
        {
            string name = "UIMailController";
            MailController controller = UIControllerManager.GetUIController<MailController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new MailController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Since nothing here drops a controller once registered, a login controller built early is
        /// the one every later call returns until its key is removed.
        /// </summary>
        public static LoginController GetLoginController()
        {
            string name = "UILoginController";
            LoginController controller = UIControllerManager.GetUIController<LoginController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new LoginController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The left message icon key, like most here, is the type name with a "UI" prefix, so in
        /// these cases the key can be recognised from the type.
        /// </summary>
        public static LeftMessageIconController GetLeftMessageIconController()
        {
            string name = "UILeftMessageIconController";
            LeftMessageIconController controller = UIControllerManager.GetUIController<LeftMessageIconController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new LeftMessageIconController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Social and friend center controllers are keyed separately, so building one leaves the
        /// other's entry as it was.
        /// </summary>
        public static SocialController GetSocialController()
        {
            string name = "UISocialController";
            SocialController controller = UIControllerManager.GetUIController<SocialController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new SocialController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The key says Chat while the type is ChatRoomController; direct registry reads need
        /// "UIChatController" paired with ChatRoomController.
        /// </summary>
        public static ChatRoomController GetChatController()
        {
            string name = "UIChatController";
            ChatRoomController controller = UIControllerManager.GetUIController<ChatRoomController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new ChatRoomController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static StartServerActivityController GetStartServerActivityController()
        {
            string name = "UIStartServerActivityController";
            StartServerActivityController controller = UIControllerManager.GetUIController<StartServerActivityController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new StartServerActivityController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// System notifications and the system message box use separate keys and types, so each
        /// keeps its own controller.
        /// </summary>
        public static SysNotificationController GetSysNotificationController()
        {
            string name = "UISysNotificationController";
            SysNotificationController controller = UIControllerManager.GetUIController<SysNotificationController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new SysNotificationController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static ActivityMainController GetActivityMainController()
        {
            string name = "UIActivityMainController";
            ActivityMainController controller = UIControllerManager.GetUIController<ActivityMainController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new ActivityMainController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The key spells VIP in capitals though the type is VipController; copy the key as
        /// written, since no lookup here derives it from the type name.
        /// </summary>
        public static VipController GetVipController()
        {
            string name = "UIVIPController";
            VipController controller = UIControllerManager.GetUIController<VipController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new VipController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static FriendCenterController GetFriendCenterController()
        {
            string name = "UIFriendCenterController";
            FriendCenterController controller = UIControllerManager.GetUIController<FriendCenterController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new FriendCenterController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static RankController GetRankController()
        {
            string name = "UIRankController";
            RankController controller = UIControllerManager.GetUIController<RankController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new RankController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Couple controller: reused across calls; removing its key from the registry is the only
        /// way shown here to make the next call build a new one.
        /// </summary>
        public static CoupleController GetCoupleController()
        {
            string name = "UICoupleController";
            CoupleController controller = UIControllerManager.GetUIController<CoupleController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new CoupleController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Registered under a "Controller" name although the type is ScoreListManager; look it up
        /// by this string, not by the type name.
        /// </summary>
        public static ScoreListManager GetScoreListController()
        {
            string name = "UIScoreListController";
            ScoreListManager controller = UIControllerManager.GetUIController<ScoreListManager>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                // Built with the same key it is looked up by, so the ScoreListManager is reused
                // from the second call on despite its non-controller type name.
                controller = new ScoreListManager(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static StarTutorialController GetStarTutorialController()
        {
            string name = "UIStarTutorialController";
            StarTutorialController controller = UIControllerManager.GetUIController<StarTutorialController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new StarTutorialController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The key adds "Room" to the getter's wording while the type is RoleCreateController; the
        /// key, not the type name, is what other code must use.
        /// </summary>
        public static RoleCreateController GetRoleCreateRoomController()
        {
            string name = "UIRoleCreateRoomController";
            RoleCreateController controller = UIControllerManager.GetUIController<RoleCreateController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new RoleCreateController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The wait hall key is separate from the waiting room key above, so these two screens each
        /// get their own controller.
        /// </summary>
        public static WaitHallController GetWaitHallController()
        {
            string name = "UIWaitHallController";
            WaitHallController controller = UIControllerManager.GetUIController<WaitHallController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new WaitHallController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static ChooseMusicController GetChooseMusicController()
        {
            string name = "UIChooseMusicController";
            ChooseMusicController controller = UIControllerManager.GetUIController<ChooseMusicController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new ChooseMusicController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// Task and liveness controllers have separate keys and instances; fetching one never
        /// creates the other.
        /// </summary>
        public static TaskController GetTaskController()
        {
            string name = "UITaskController";
            TaskController controller = UIControllerManager.GetUIController<TaskController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new TaskController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        public static LivenessController GetLivenessController()
        {
            string name = "UILivenessController";
            LivenessController controller = UIControllerManager.GetUIController<LivenessController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new LivenessController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }

        /// <summary>
        /// The last getter follows the plain pattern too; any getter added after it needs a key not
        /// already used above.
        /// </summary>
        public static UpdateInfoController GetUpdateInfoController()
        {
            string name = "UIUpdateInfoController";
            UpdateInfoController controller = UIControllerManager.GetUIController<UpdateInfoController>(name);
            if (controller == null)
            {
                UIControllerManager.RemoveUIController(name);
                controller = new UpdateInfoController(name);
                UIControllerManager.AddUIController(controller);
            }
            return controller;
        }
    }
}
