/*
 * Drives the login screen. It shows the root login view and picks which of the menu, the
 * credential panel and the server list is visible from a LoginState. It then submits credentials
 * to a game server taken from the server list config. It follows ForumManager platform-login
 * events; when a platform login type is active, credentials come from the platform user info, not
 * the panel. A stored state is applied only while visible or when the root view finishes loading.
 * Each submit also saves the user name, password, host, port and sub-server in PlayerPrefs, and
 * static helpers let auto-login connect without the UI.
 */
using System;
using System.Collections;
using LANRAREL;
using Metadata;
using UnityEngine;
using System.Collections.Generic;
using App;
using App.Avatars;
using Data;
using Inventory;

namespace Chat
{
    public class LoginController : UIControllerBase
    {
        /// <summary>
        /// Last requested state; applied at once when visible, otherwise when the root view loads
        /// (OnRootLoaded).
        /// </summary>
        private LoginState m_loginState;
        private bool m_visible;
        private MBLogin m_loginPanel;
        private MBDialogLoginMenu m_loginMenu;
        private MBDialogServerSelList m_serverSelectList;
        /// <summary>
        /// Index into ServerList.GetAddresses(); -1 means no server chosen, and SubmitLogin then
        /// refuses to connect.
        /// </summary>
        private int m_selectedServer = -1;
        /// <summary>
        /// Sub-server id that GetPort looks up to choose a port; SetDefaultSubServer sets it and
        /// derives m_selectedServer from it.
        /// </summary>
        private int m_defaultSubServer = -1;

        public LoginController(string name)
            : base(name)
        {
            // These three subscriptions are removed in UnregisterEvents; removal matches because
            // delegates compare by target and method.
            ForumManager.GetInstance().UserInfoChanged += new ForumManager.PlatformLoginHandler(RefreshUserInfo);
            ForumManager.GetInstance().LoginFinished += new ForumManager.PlatformLoginHandler(OnPlatformLoginFinished);
            ForumManager.GetInstance().StateChanged += new ForumManager.PlatformLoginHandler(OnPlatformStateChanged);
        }

        /// <summary>
        /// Static, so it is shared by all instances; set only by AutoLoginRoutine when it had to
        /// start a platform login itself.
        /// </summary>
        static private bool s_waitingPlatformLogin = false;
        public override void UnregisterEvents()
        {
            ForumManager.GetInstance().UserInfoChanged -= new ForumManager.PlatformLoginHandler(RefreshUserInfo);
            ForumManager.GetInstance().LoginFinished -= new ForumManager.PlatformLoginHandler(OnPlatformLoginFinished);
            ForumManager.GetInstance().StateChanged -= new ForumManager.PlatformLoginHandler(OnPlatformStateChanged);
        }

        private void OnPlatformLoginFinished()
        {
            // Only a platform login started by AutoLoginRoutine resumes auto-login; the flag is
            // cleared so the resume happens once.
            if (s_waitingPlatformLogin)
            {
                StartAutoLogin();
                s_waitingPlatformLogin = false;
            }
        }
        
        private void OnPlatformStateChanged()
        {
            // While the platform is logging in, an animated label and a waiting tip are shown; any
            // other state restores the real user info and hides the tip.
            if (ForumManager.GetInstance().IsLoggingIn())
            {
                Game.StartCoroutine(WaitForPlatformLogin());
                Metadata.LoginString loginString = Metadata.Config.Item<Metadata.LoginString>();
                if(loginString != null)
                    WaitingTip.GetInstance().Show(loginString.platformWaitingLogin);
            }
            else
            {
                RefreshUserInfo();
                WaitingTip.GetInstance().Hide();
            }
        }

