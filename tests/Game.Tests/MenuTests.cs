/*
 * Checks the hall's menus from a full start: the main menu's rows and sliding panels, the
 * navigation page both online and offline, and the task guide. It also covers the order in which
 * the back key closes things, the VIP, liveness and level-up dialogs, and the update notes shown
 * before login. Most tests go through Hall, which enters the hall and dismisses the guide's first
 * hint so that later clicks reach the menus. Dialogs are addressed by scene paths built on the
 * Left, Right, Nav and Top prefixes. Their state is read back through the UI controllers, the
 * shown flags and the test server's role data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.Avatars;
using App.Transforms;
using Chat;
using Data;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The hall's menus, the task guide, the back key and the hints, reached from the game's start
    /// against the server stand-in.</summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Path prefixes of the left bar, the right notice panel and the navigation page's two
        /// button groups; each ends in a slash so child names can be appended directly.
        /// </summary>
        const string Left = "UIMainMenuRoot/dialog_limitGameTypesBar/";
        const string Right = "UIMainMenuRoot/dialog_noticePanel/";
        const string Nav = "UINavigationPageRoot/dialog_navigationPage/subdialog_navigationButtons/";
        const string Top = "UINavigationPageRoot/dialog_navigationPage/subdialog_topButtons/";

        /// <summary>Whether the career, activities, shop and rank screens show.</summary>
        static List<bool> OnlineScreensShown()
        {
            // Each path is mapped through Shown, so each entry is that screen's shown flag;
            // callers check that all of them are true or that all are false.
            return new List<string> { "UIChapterRoot/dialog_chapter", "UIActivityMainDlg/dialog_activity", "UIShopRoot/dialog_shop", "UIRankRoot/dialog_rank" }.ConvertAll(Shown);
        }

        /// <summary>Logs in the new account, makes its role, waits for the hall and closes the guide's hint.</summary>
        void Hall(string user)
        {
            EnterHall(user);
            // The guide's hint comes up once the hall is entered, and a click on its ModelPanel
            // closes it. The task-guide test calls EnterHall directly instead, because it needs to
            // read this hint.
            Until(() => Shown("UIItemHintDlg/dialog_itemhint"));
            Click("UIItemHintDlg/dialog_itemhint/ModelPanel");
        }

        [Fact]
        public void TheMainMenuOffersEachCommandItsRowsOpenTheirScreensAndItsPanelsSlide()
        {
            Hall("menu");
            MainMenuController menu = UIControllerProvider.GetMainMenuController();
            // Every command of the MainMenu config but the platform friends, which no platform account offers.
            Assert.Equal(new[] { "Profile", "Bag", "Shop", "Career", "Tasks", "Friends", "Mail", "Rank", "Activities", "VIP",
                "Club", "Couple", "Meet", "Share", "Forum", "Help", "Feedback", "Settings" }, MenuRows().ConvertAll(MenuLabel));
            // The right panel's action list holds just the two action rows.
            Assert.Equal(new[] { "wave", "cheer" }, MenuRows(Right + "panel_actions/listDynamic_right").ConvertAll(MenuLabel));

            Click(Left + "ImageButton_left");
            // The wait also covers the slide's TweenPosition stopping, so the second click toggles
            // a panel that has fully opened.
            Until(() => menu.IsLeftPanelOpen() && !Find(Left + "listDynamic_left").GetComponent<TweenPosition>().enabled);
            Click(Left + "ImageButton_left");
            Until(() => !menu.IsLeftPanelOpen());
            Click(Right + "ImageButton_right");
            Until(() => menu.IsRightPanelOpen() && !Find(Right + "panel_actions").GetComponent<TweenPosition>().enabled);
            Click(Right + "ImageButton_right");
            Until(() => !menu.IsRightPanelOpen());

            // Each row gets OnClick through SendMessage, as a tap would send it, with ten frames
            // for its screen to open before the next row. The whole run is wrapped in
            // WithoutExceptions.
            WithoutExceptions(() =>
            {
                foreach (GameObject row in MenuRows())
                {
                    row.SendMessage("OnClick");
                    Frames(10);
                }
                Assert.True(Shown("UITaskRoot/dialog_task"));
                Assert.True(Shown("UIVIPRoot/dialog_vip"));
                Assert.True(Shown("UISystemSettingRoot/dialog_setting"));
                Assert.True(Shown("UIGameHelperRoot/dialog_help"));
                Assert.True(Shown("UIBugFeedBackRoot/dialog_bugFeedBack"));
                // Meet switches the top meet button to its searching text, and Couple, with no
                // lover, shows a message rather than a screen.
                Assert.Equal("Meeting...", Text(Top + "Button_meet/Label"));
                Assert.True(MessageShown("You have no lover yet."));
                // The screens of later issues: their controllers are made and asked to open them.
                foreach (string name in new[] { "UIPersonalInfoController", "UIItemBagController", "UIShopController", "UIChapterController",
                    "UISocialController", "UIMailController", "UIRankController", "UIActivityMainController", "UIClubMainController" })
                    Assert.NotNull(UIControllerManager.GetUIController(name));
                Assert.True(UIControllerProvider.GetChapterController().IsChapterListShown());
            });
        }

        [Fact]
        public void TheNavigationPageOpensItsTargetsAndOfflineGreysTheOnlineOnes()
        {
            Hall("nav");
            // Online, the shop's normal sprite shows and its button is enabled; offline, the
            // _disable sprite takes its place, as checked near the end.
            Assert.True(Shown(Nav + "ctrlgroup_shop/Sprite (chinese_login_sprite_b13)"));
            Assert.True(Find(Nav + "ctrlgroup_shop/Button_shop").GetComponent<UIButton>().enabled);
            Click(Nav + "ctrlgroup_level/Button_level");
            Assert.True(UIControllerProvider.GetChapterController().IsChapterListShown());
            Click(Nav + "ctrlgroup_activity/Button_activity");
            Until(() => UIControllerProvider.GetActivityMainController().IsShown());
            Click(Nav + "ctrlgroup_shop/Button_shop");
            Click(Nav + "ctrlgroup_rank/Button_rank");
            // The shop and rank clicks are checked only by their controllers having been made.
            Assert.NotNull(UIControllerManager.GetUIController("UIShopController"));
            Assert.NotNull(UIControllerManager.GetUIController("UIRankController"));
            Click(Nav + "ctrlgroup_new/Button_roomList");
            Assert.True(Shown("UIWaitHallRoot/dialog_hall"));
            Click(Top + "Button_liveness");
            Until(() => Shown("UILivenessRoot/dialog_liveness"));
            // Liveness lists the same three tasks, 8001 to 8003, all new, that the task test works
            // through.
            Assert.Equal("Task 8001: new\nTask 8002: new\nTask 8003: new", Text("UILivenessRoot/dialog_liveness/Label_liveness"));
            Click("UILivenessRoot/dialog_liveness/Button_close");
            Assert.False(Shown("UILivenessRoot/dialog_liveness"));

            // The back key closes the career, activities, shop and rank screens opened above, one a press, before it asks to
            // leave for the login screen; then offline.
            Frames(5);
            Assert.True(OnlineScreensShown().TrueForAll(shown => shown));
            // Four presses for the four screens; none of them leaves a message box up, so only the
            // fifth press asks to leave.
            for (int i = 0; i < 4; i++) Back();
            Assert.True(OnlineScreensShown().TrueForAll(shown => !shown));
            Assert.False(Shown("UIMessageBoxRoot/dialog_messagebox"));
            Back();
            Until(() => MessageShown("Leave and go back to the login screen?"));
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            Until(() => Shown("MBRootLogin/dialog_modeselect"));
            // Leaving returns to mode select, where offline is picked and its popup confirmed, as
            // in the login tests.
            Click("MBRootLogin/dialog_modeselect/Button_offline");
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            // The menu having rows shows that it has been rebuilt for offline, not just that the
            // page is shown.
            Until(() => Shown("UINavigationPageRoot/dialog_navigationPage") && MenuRows().Count > 0);
            // A greyed button takes no click.
            foreach (string group in new[] { "level/Button_level", "shop/Button_shop", "rank/Button_rank", "activity/Button_activity" })
            {
                Assert.False(Find(Nav + "ctrlgroup_" + group).GetComponent<UIButton>().enabled);
                Click(Nav + "ctrlgroup_" + group);
            }
            Assert.True(Shown(Nav + "ctrlgroup_shop/Sprite (chinese_login_sprite_b13)_disable"));
            Frames(5);
            Assert.True(OnlineScreensShown().TrueForAll(shown => !shown));
            // Offline keeps the room list and only the Career, Help, Feedback and Settings rows,
            // and the liveness button is hidden.
            Assert.True(Find(Nav + "ctrlgroup_new/Button_roomList").GetComponent<UIButton>().enabled);
            Assert.False(Shown(Top + "Button_liveness"));
            Assert.Equal(new[] { "Career", "Help", "Feedback", "Settings" }, MenuRows().ConvertAll(MenuLabel));
        }

        [Fact]
        public void TheTaskGuideShowsTheServersTasksAndOpensTheTaskView()
        {
            EnterHall("task");
            // The guide points at the new task it needs taken.
            Until(() => Shown("UIItemHintDlg/dialog_itemhint"));
            // The hint points at the new task that has to be taken.
            Assert.Equal("A new task is waiting: tap Tasks to take it.", Text("UIItemHintDlg/dialog_itemhint/Label_hint"));
            Click("UIItemHintDlg/dialog_itemhint/ModelPanel");
            Assert.False(Shown("UIItemHintDlg/dialog_itemhint"));
            // The guide marks that a new task is waiting until the task is taken.
            Assert.True(Shown(Left + "ctrlgroup_taskGuide/ctrlgroup_newTask"));

            Click(Left + "ctrlgroup_taskGuide/Button_taskGuide");
            Until(() => Shown("UITaskRoot/dialog_task"));
            Assert.Equal("Task 8001: new", Text("UITaskRoot/dialog_task/Label_task"));
            Click("UITaskRoot/dialog_task/Button_obtain");
            // Obtaining the task turns it to in progress and offers it for deletion.
            Until(() => Text("UITaskRoot/dialog_task/Label_task") == "Task 8001: in progress");
            Assert.True(Shown("UITaskRoot/dialog_task/Button_delete"));

            // Done as the game decides: the guide tells it, and the view takes its reward.
            server.FinishTask(server.State.FindRole("Ann Lee"), 8001);
            Until(() => Shown(Left + "ctrlgroup_taskGuide/ctrlgroup_completed"));
            Click("UITaskRoot/dialog_task/Button_reward");
            // After the reward, 8001 leaves the list and the remaining two are shown, while the
            // guide goes back to new-task.
            Until(() => Text("UITaskRoot/dialog_task/Label_tasks") == "Task 8002: new\nTask 8003: new");
            Assert.True(Shown(Left + "ctrlgroup_taskGuide/ctrlgroup_newTask"));
            Click("UITaskRoot/dialog_task/Button_next");
            // Next moves the current task on to the last one in the list.
            Assert.Equal("Task 8003: new", Text("UITaskRoot/dialog_task/Label_task"));
        }

        [Fact]
        public void TheBackKeyClosesTheTopDialogAndWithNoneAsksToLeave()
        {
            Hall("back");
            // Three layers are opened in order: the left panel, the right panel, then the task
            // view.
            Click(Left + "ImageButton_left");
            Click(Right + "ImageButton_right");
            Click(Left + "ctrlgroup_taskGuide/Button_taskGuide");
            Until(() => Shown("UITaskRoot/dialog_task"));

            // The task view closes on the first press, and both panels close together on the
            // second. The third asks to leave, and a fourth dismisses that question without
            // leaving, so role creation stays the world.
            Back();
            Assert.False(Shown("UITaskRoot/dialog_task"));
            MainMenuController menu = UIControllerProvider.GetMainMenuController();
            Assert.True(menu.IsLeftPanelOpen());
            Back();
            Until(() => !menu.IsLeftPanelOpen() && !menu.IsRightPanelOpen());
            Back();
            Until(() => MessageShown("Leave and go back to the login screen?"));
            Back();
            Assert.False(Shown("UIMessageBoxRoot/dialog_messagebox"));
            Assert.IsType<RoleCreateRoom2>(GameWorld.GetWorldHost());
        }

        [Fact]
        public void TheBackKeyClosesThePlayerMenuOverTheFriendsThenTheFriendsAndTheCard()
        {
            StartServer(29000);
            // A second role and a friendship pair make the friends page list one friend, whose
            // button opens the player menu.
            server.State.AddRole(900, "Bob");
            server.State.Friends.Add(new KeyValuePair<string, string>("Ann Lee", "Bob"));
            Hall("card");
            ClickMenuRow("Friends");
            Until(() => Shown("UISocialRoot/dialog_social/Page_friends/Button_friend0"));
            Click("UISocialRoot/dialog_social/Page_friends/Button_friend0");
            Until(() => Shown("UIPlayerMenuRoot/dialog_playermenu"));

            // The player menu closes first and leaves the friends page up; the next press closes
            // that page.
            Back();
            Assert.False(Shown("UIPlayerMenuRoot/dialog_playermenu"));
            Assert.True(Shown("UISocialRoot/dialog_social"));
            Back();
            Assert.False(Shown("UISocialRoot/dialog_social"));
            ClickMenuRow("Profile");
            Until(() => Shown("UIPersonalInfoRoot/dialog_selfinfo"));
            Back();
            Assert.False(Shown("UIPersonalInfoRoot/dialog_selfinfo"));
            Assert.False(Shown("UIMessageBoxRoot/dialog_messagebox"));
            Back();
            Until(() => MessageShown("Leave and go back to the login screen?"));
        }

        [Fact]
        public void VipLivenessAndTheLevelUpHintOpenWithTheirDataAndClose()
        {
            StartServer(29000);
            GameServer.Role role = server.State.AddRole(7, "Vic Star");
            role.VipLevel = 2;
            role.VipAwards = 1;
            // The account points at role 7, the role prepared above, so logging in uses its VIP
            // level and awards.
            server.State.AddAccount("vip", "pw").RoleId = 7;
            LogInToHall("vip");

            ClickMenuRow("VIP");
            Until(() => Shown("UIVIPRoot/dialog_vip"));
            Assert.Equal("VIP 2", Text("UIVIPRoot/dialog_vip/Label_level"));
            // The award of level 0 was taken, those of 1 and 2 wait, the one of 3 is not reached.
            Assert.Equal(new[] { false, true, true, false }, Array.ConvertAll(new[] { 0, 1, 2, 3 }, i => Shown("UIVIPRoot/dialog_vip/Button_award" + i + "/Sprite_available")));
            // Clicking the award of level 3, which is not reached, opens its detail, and a click
            // on that detail's ModelPanel closes it.
            Click("UIVIPRoot/dialog_vip/Button_award3");
            Assert.Equal("Not reached yet", Text("UIVIPRoot/dialog_award/Label_state"));
            Click("UIVIPRoot/dialog_award/ModelPanel");
            Click("UIVIPRoot/dialog_vip/Button_close");
            Assert.False(Shown("UIVIPRoot/dialog_vip"));

            // Two levels before the hint is closed tell both levels' news; a later one only its own.
            server.LevelUp(role);
            server.LevelUp(role);
            // Two level-ups arrive before the hint is closed, so the level reads 3 and the hint
            // holds the lines of both levels.
            Until(() => Shown("UILevelupDlg/dialog_levelup") && Text("UILevelupDlg/dialog_levelup/Label_level") == "3");
            Assert.Equal("The shop's new pieces are open to you.\nYou can now create rooms of the hard mode.", Text("UILevelupDlg/dialog_levelup/Label_hint"));
            Assert.Equal(3, LocalPlayer.GetInstance().GetLevel());
            Frames(5);
            Click("UILevelupDlg/dialog_levelup/Button_close");
            Assert.False(Shown("UILevelupDlg/dialog_levelup"));
            server.LevelUp(role);
            Until(() => Shown("UILevelupDlg/dialog_levelup"));
            Assert.Equal("4", Text("UILevelupDlg/dialog_levelup/Label_level"));
            // Level 4 brings no news, so its hint is left empty.
            Assert.Equal(string.Empty, Text("UILevelupDlg/dialog_levelup/Label_hint"));
        }

        [Fact]
        public void WhatAnUpdateBroughtIsToldBeforeTheLogin()
        {
            // The assets are copied under data/assets, and an update folder next to them holds
            // news.txt with its md5 list; UpdateUrl points at that folder through a file URL.
            string data = Path.Combine(Path.GetTempPath(), "menu-update-" + Guid.NewGuid().ToString("N"));
            string update = Path.Combine(data, "update");
            Directory.CreateDirectory(update);
            foreach (string file in Directory.GetFiles(Assets.Folder, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(data, "assets", Path.GetRelativePath(Assets.Folder, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            File.WriteAllText(Path.Combine(update, "news.txt"), "new");
            // Each md5list line is a file name and its hash, comma separated and ending in a
            // newline.
            File.WriteAllText(Path.Combine(update, "md5list.txt"), "news.txt,22af645d1859cb5ca6da0c484f1f37ea\n");
            try
            {
                WithoutExceptions(() =>
                {
                    Application.dataPath = Path.Combine(data, "assets");
                    DownloadPaths.UpdateUrl = "file://" + update;
                    // As at a start of the program, no world is entered yet while the update info loads.
                    typeof(GameWorld).GetField("_host", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                    // A new Game object starts the program again, now on the copied data and the
                    // local update folder.
                    new GameObject("Game").AddComponent<global::Game>();
                    Until(() => Shown("UIUpdateInfoRoot/dialog_updateinfo"));
                    Frames(5);
                });
                // The update's notes come before mode select, which only appears once they are
                // closed.
                Assert.Equal("The main menu, the navigation page, tasks and VIP awards.", Text("UIUpdateInfoRoot/dialog_updateinfo/Label_content"));
                Assert.False(Shown("MBRootLogin/dialog_modeselect"));
                Click("UIUpdateInfoRoot/dialog_updateinfo/Button_close");
                Until(() => Shown("MBRootLogin/dialog_modeselect"));
                Assert.False(Shown("UIUpdateInfoRoot/dialog_updateinfo"));
            }
            finally
            {
                // Fifty frames let the running game finish with the copied files before the folder
                // is deleted.
                Frames(50);
                Directory.Delete(data, true);
            }
        }
    }
}
