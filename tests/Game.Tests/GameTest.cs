using System;
using System.Collections.Generic;
using System.IO;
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
        protected const string StartButton = "UIWaitingRoomRoot/dialog_start/ctrlgroup_startHost/Button_start";
        const string MenuList = "UIMainMenuRoot/dialog_limitGameTypesBar/listDynamic_left";

        protected Server server;

        protected GameTest()
        {
            Application.dataPath = Assets.Folder;
            DownloadPaths.UpdateUrl = null;
            UIControllerManager.ClearUIController();
            ActiveIO.Close();
            global::Game.CurProgress = 0f;
            // What one run of the game keeps once loaded (the hall's scene and data, the demo characters, the bag, the career,
            // the activities, whose manager registers its handlers once, the tasks the last role held until the server tells
            // the new role's) is loaded anew by each test's game.
            DownloadPaths.waitHallDataLoaded = false;
            typeof(App.Avatars.RoomJoiner).GetField("joiners", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new System.Collections.Generic.Dictionary<string, App.Avatars.RoomJoiner>());
            App.Avatars.AvatarPreview.ReleaseDemos();
            typeof(InventorySync).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new InventorySync());
            typeof(Inventory.CareerProgress).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new Inventory.CareerProgress());
            typeof(Inventory.ActivityManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            TaskRegistry.GetInstance().Clear();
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

        /// <summary>Runs frames until the condition holds, giving the server stand-in's threads real time between them.</summary>
        protected static void UntilServed(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                System.Threading.Thread.Sleep(10);
                Frames(1);
            }
            Assert.True(done());
        }

        /// <summary>The buttons of a main menu list's rows (the left one's unless another is named), in its order, each its
        /// clone's "Image Button"; none before the menu lists them.</summary>
        protected static List<GameObject> MenuRows(string list = MenuList)
        {
            List<GameObject> rows = new List<GameObject>();
            if (Find(list) != null)
                foreach (Transform row in Find(list).transform)
                    if (row.gameObject.activeSelf) rows.Add(row.Find("Image Button").gameObject);
            return rows;
        }

        protected static string MenuLabel(GameObject row)
        {
            return row.transform.Find("Label").GetComponent<UILabel>().text;
        }

        /// <summary>Clicks the main menu's row of that label, as the player does, once the menu lists it.</summary>
        protected static void ClickMenuRow(string label)
        {
            UntilServed(() => MenuRows().Exists(row => MenuLabel(row) == label));
            MenuRows().Find(row => MenuLabel(row) == label).SendMessage("OnClick");
        }

        /// <summary>Runs the steps with the game's log captured, and asserts that it logged no exception.</summary>
        protected static void WithoutExceptions(Action steps)
        {
            StringWriter log = new StringWriter();
            TextWriter console = UnityEngine.Debug.Writer;
            UnityEngine.Debug.Writer = log;
            try
            {
                steps();
            }
            finally
            {
                UnityEngine.Debug.Writer = console;
            }
            Assert.DoesNotContain("Exception", log.ToString());
        }

        /// <summary>Creates a room from the hall and waits until it can start: the room's screen is shown before its level
        /// is done loading, and the start waits for it.</summary>
        protected static void CreateRoom()
        {
            Click("UIWaitHallRoot/dialog_hall/Button_create");
            Until(() => Shown(StartButton) && UIControllerProvider.GetWaitingRoomController().isReady);
        }

        /// <summary>A touch in the first frame at or past the chart position (a frame is 19.2 ticks).</summary>
        protected static void Touch(int position, float x, float y)
        {
            Until(() => App.GameClock.GetInstance().DeltaTime + 19.2f >= position, 200);
            Input.touches = new[] { new Touch(0, new Vector2(x, y), TouchPhase.Began) };
            Engine.Step(0.1f);
            Input.touches = null;
        }

        /// <summary>Whether an object of the name is shown.</summary>
        protected static bool Active(string name)
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) if (go.name == name && go.activeInHierarchy) return true;
            return false;
        }

        /// <summary>Waits until the hall shows, its loading screen gone.</summary>
        protected static void UntilHall()
        {
            Until(() => Shown("UIWaitHallRoot/dialog_hall") && !MBLoadingUIRoot.Instance.Opened);
        }

        /// <summary>Starts the game, logs in an account whose role the server already holds and waits until the hall shows.</summary>
        protected void LogInToHall(string user)
        {
            StartGame();
            LogIn(user, "pw");
            UntilHall();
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
            UntilHall();
        }
    }
}