        /// <summary>
        /// Animates the waiting label by adding 0 to 3 dots in a cycle every 0.6 seconds: index
        /// 0,1,2,3 gives "text", "text.", "text..", "text..." and then wraps to 0.
        /// </summary>
        private IEnumerator WaitForPlatformLogin()
        {
            int index = 0;
            Metadata.LoginString platformStringConfing = Metadata.Config.Item<Metadata.LoginString>();
            while(ForumManager.GetInstance().IsLoggingIn())
            {
                string show = platformStringConfing.platformWaitingLogin;
                for(int i = 0; i < index; i++)
                {
                    show += ".";
                }
                SetUserInfo(show, string.Empty, Color.blue);
                index++;
                if (index == 4)
                    index = 0;

                yield return new WaitForSeconds(0.6f);
            }

            // Reached once ForumManager stops reporting a login in progress, whether it succeeded
            // or not.
            WaitingTip.GetInstance().Hide();
            RefreshUserInfo();
        }

        private void RefreshUserInfo()
        {
            // With no platform user id, the menu shows the configured no-username hint in red and
            // the panel gets an empty password.
            if (ForumManager.GetInstance().GetUserInfo().UserId.IsNullOrEmpty())
            {
                Metadata.LoginString platformStringConfing = Metadata.Config.Item<Metadata.LoginString>();
                SetUserInfo(platformStringConfing.noUsernameHint, string.Empty, Color.red);                
            }
            else
            {
                SetUserInfo(ForumManager.GetInstance().GetUserInfo().DisplayName, ForumManager.GetInstance().GetUserInfo().Password, Color.white);
            }
        }

        private bool ShowMessage(string[] args)
        {
            // args must hold at least one element; only the first one is shown.
            MessageBoxService.Show(args[0]);  
            return false;
        }

		void RefreshPlatform()
		{
            // Called from SetLoginMenu, so m_loginMenu is set here.
            m_loginMenu.SetPlatformLogo(string.Empty);
		}

        public override IEnumerator LoadView()
        {
            // Returns the loader's enumerator for MBRootLogin so the caller can wait for the view.
            return UIComponentLoader.GetInstance().Show(typeof(MBRootLogin));
        }

        public void SetLoginPanel(MBLogin panel)
        {
            m_loginPanel = panel;
        }

        public void SetLoginMenu(MBDialogLoginMenu menu)
        {
            m_loginMenu = menu;
            RefreshPlatform();
        }

        public void HandlePlatformButton()
        {
            // Acts as a toggle: only the Offline state starts a login, and every other platform
            // state logs off.
            if (ForumManager.GetInstance().GetState() == LANRAREL.StateLogic.Offline)
            {
                ForumManager.GetInstance().Login();
            }
            else
            {
                ForumManager.GetInstance().Logoff();
            }
        }

        public void SetServerSelectList(MBDialogServerSelList list)
        {
            m_serverSelectList = list;
            // Registering the list also restores the saved sub-server (0 if none was saved), and
            // SetDefaultSubServer replaces it when it is invalid.
            SetDefaultSubServer(GetSavedSubServer());
        }

        public void SetUserInfo(string username, string password, Color color)
        {
            // The password goes only to the panel and the colour only to the menu; either view may
            // be missing.
            if(m_loginPanel != null)
            {
                m_loginPanel.UserName = username;
                m_loginPanel.Password = password;
            }
            
            if(m_loginMenu != null)
            {
                m_loginMenu.SetUserName(username, color);
            }
        }

        public void SetVisible(bool visible)
        {
            m_visible = visible;
            if(visible)
            {
                // enter login scene with image show 
                UIComponentLoader.GetInstance().Show(typeof(MBRootLogin), OnRootLoaded);
            }
            else
            {
                HideAll();
            }
            // The flow step is recorded for both showing and hiding.
            FlowTracker.Record(FlowTracker.FlowStep.LoginShown);
        }

        private void HideAll()
        {
            if (m_loginMenu != null) m_loginMenu.Show(false);
            if (m_loginPanel != null) m_loginPanel.Show(false);
            if (m_serverSelectList != null) m_serverSelectList.Show(false);
            
            ShowLoading(false);
        }

        private void ShowLoading(bool show)
        {
        }

        private System.Collections.IEnumerator WaitForPrimaryAndLogin()
        {
            // Checks once per frame until the primary marker is ready, then starts the platform
            // login.
            while (!ForumManager.GetInstance().IsMarkerReady(Marker.Primary))
            {
                yield return null;
            }

            ForumManager.GetInstance().Login();
        }

