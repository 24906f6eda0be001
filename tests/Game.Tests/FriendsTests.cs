/*
 * Drives the social screens end to end against the local game server: friends and fans in the
 * social view, a friend's login and logout, the player menu and cards, a photo upload, a rename
 * and the rankings. Each test seeds the server's state before the hall is entered, so the client
 * reads that state as it enters. Steps then click dialogs by their object paths and use
 * UntilServed to wait for the server's answer. Plain asserts are used only where the shown change
 * is synchronous.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Data;
using GameServer;
using LANRAREL;
using LANRAREL.Common;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The social jobs run from the start: friends and fans, the player menu, the cards and the
    /// photo, the rankings.</summary>
    public class FriendsTests : GameTest
    {
        /// <summary>
        /// Role ids for the two other players, set on the server's roles so friend rows and logins
        /// refer to them.
        /// </summary>
        const long BobId = 900, CarolId = 901;

        /// <summary>Bob is Alice's friend and she is Carol's, so Carol is her fan.</summary>
        void AddFriends()
        {
            // Started before any seeding, because the accounts, roles and friend pairs are written
            // into this server's State.
            StartServer(29000);
            // Bob gets a real account with a password, so the later raw TCP login in
            // FriendsComeAndGo can sign in as him.
            server.State.AddAccount("bob", "pw").RoleId = BobId;
            server.State.AddRole(BobId, "Bob");
            server.State.AddRole(CarolId, "Carol");
            // Each pair reads as (who, friend): Alice's role, named "Ann Lee", has Bob as a
            // friend.
            server.State.Friends.Add(new KeyValuePair<string, string>("Ann Lee", "Bob"));
            // Carol lists Ann Lee as a friend, so from Alice's side Carol is a fan and not a
            // friend.
            server.State.Friends.Add(new KeyValuePair<string, string>("Carol", "Ann Lee"));
        }

        static string FloatText()
        {
            // Returns null while no floating text exists, so a poll comparing it with a message
            // keeps waiting instead of throwing.
            GameObject text = GameObject.Find("FloatText");
            return text == null ? null : text.GetComponent<UILabel>().text;
        }

        [Fact]
        public void TheSocialViewListsFriendsAndFansAndTellsAFriendLoggingInAndOut()
        {
            AddFriends();
            // The whole scenario runs under WithoutExceptions, so a fault in any dialog fails the
            // test even when the checked text still matches.
            WithoutExceptions(FriendsComeAndGo);
        }

        /// <summary>The lists show; Bob logs in and out while the social view is closed, and it shows him offline again.</summary>
        void FriendsComeAndGo()
        {
            EnterHall("alice");
            // Carol, a fan, is told by the side panel's icon, whose click opens the social view.
            UntilServed(() => Shown("UILeftMessageIconDlg/dialog_message/Button_message0"));
            Click("UILeftMessageIconDlg/dialog_message/Button_message0");
            // At this point Bob has no connection, so his only friend row reads "Bob (offline)".
            UntilServed(() => Shown("UISocialRoot/dialog_social") && Text("UISocialRoot/dialog_social/Page_friends/Label_friends").Trim() == "Bob (offline)");
            Click("UISocialRoot/dialog_social/Button_fans");
            UntilServed(() => Text("UISocialRoot/dialog_social/Page_fans/Label_fans").Trim() == "Carol");
            Click("UISocialRoot/dialog_social/Button_friends");
            // The menu row toggles the social view, so clicking it while the view is open closes
            // it, as the next assert checks.
            ClickMenuRow("Friends");
            Assert.False(Shown("UISocialRoot/dialog_social"));

            using (TcpClient bob = new TcpClient("127.0.0.1", server.Port))
            {
                // Logs Bob in as a second client by writing a marshalled UserLogin straight onto
                // the socket, with no game client on that side.
                byte[] login = new OctetsStream().marshal(new UserLogin { name = new Octets("bob"), password = new Octets("pw") }).getBytes();
                bob.GetStream().Write(login, 0, login.Length);
                // The notice arrives while the social view is closed, so it shows as floating text
                // rather than in the list.
                UntilServed(() => FloatText() == "Your friend Bob is online.");
            }
            // Leaving the using block disposes the socket, and the server's loss of Bob's
            // connection produces this notice.
            UntilServed(() => FloatText() == "Your friend Bob went offline.");
            ClickMenuRow("Friends");
            Assert.Equal("Bob (offline)", Text("UISocialRoot/dialog_social/Page_friends/Label_friends").Trim());
            // The button's first label, inactive ones included, holds the bare name, while the
            // page label adds the online state.
            Assert.Equal("Bob", Find("UISocialRoot/dialog_social/Page_friends/Button_friend0").GetComponentsInChildren<UILabel>(true)[0].text);
        }

        [Fact]
        public void TheSocialViewOpensThePlayerMenuOnAFriendAndItsDetailsOpenTheFriendsCard()
        {
            AddFriends();
            EnterHall("alice");
            ClickMenuRow("Friends");
            UntilServed(() => Shown("UISocialRoot/dialog_social/Page_friends/Button_friend0"));
            // Only one friend row exists, because Carol is a fan and not a friend.
            Assert.False(Shown("UISocialRoot/dialog_social/Page_friends/Button_friend1"));
            Click("UISocialRoot/dialog_social/Page_friends/Button_friend0");
            UntilServed(() => Shown("UIPlayerMenuRoot/dialog_playermenu"));
            Assert.Equal("Bob", Text("UIPlayerMenuRoot/dialog_playermenu/Label_name"));

            Click("UIPlayerMenuRoot/dialog_playermenu/Button_detail");
            UntilServed(() => Shown("UIPersonalInfoRoot/dialog_otherinfo"));
            // Opening the card closes the player menu. The other player's card uses
            // dialog_otherinfo, never the self card.
            Assert.False(Shown("UIPlayerMenuRoot/dialog_playermenu"));
            Assert.False(Shown("UIPersonalInfoRoot/dialog_selfinfo"));
            Assert.Equal("Bob", Text("UIPersonalInfoRoot/dialog_otherinfo/Label_name"));
        }

        [Fact]
        public void MyCardShowsMyNameAndAPhotoTakenIsUploadedAndShown()
        {
            StartServer(29000);
            // Uploaded photos are kept in this folder under the assets, and the test checks it
            // directly for the stored file.
            string folder = Path.Combine(Assets.Folder, "photo");
            // The photo service listens on its own port next to the game server's 29000.
            server.StartPhotos(29080, folder);
            string shot = Path.Combine(Path.GetTempPath(), "shot.jpg");
            // Three known bytes stand in for the taken picture, so the stored copy can be compared
            // byte for byte.
            File.WriteAllBytes(shot, new byte[] { 1, 2, 3 });
            EnterHall("alice");
            long me = server.State.FindAccount("alice").RoleId;
            // The stored name joins "1_" and the role id: for role 42 it is "1_42.jpg", and the
            // head texture is expected to carry the same name.
            string kept = Path.Combine(folder, "1_" + me + ".jpg");
            try
            {
                ClickMenuRow("Profile");
                UntilServed(() => Shown("UIPersonalInfoRoot/dialog_selfinfo"));
                Assert.False(Shown("UIPersonalInfoRoot/dialog_otherinfo"));
                Assert.Equal("Ann Lee", Text("UIPersonalInfoRoot/dialog_selfinfo/Label_name"));

                // Hands the Game object's SystemMessageHandler a message carrying the shot's file
                // URL, which starts the upload.
                GameObject.Find("Game").SendMessage("SystemMessageHandler", "101:file://" + shot);
                UntilServed(() => File.Exists(kept) && Find("UIPersonalInfoRoot/dialog_selfinfo/Texture_head").GetComponent<UITexture>().mainTexture.name == "1_" + me + ".jpg");
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(kept));
            }
            finally
            {
                // The finally block deletes both files even when an assert fails, so a later run
                // does not find an old upload already in place.
                File.Delete(kept);
                File.Delete(shot);
            }
        }

        [Fact]
        public void ARenameCardRenamesMeToAFreeNameAndIsUsedUpAndMyFormerNamesShowTheOldName()
        {
            StartServer(29000);
            // Every new role starts with one item of id 1001. The rename consumes it, as checked
            // below.
            server.State.StartItems.Add(new Item { Id = 1001, Count = 1 });
            // A role named Bob makes "Bob" a taken name for the first rename attempt.
            server.State.AddRole(BobId, "Bob");
            EnterHall("alice");
            long me = server.State.FindAccount("alice").RoleId;
            ClickMenuRow("Profile");
            UntilServed(() => Shown("UIPersonalInfoRoot/dialog_selfinfo"));
            Click("UIPersonalInfoRoot/dialog_selfinfo/Button_modifyname");
            Assert.True(Shown("UIPersonalInfoRoot/dialog_modifyname"));
            Type("UIPersonalInfoRoot/dialog_modifyname/Input_name", "Bob");
            Click("UIPersonalInfoRoot/dialog_modifyname/Button_confirm");
            UntilServed(() => MessageShown("That name is taken."));
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            // After a refused name, the message box is closed and the rename dialog stays open for
            // another try.
            Assert.True(Shown("UIPersonalInfoRoot/dialog_modifyname"));

            Type("UIPersonalInfoRoot/dialog_modifyname/Input_name", "Ann Bell");
            Click("UIPersonalInfoRoot/dialog_modifyname/Button_confirm");
            UntilServed(() => !Shown("UIPersonalInfoRoot/dialog_modifyname"));
            Assert.Equal("Ann Bell", Text("UIPersonalInfoRoot/dialog_selfinfo/Label_name"));
            // The new name is checked on the server's role as well as on the card, so the rename
            // was stored and not only shown.
            Assert.Equal("Ann Bell", server.State.Roles[me].Name);
            // The item is gone from the client's inventory and, in the next line, from the
            // server's role too.
            UntilServed(() => Inventory.InventoryManager.CountValidByID(1001) == 0);
            Assert.DoesNotContain(server.State.Roles[me].Items.Values, item => item.Id == 1001);

            Click("UIPersonalInfoRoot/dialog_selfinfo/Button_formername");
            UntilServed(() => Shown("UIPersonalInfoRoot/dialog_formername"));
            // The former names list holds the name from before the rename.
            Assert.Equal("Ann Lee", Text("UIPersonalInfoRoot/dialog_formername/Label_names"));
        }

        [Fact]
        public void TheRankingsOpenSwitchTablesAndClose()
        {
            EnterHall("alice");
            Click("UINavigationPageRoot/dialog_navigationPage/subdialog_navigationButtons/ctrlgroup_rank/Button_rank");
            UntilServed(() => Shown("UIRankRoot/dialog_rank"));
            Assert.Equal("g", Text("UIRankRoot/dialog_rank/Label_table"));
            Click("UIRankRoot/dialog_rank/Button_next");
            // The next button switches the table at once, so no wait comes before this assert.
            Assert.Equal("b", Text("UIRankRoot/dialog_rank/Label_table"));
            Click("UIRankRoot/dialog_rank/Button_close");
            Assert.False(Shown("UIRankRoot/dialog_rank"));
        }
    }
}
