/*
 * Drives the login world end to end: each test starts the game, in most cases after starting the
 * test server on a given port, then clicks and types through the mode-select, server-select and
 * login dialogs by their scene paths. Results are read from three places: the world host the game
 * reports, the PlayerPrefs the login writes, and the accounts held in the server's state. Where an
 * answer from the server is needed, the test waits on a condition rather than a fixed number of
 * frames, because the reply arrives some frames after the click.
 */
using System;
using System.IO;
using App;
using App.Avatars;
using App.Transforms;
using Chat;
using Data;
using GameServer;
using LANRAREL.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The login world as the game enters it from its start, against the server stand-in on the
    /// ports the server list config names.</summary>
    public class LoginTests : GameTest
    {
        [Fact]
        public void TheStartShowsTheLoginScreenWithTheSavedUserNameAndTheServer()
        {
            // Saved before the start, so the login dialog has to read it back when it opens; the
            // remember box is then expected to be ticked as well.
            PlayerPrefs.SetString("User Name", "alice");
            StartGame();

            Assert.IsType<LoginWorld2>(GameWorld.GetWorldHost());
            // The label shows the zone host and the sub-server number. With no SubServer saved,
            // the first is shown; the server-list test below shows #2 once a second sub-server is
            // picked.
            Assert.Equal("127.0.0.1 #1", Text("MBRootLogin/dialog_modeselect/Label_server"));
            Click("MBRootLogin/dialog_modeselect/Button_enter");
            Assert.Equal("alice", Find("MBRootLogin/dialog_login/Input_username").GetComponent<UIInput>().text);
            Assert.True(Find("MBRootLogin/dialog_login/Checkbox_rememberuser").GetComponent<UICheckbox>().isChecked);
            Assert.Equal("127.0.0.1 #1", Text("MBRootLogin/dialog_login/Label_server"));
        }

        [Fact]
        public void AServerChosenFromTheListIsSavedShownAndLoggedInTo()
        {
            // 29001 is the port the shipped server list gives the second sub-server (MetadataTests
            // checks it), so the login made after picking Server2 reaches this server.
            StartServer(29001);
            StartGame();
            Click("MBRootLogin/dialog_modeselect/Button_server");
            Assert.True(Shown("MBRootLogin/dialog_serverselect"));
            Assert.NotNull(Find("MBRootLogin/dialog_serverselect/Grid_subservers/Server1"));

            Click("MBRootLogin/dialog_serverselect/Grid_subservers/Server2");
            Assert.False(Shown("MBRootLogin/dialog_serverselect"));
            // Picking a row closes the list and saves its number at once, before any login is
            // attempted.
            Assert.Equal(2, PlayerPrefs.GetInt("SubServer", 0));
            Assert.Equal("127.0.0.1 #2", Text("MBRootLogin/dialog_modeselect/Label_server"));

            LogIn("dave", "pw");
            Until(() => GameWorld.GetWorldHost() is RoleCreateRoom2);
            Assert.NotNull(server.State.FindAccount("dave"));
            // CurServerId follows the chosen sub-server, 2 here against 1 in the default login
            // test.
            Assert.Equal(2, global::Game.Instance.CurServerId);
        }

        [Fact]
        public void LoggingInConnectsSavesWhatTheBoxesSayAndMovesOn()
        {
            StartServer(29000);
            StartGame();
            LogIn("bob", "secret", true);

            // Either the connecting hint is still up or the reply has already moved the world on,
            // depending on timing, so both are accepted.
            Assert.True(Shown("UIWaitingHintRoot/dialog_connecting") || GameWorld.GetWorldHost() is RoleCreateRoom2);
            Until(() => GameWorld.GetWorldHost() is RoleCreateRoom2);
            Assert.Equal("secret", server.State.FindAccount("bob").Password);
            Assert.Equal("bob", PlayerPrefs.GetString("User Name", null));
            // The password is saved as an empty string rather than left unset, while the user name
            // is kept.
            Assert.Equal(string.Empty, PlayerPrefs.GetString("Password", null));
            // The default zone's host and port, with sub-server 1, are saved as the last server
            // used.
            Assert.Equal("127.0.0.1", LoginController.GetSavedServerName());
            Assert.Equal(29000, LoginController.GetSavedServerPort());
            Assert.Equal(1, LoginController.GetSavedSubServer());
            Assert.Equal(1, global::Game.Instance.CurServerId);
        }

        [Fact]
        public void AWrongPasswordShowsTheServersErrorAndGivesThePanelBack()
        {
            StartServer(29000);
            server.State.AddAccount("carol", "right");
            StartGame();
            LogIn("carol", "wrong");
            // The login button is disabled while the request is out and is only enabled again once
            // the server's error has been shown.
            Assert.False(Find("MBRootLogin/dialog_login/Button_login").GetComponent<UIButton>().isEnabled);

            Until(() => MessageShown("The user name or password is wrong."));
            Assert.True(Find("MBRootLogin/dialog_login/Button_login").GetComponent<UIButton>().isEnabled);
            Assert.IsType<LoginWorld2>(GameWorld.GetWorldHost());
        }

        [Fact]
        public void WithTheServerDownTheNoNetworkHintIsShown()
        {
            StartGame();
            LogIn("erin", "pw");
            // No server was started, so nothing listens on the configured port and the connection
            // attempt fails.
            Until(() => MessageShown("Cannot reach the server. Check the network and try again."));
            Assert.True(Find("MBRootLogin/dialog_login/Button_login").GetComponent<UIButton>().isEnabled);
        }

        [Fact]
        public void ABrokenTemplateFileIsShownInsteadOfLoggingIn()
        {
            // The assets are copied into a fresh temp folder, so only the copy's template file
            // gets broken and the shipped folder is left as it was.
            string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Assets.Folder, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(data, Path.GetRelativePath(Assets.Folder, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            File.WriteAllText(Path.Combine(data, "metadata", "templates", "all.txt"), "not a template file");
            // Pointing the data path at the copy makes the game's start load the broken template
            // file.
            Application.dataPath = data;
            StartServer(29000);
            StartGame();
            LogIn("gina", "pw");
            // The message expected is whatever error the template load recorded, and no account
            // for this user exists afterwards, so the login never reached the server.
            Until(() => MessageShown(Metadata.Template.ErrorInfo.Message));
            Assert.Null(server.State.FindAccount("gina"));
            Directory.Delete(data, true);
        }

        [Fact]
        public void WithNoServerSelectedTheLoginStops()
        {
            StartServer(29000);
            StartGame();
            LoginController controller = UIControllerProvider.GetLoginController();
            Click("MBRootLogin/dialog_modeselect/Button_enter");
            // With the selection cleared to -1, SubmitLogin has to stop before connecting: no
            // account appears on the server and the user name is not saved.
            controller.SetSelectedServer(-1);
            Type("MBRootLogin/dialog_login/Input_username", "frank");
            controller.SubmitLogin();
            // Ten frames give a login that was wrongly started time to reach the server before the
            // checks run.
            Frames(10);
            Assert.Null(server.State.FindAccount("frank"));
            Assert.Equal(string.Empty, PlayerPrefs.GetString("User Name", string.Empty));
        }

        [Fact]
        public void TheOfflinePopupSwitchesToOfflineAndEntersWithoutAServer()
        {
            StartGame();
            Click("MBRootLogin/dialog_modeselect/Button_offline");
            Until(() => MessageShown("The connection to the server was lost. Play offline?"));
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");

            // Offline play sets the network state and the client mode, enters role creation
            // directly and never opens a connection.
            Assert.Equal(LANRAREL.NetworkState.Offline, global::Game.Instance.NetworkState);
            Assert.Equal(Inventory.Fade.Out, global::Game.Instance.ClientMode);
            Assert.IsType<RoleCreateRoom2>(GameWorld.GetWorldHost());
            Assert.False(ActiveIO.ConnectSuccess);
        }

        [Fact]
        public void ASavedSubServerThatTheListLacksFallsBackToTheFirst()
        {
            // 7 is not a sub-server in the list, so the controller falls back to sub-server 1,
            // whose index in the selection is 0.
            PlayerPrefs.SetInt("SubServer", 7);
            StartGame();
            Assert.Equal(1, UIControllerProvider.GetLoginController().GetDefaultSubServer());
            Assert.Equal(0, UIControllerProvider.GetLoginController().GetSelectedServer());
        }
    }
}