        private void ApplyLoginState(LoginState state)
        {
            // When already logged in to the platform, the Login state submits at once and any
            // other state shows the reconnect menu.
            if (ForumManager.IsPlatformLoggedIn())
            {
                Game.Instance.NetworkState = NetworkState.Onine;
                if (state == LoginState.Login)
                {
                    SubmitLogin();
                }
                else
                {
                    ShowReconnectMenu();
                    if (LoginWorld2.IsFirstLogin)
                    {
                        // The coroutine runs on the menu object, so this path needs m_loginMenu
                        // registered.
                        m_loginMenu.StartCoroutine(WaitForPrimaryAndLogin());
                    }
                }
            }
            else
            {
                ShowLoading(true);

                // Without a platform login, Menu shows the menu, Login starts a platform login and
                // shows the credential panel, Reconnect shows the reconnect menu, and other values
                // do nothing.
                switch (state)
                {
                    case LoginState.Menu:
                        ShowLoginMenu();
                        break;
                    case LoginState.Login:
                        ForumManager.GetInstance().Login();
                        ShowLoginPanel();
                        break;
                    case LoginState.Reconnect:
                        ShowReconnectMenu();
                        break;
                    default:
                        break;
                }
            }            
        }

        public void SetLoginState(LoginState state)
        {
            m_loginState = state;
            // While hidden, the state is only stored; OnRootLoaded applies it after
            // SetVisible(true).
            if (m_visible)
            {
                ApplyLoginState(state);
            }
        }

        private void ShowLoginMenu()
        {
            // Show Login Menu
            if(m_loginMenu != null) m_loginMenu.Show(true);

            // Show userName and Password inputs
            if(m_loginPanel != null) m_loginPanel.Show(false);

            // Show Server list
            if(m_serverSelectList != null) m_serverSelectList.Show(false);
        }

        /// <summary>
        /// Gives the same visibility as ShowLoginMenu: only the menu is shown.
        /// </summary>
        private void ShowReconnectMenu()
        {
            // Show Login Menu
            if(m_loginMenu != null) m_loginMenu.Show(true);

            // Show userName and Password inputs
            if(m_loginPanel != null) m_loginPanel.Show(false);

            // Show Server list
            if(m_serverSelectList != null) m_serverSelectList.Show(false);
        }

        private void ShowLoginPanel()
        {
            // Show Login Menu
            if(m_loginMenu != null) m_loginMenu.Show(false);

            // Show userName and Password inputs
            if(m_loginPanel != null)
            {
                m_loginPanel.Show(true);
                m_loginPanel.ShowLogin();
                // With a platform login type the inputs are read-only, because SubmitLogin takes
                // credentials from the platform user info instead.
                if (ForumManager.GetInstance().GetLoginType() != ELogin.None)
                {
                    m_loginPanel.SetInputFieldReadOnly(true);
                }
                else
                {
                    m_loginPanel.SetInputFieldReadOnly(false);
                }

                
                // The network state is set online only when a panel is registered.
                Game.Instance.NetworkState = LANRAREL.NetworkState.Onine;
            }
        }

        public void SetServerSelectVisible(bool show)
        {
            if(m_serverSelectList != null)
            {
                if(show)
                {
                    // The list is made modal first and then refreshed.
                    m_serverSelectList.DoModal();
                    m_serverSelectList.RefreshUI();
                }
                else
                {
                    m_serverSelectList.Show(false);
                }
                
            }
        }

        private bool CheckConfigError()
        {
            // A template error wins over a config error; only one message is shown, and true tells
            // the caller to stop.
            Exception ex = Metadata.Template.ErrorInfo;
            if (ex == null)
            {
                ex = global::Metadata.Config.ErrorInfo;
            }
            if (ex != null)
            {
                MessageBoxService.Show(ex.Message, Popup.PopupStyle.Normal);
                return true;
            }
            return false;
        }

        public static void EnableLoginInterface()
        {
            // Finds the controller registered as "UILoginController" and re-enables both views;
            // both must already be registered.
            LoginController controller = UIControllerManager.GetUIController<LoginController>("UILoginController");
            controller.m_loginPanel.SetInterfaceEnable(true);
            controller.m_loginMenu.EnableInterface(true);
        }

