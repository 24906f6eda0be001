using System;
using App.Transforms;
using Data;
using GameServer;
using LANRAREL.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game started as the player starts it, with the repo's assets, against the server stand-in
    /// on the port the server list config names; the typed commands as methods.</summary>
    public abstract class GameTest : SceneTest
    {
        protected Server server;

        protected GameTest()
        {
            Application.dataPath = Assets.Folder;
            DownloadPaths.UpdateUrl = null;
            UIControllerManager.ClearUIController();
            ActiveIO.Close();
            global::Game.CurProgress = 0f;
            // What one run of the game keeps once loaded (the hall's scene and data, the demo characters, the bag, the career,
            // the activities, whose manager registers its handlers once)
            // is loaded anew by each test's game.
            DownloadPaths.hro = false;
            typeof(App.Avatars.RoomJoiner).GetField("joiners", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new System.Collections.Generic.Dictionary<string, App.Avatars.RoomJoiner>());
            App.Avatars.AvatarPreview.ReleaseDemos();
            typeof(iiii).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new iiii());
            typeof(Inventory.CareerProgress).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new Inventory.CareerProgress());
            typeof(Inventory.ActivityManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        public override void Dispose()
        {
            ActiveIO.Close();
            if (server != null) server.Stop();
            base.Dispose();
        }

        protected void StartServer(int port)
        {
            server = new Server();
            server.Start(port);
        }

        protected void StartGame()
        {
            new GameObject("Game").AddComponent<global::Game>();
            Until(() => Shown("MBRootLogin/dialog_modeselect"));
        }

        protected static bool Shown(string path)
        {
            return Find(path) != null && Find(path).activeInHierarchy;
        }

        protected static string Text(string path)
        {
            return Find(path).GetComponent<UILabel>().text;
        }

        /// <summary>A click as the player delivers it: none to a button whose isEnabled is off.</summary>
        protected static void Click(string path)
        {
            UIButton button = Find(path).GetComponent<UIButton>();
            if (button == null || button.isEnabled) Find(path).SendMessage("OnClick");
        }

        /// <summary>The back button (Escape) pressed and released, and the frame that reads it.</summary>
        protected static void Back()
        {
            Input.Press(KeyCode.Escape);
            Input.Release(KeyCode.Escape);
            Frames(1);
        }

        protected static void Type(string path, string text)
        {
            Find(path).GetComponent<UIInput>().text = text;
        }

        protected static void LogIn(string user, string password, bool rememberUser = false)
        {
            Click("MBRootLogin/dialog_modeselect/Button_enter");
            Assert.True(Shown("MBRootLogin/dialog_login"));
            Type("MBRootLogin/dialog_login/Input_username", user);
            Type("MBRootLogin/dialog_login/Input_password", password);
            if (rememberUser) Click("MBRootLogin/dialog_login/Checkbox_rememberuser");
            Click("MBRootLogin/dialog_login/Button_login");
        }

        protected static bool MessageShown(string text)
        {
            return Shown("UIMessageBoxRoot/dialog_messagebox") && Text("UIMessageBoxRoot/dialog_messagebox/Label_content") == text;
        }
        /// <summary>Starts the server stand-in (unless a test started it) and the game, logs a new account in,
        /// creates its role from the first pattern with the given name and waits until the hall shows.</summary>
        protected void EnterHall(string user, string firstName = "Ann", string lastName = "Lee")
        {
            if (server == null) StartServer(29000);
            StartGame();
            LogIn(user, "pw");
            Until(() => Shown("UIRoleCreateRoomRoot/dialog_select"));
            Click("UIRoleCreateRoomRoot/dialog_select/Button_role1");
            Until(() => Shown("UIRoleCreateRoomRoot/dialog_confirm"));
            Type("UIRoleCreateRoomRoot/dialog_confirm/Input_firstname", firstName);
            Type("UIRoleCreateRoomRoot/dialog_confirm/Input_lastname", lastName);
            Click("UIRoleCreateRoomRoot/dialog_confirm/Button_create");
            Until(() => Shown("UIWaitHallRoot/dialog_hall") && !MBLoadingUIRoot.Instance.Opened);
        }
    }
}
