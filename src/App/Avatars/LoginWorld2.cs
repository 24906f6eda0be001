/*
 * Sets up the login world. Enter wipes per-session client state through Preload, then starts a
 * coroutine that loads the LoginWorld scene and its UI step by step, raising Game.CurProgress from
 * 0.7 to 1 before showing the login menu. Enter returns at once while loading goes on in the
 * coroutine, so callers must not expect the menu to be ready on return. IsFirstLogin stays true
 * until the first run of that coroutine reaches its end.
 */
using System.Collections;
using System.Collections.Generic;

using App.Avatars;
using Data;
using Chat;
using Inventory;
using App;
using App.Transforms;

using UnityEngine;



namespace App.Avatars
{
    //登录界面
    class LoginWorld2 : GameWorld
    {
        /// <summary>
        /// Private, so instances come only from Enter.
        /// </summary>
        private LoginWorld2()
            : base()
        {
        }
        /// <summary>
        /// Cleared only at the very end of LoadingAndLogin, so any code that runs during the first
        /// load still sees true.
        /// </summary>
        public static bool IsFirstLogin = true;

        public static LoginWorld2 Enter(bool canlogin)
        {
            UIComponentLoader.Reload();
            Logger.Info("LoginWorld Start");
            LoginWorld2 ret = new LoginWorld2();

            CommunicationManager.GetInstance().ReconnectDefaultAddress();

            Preload();

            // Preload has already run by now, so the coroutine works on reset state.
            Game.StartCoroutine(LoadingAndLogin(canlogin));

            // Cleared right after the coroutine is started, without waiting for loading to finish.
            GlitterManager.isForceLogin = false;

            return ret;
        }
        private static void Preload()
        {
            if (PlayerState.GetInstance() != null)
            {
                PlayerState.GetInstance().Reset();
            }
            Game.Instance.IsShownGreenGamesHint = false;
            if (Session.GetInstance() != null)
            {
                Session.GetInstance().Init();
            }
            InventoryManager.Clear();
            TaskRegistry.GetInstance().Clear();
            GlitterManager.GetInstance().Reset();
            // EnsureInstance comes before GetInstance so Reset has an object to act on, while
            // PlayerState, Session and LocalPlayer are null-checked instead.
            ActivityManager.EnsureInstance();
            ActivityManager.GetInstance().Reset();
            ConfigRoot.GetInstance().GenerateData();
            global::Inventory.UserDataGenerator.GenerateMainUserData();
            global::Data.RoomCache.Clear();
            global::Chat.ChatManager.GetInstance().Reset();

            if (LocalPlayer.GetInstance() != null)
                LocalPlayer.GetInstance().SetMarketState(GameConstants.NotInMarket);

            PlayerManager.GetInstance().Clear();
            // 1 when running as a web player, 0 otherwise.
            if (Application.isWebPlayer)
                Game.Instance.BlKickUser = 1;
            else
                Game.Instance.BlKickUser = 0;

            Game.Instance.HallType = Timing.Short;
            Game.Instance.RoomListHallType = Timing.Instant;
        }

        private static IEnumerator LoadingAndLogin(bool canlogin)
        {
            // Old UI components and controllers are dropped before the scene load, and four
            // controllers are requested again so they exist for the new scene.
            UIComponentLoader.Clear();
            UIControllerManager.ClearUIController();
            UIControllerProvider.GetPlayerGuideController();
            UIControllerProvider.GetStarTutorialController();
            UIControllerProvider.GetWaitingHintController();
            UIControllerProvider.GetClubMainController();

            Application.LoadLevel("LoginWorld");
            // Waits for the UI loader to initialise before the login controller loads its UI.
            yield return Game.StartCoroutine(UIComponentLoader.GetInstance().Init());

            Game.CurProgress = 0.7f;

            LoginController loginFlow = UIControllerProvider.GetLoginController();
            yield return Game.StartCoroutine(loginFlow.Load());

            Game.CurProgress = 0.8f;

            yield return Game.WaitForDownload();

            yield return Game.StartCoroutine(MessageBoxService.Load());

            Game.CurProgress = 0.9f;
            // Dance data is loaded at most once per process, tracked by
            // DownloadPaths.danceDataLoaded, and only when the volume mode is 0. The bundle level
            // is loaded twice, first with the second argument false, then with its default.
            if (VolumeSettings.GetMode() == 0 && DownloadPaths.danceDataLoaded == false)
            {
                yield return Game.StartCoroutine(InterfaceBundle.LoadLevel("UIPrefabs_DanceData", false));
                yield return Game.StartCoroutine(InterfaceBundle.LoadLevel("UIPrefabs_DanceData"));
                DownloadPaths.danceDataLoaded = true;
            }
            Game.CurProgress = 1;
            // canlogin from Enter decides whether login is allowed once loading is done.
            loginFlow.SetLoginEnabled(canlogin);

            // With no current chart config, the menu is not shown and the loading UI is not closed
            // here.
            if (ChartConfig.GetCurrent() != null)
            {
                Shape errcode = ChartConfig.GetCurrent().GetShape();

                switch (errcode)
                {
                    case (Shape.Circle):
                        {
                            Logger.Info("Game inner login");
                            loginFlow.SetLoginState(LoginController.LoginState.Menu);
                            loginFlow.SetVisible(true);
                            MBLoadingUIRoot.Instance.Close();
                        } break;
                    // Same as the Circle case, except the start page elements are put back first.
                    default:
                        {
                            StartPageUI.GetInstance().PutBackStartPageUIElements(false);
                            loginFlow.SetLoginState(LoginController.LoginState.Menu);
                            loginFlow.SetVisible(true);
                            MBLoadingUIRoot.Instance.Close();
                        } break;
                }
            }

            LoginWorld2.IsFirstLogin = false;
        }

        [System.Runtime.CompilerServices.SpecialName]
        // 返回登录世界的单例
        public static LoginWorld2 GetInstance()
        {
            // Returns null when the current world host is another world type.
            return GameWorld.GetWorldHost() as LoginWorld2;
        }

        [System.Runtime.CompilerServices.SpecialName]
        // 返回世界类型
        public override Metadata.WorldType GetWorldType()
        {
            return Metadata.WorldType.LoginWorld;
        }
    }
}