        public void SubmitLogin()
        {
            // A pending template or config load error stops the submit before any state changes.
            if (CheckConfigError())
            {
                return;
            }
            Game.Instance.ClientMode = Fade.In;

            ServerManager.GetInstance().SetOfflineMode(false);

            string userName = m_loginPanel.GetUserName();
            string password = m_loginPanel.GetPassword();
            // With a platform login type, a platform that is offline only gets a login request,
            // and the submit ends without connecting.
            if (ForumManager.GetInstance().GetLoginType() != ELogin.None)
            {
                if (ForumManager.GetInstance().GetState() == LANRAREL.StateLogic.Offline)
                {
                    ForumManager.GetInstance().Login();
                    UnityEngine.Debug.Log("Clicked Login, But platform not login, so we wait" + GetSelectedServer());
                    return ;
                }
                else
                {
                    userName = ForumManager.GetInstance().GetUserInfo().UserName;
                    password = ForumManager.GetInstance().GetUserInfo().Password;    
                }
            }
            UnityEngine.Debug.Log("Clicked Login, CurrentServer:" + GetSelectedServer());

            // A negative index means no server is selected, so nothing is connected and no
            // preferences are saved.
            if (GetSelectedServer() >= 0)
            {
                // The selected index must lie within the address list; both the host and the saved
                // values below are read from it.
                Metadata.ServerAddress sa = ServerList.GetAddresses()[GetSelectedServer()];

                ServerManager.GetInstance().SetSubServer(m_defaultSubServer);
                // The port comes from the current default sub-server, chosen at random among that
                // sub-server's ports.
                int port = GetPort(sa);
                // -1 means no sub-server in ServerListConfig has the id m_defaultSubServer.
                if (port == -1)
                {
                    global::App.Avatars.Logger.Error("config error on login!!..");
                }
                
                //OK, now connect and login to server
                Metadata.LoginString platformStringConfing = Metadata.Config.Item<Metadata.LoginString>();
                if(platformStringConfing != null)
                    WaitingTip.GetInstance().Show(platformStringConfing.gameWaitingLogin);
                
                Game.Instance.Login(userName, 
                                     password,
                                     sa.hostName, 
                                     port);
                // Both views are locked while connecting; IOWaitingForLoginFinish unlocks them if
                // the connection fails.
                m_loginPanel.SetInterfaceEnable(false);
                m_loginMenu.EnableInterface(false);

                // The failure watcher is started only when LoginString config exists, because it
                // reads its message from that config.
                if(platformStringConfing != null)
                    Game.StartCoroutine(IOWaitingForLoginFinish());
            }
            else
            {
                UnityEngine.Debug.Log("Server not selected, error!");
                return;
            }

            // The remembered name is saved only when the box is ticked and the name is not empty;
            // otherwise the stored name is cleared.
            if (m_loginPanel.GetRememberUser() && !string.IsNullOrEmpty(userName))
            {
                PlayerPrefs.SetString("User Name", userName);
            }
            else
            {
                PlayerPrefs.SetString("User Name", string.Empty);
            }
            
            UnityEngine.Debug.Log("1");
            // A null user name is stored as an empty string.
            PlayerStorage.GetInstance().SetUserName(string.IsNullOrEmpty(userName) ? string.Empty : userName);

            UnityEngine.Debug.Log("1");
            // When a platform login type supplied the credentials, this saves the platform
            // password.
            if (m_loginPanel.GetRememberPassword())
            {
                PlayerPrefs.SetString("Password", password);
            }
            else
            {
                PlayerPrefs.SetString("Password", string.Empty);
            }

            UnityEngine.Debug.Log("1");
            // The host and the configured port of the selected address are saved, not the randomly
            // picked port.
            SaveServerName(ServerList.GetAddresses()[GetSelectedServer()].hostName);
            UnityEngine.Debug.Log("1");
            SaveServerPort(ServerList.GetAddresses()[GetSelectedServer()].port);
            SaveSubServer(GetDefaultSubServer());
            UnityEngine.Debug.Log("1");
        }

        /// <summary>
        /// Query needing information for being ready to connect
        /// </summary>
        public static bool TryGetServerAddress(int zoneId, out string ip, out int port)
        {
            // Outputs are reset first, so callers get an empty host and port 0 on a false return,
            // except where the sub-server lookup fails, when the port stays -1.
            ip = string.Empty;
            port = 0;
            
            // The zone id is mapped to an address index; a negative index means an unknown zone.
            int serverIndex = ServerList.GetServerIndex(zoneId);
            if (serverIndex < 0)
            {
                return false;
            }
            ServerAddress sa = ServerList.GetAddresses()[serverIndex];
            if (string.IsNullOrEmpty(sa.hostName))
            {
                return false;
            }
            ip = sa.hostName;
            // The zone id also serves as the sub-server id that GetPort searches for.
            port = GetPort(sa, zoneId);
            if (port == -1)
            {
                global::App.Avatars.Logger.Error("config error on login!!..");
                return false;
            }
            return true;
        }


        private IEnumerator IOWaitingForLoginFinish()
        {
            // Polls the active IO each frame until it reports either a connection error or a
            // success.
            while (!LANRAREL.IO.ActiveIO.ConnectError && !LANRAREL.IO.ActiveIO.ConnectSuccess)
            {
                yield return null;
            }

            // On success this routine does nothing more; on error it hides the tip, unlocks both
            // views and shows the no-network hint.
            if (LANRAREL.IO.ActiveIO.ConnectError)
            {
                if (WaitingTip.GetInstance() != null)
                {
                    WaitingTip.GetInstance().Hide();
                }
                if(m_loginPanel != null)
                {
                    m_loginPanel.SetInterfaceEnable(true);
                }
                if(m_loginMenu != null)
                {
                    m_loginMenu.EnableInterface(true);
                }
                
                Metadata.LoginString platformStringConfing = Metadata.Config.Item<Metadata.LoginString>();
                MessageBoxService.Show(platformStringConfing.noNetworkHint);
            }
            yield break;
        }

        private int GetPort(ServerAddress address)
        {
            return GetPort(address, m_defaultSubServer);
        }

        /// <summary>
        /// Searches every zone's sub-servers for the first serverid equal to subServerId and
        /// returns a random port of that sub-server, or -1 when none matches.
        /// </summary>
        private static int GetPort(ServerAddress address, int subServerId)
        {
            int num = subServerId;
            ServerListConfig serverListConfig = Metadata.Config.Item<ServerListConfig>();
            for(int i = 0; i != serverListConfig.zones.Length; i++)
            {
                for (int j = serverListConfig.zones[i].subServers.Length, i2 = 0; i2 != j; i2++)
                {
                    ServerListConfig.SubServerConfig subServer = serverListConfig.zones[i].subServers[i2];
                    if (subServer.serverid == num)
                    {    
                        // Integer Random.Range excludes the upper bound: with 3 ports it returns
                        // 0, 1 or 2.
                        int num2 = UnityEngine.Random.Range(0, subServer.ports.Length);
                        return subServer.ports[num2];
                    }
                }
            }
            return -1;
        }

        public static void StartAutoLogin()
        {
            Game.StartCoroutine(AutoLoginRoutine());
        }

        /// <summary>
        /// Reads credentials from ServerManager, replacing them with the platform user info when a
        /// platform login type is active.
        /// </summary>
        private static IEnumerator AutoLoginRoutine()
        {
            var userName = ServerManager.GetInstance().GetUserName();
            var password = ServerManager.GetInstance().GetPassword();
            Game.Instance.NetworkState = NetworkState.Onine;
            if (ForumManager.GetInstance().GetLoginType() != ELogin.None)
            {
                if (ForumManager.GetInstance().GetState() == LANRAREL.StateLogic.Offline)
                {
                    // The static flag keeps repeated calls from starting a second platform login;
                    // OnPlatformLoginFinished restarts this routine once the login completes.
                    if (!s_waitingPlatformLogin)
                    {
                        s_waitingPlatformLogin = true;
                        ForumManager.GetInstance().Login();
                    }

                    yield break;
                }
                else
                {
                    userName = ForumManager.GetInstance().GetUserInfo().UserName;
                    password = ForumManager.GetInstance().GetUserInfo().Password;
                }
            }
            // ServerManager's current server is passed as a zone id; when no address or port is
            // found, no login is attempted.
            int curServer = ServerManager.GetInstance().GetCurrentServer();
            string ip;
            int port;
            if (TryGetServerAddress(curServer, out ip, out port))
            {
                Game.Instance.Login(userName, password, ip, port);                
            }            
        }

        public void InitOfflineDialog()
        {
            Popup popup = MessageBoxService.Show(
                Metadata.Config.Item<CommonString>().switch_to_offline,
                Popup.PopupStyle.Info);
            // Cancelling the popup switches the game to offline mode.
            popup.isDismissable = true;
            popup.onCancel = OnSwitchOffline;
        }

        public void SetSelectedServer(int server)
        {
            m_selectedServer = server;

            if(m_loginPanel != null)
            {
                this.m_loginPanel.RefreshServer();
            }
            if(m_loginMenu != null)
            {
                this.m_loginMenu.RefreshServer();
            }
            if(m_serverSelectList != null)
            {
                // The server list rebuilds its sub-server entries for the newly selected server
                // index.
                this.m_serverSelectList.RefreshSubserverList(server);
            }
        }

        public void SetDefaultSubServer(int subServerId)
        {
            // An invalid id, including the 0 returned when nothing was saved, is replaced by
            // ServerList's default sub-server.
            if (!ServerList.IsValidSubServer(subServerId))
            {
                subServerId = ServerList.GetDefaultSubServer();
            }
            UnityEngine.Debug.Log("Default subserver:" + subServerId);
            m_defaultSubServer = subServerId;
            // The selected server is derived from the sub-server, so the two stay consistent.
            SetSelectedServer(ServerList.GetServerIndex(m_defaultSubServer));
            if (m_loginPanel != null)
            {
                m_loginPanel.RefreshServer();
            }
            
            if(m_loginMenu != null)
            {
                m_loginMenu.RefreshServer();
            }            
        }


        public int GetSelectedServer()
        {
            return m_selectedServer;
        }

        public int GetDefaultSubServer()
        {
            return m_defaultSubServer;
        }

        public static string GetSavedServerName()
        {
            // PlayerPrefs defaults: empty host, port 0 and sub-server 0 when nothing has been
            // saved.
            return PlayerPrefs.GetString("ServerName", string.Empty);
        }

        public static void SaveServerName(string serverName)
        {
            PlayerPrefs.SetString("ServerName", serverName);
        }

        public static int GetSavedServerPort()
        {
            return PlayerPrefs.GetInt("ServerPort", 0);
        }

        public static void SaveServerPort(int port)
        {
            
            PlayerPrefs.SetInt("ServerPort", port);
        }

        public static int GetSavedSubServer()
        {
            return PlayerPrefs.GetInt("SubServer", 0);
        }
        

        public static void SaveSubServer(int subServer)
        {
            PlayerPrefs.SetInt("SubServer", subServer);
        }

        public void SetLoginEnabled(bool enable)
        {
            if (m_loginMenu != null)
            {
                m_loginMenu.SetLoginEnable(enable);
            }
        }

        private void OnRootLoaded(Component component)
        {
            // The stored state is applied first, then the user name shown in the views is
            // refreshed.
            ApplyLoginState(m_loginState);
            RefreshUserInfo();
        }

        private static void OnSwitchOffline(CallbackUserdata userdata)
        {   
            // Offline play logs in with empty credentials, an empty host and port 0.
            Game.Instance.NetworkState = NetworkState.Offline;
            Game.Instance.ClientMode = Fade.Out;
            Game.Instance.Login(string.Empty, 
                                string.Empty, 
                                string.Empty, 
                                0);
        }

        /// <summary>
        /// ApplyLoginState handles only these three values; any other value changes nothing.
        /// </summary>
        public enum LoginState
        {
            Menu = 0,

            Reconnect = 1,

            Login = 2,
        }
    }
}
