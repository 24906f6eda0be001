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
        const long BobId = 900, CarolId = 901;

        /// <summary>Bob is made Alice's friend and Carol her fan as her hall asks for its lists.</summary>
        void AddFriends()
        {
            StartServer(29000);
            server.State.AddAccount("bob", "pw").RoleId = BobId;
            server.State.AddRole(BobId, "Bob");
            server.State.AddRole(CarolId, "Carol");
            server.RequestReceived += p =>
            {
                FriendListGet get = p as FriendListGet;
                if (get == null) return;
                server.State.Roles[get.roleid].Friends.Add(BobId);
                server.State.Roles[CarolId].Friends.Add(get.roleid);
            };
        }

        static string FloatText()
        {
            GameObject text = GameObject.Find("FloatText");
            return text == null ? null : text.GetComponent<UILabel>().text;
        }

        [Fact]
        public void TheSocialViewListsFriendsAndFansAndTellsAFriendLoggingInAndOut()
        {
            AddFriends();
            EnterHall("alice");
            UIControllerProvider.GetSocialController().ShowSocialView(true);
            Until(() => Shown("UISocialRoot/dialog_social"));
            Assert.Equal("Bob (offline)", Text("UISocialRoot/dialog_social/Page_friends/Label_friends").Trim());
            Click("UISocialRoot/dialog_social/Button_fans");
            Assert.Equal("Carol", Text("UISocialRoot/dialog_social/Page_fans/Label_fans").Trim());

            using (TcpClient bob = new TcpClient("127.0.0.1", server.Port))
            {
                byte[] login = new OctetsStream().marshal(new UserLogin { name = new Octets("bob"), password = new Octets("pw") }).getBytes();
                bob.GetStream().Write(login, 0, login.Length);
                Until(() => FloatText() == "Your friend Bob is online.");
            }
            Until(() => FloatText() == "Your friend Bob went offline.");
            Click("UISocialRoot/dialog_social/Button_friends");
            Assert.Equal("Bob (offline)", Text("UISocialRoot/dialog_social/Page_friends/Label_friends").Trim());
        }

        [Fact]
        public void TheSocialViewOpensThePlayerMenuOnAFriendAndItsDetailsOpenTheFriendsCard()
        {
            AddFriends();
            EnterHall("alice");
            UIControllerProvider.GetSocialController().ShowSocialView(true);
            Until(() => Shown("UISocialRoot/dialog_social/Page_friends/Button_friend0"));
            Assert.False(Shown("UISocialRoot/dialog_social/Page_friends/Button_friend1"));
            Click("UISocialRoot/dialog_social/Page_friends/Button_friend0");
            Until(() => Shown("UIPlayerMenuRoot/dialog_playermenu"));
            Assert.Equal("Bob", Text("UIPlayerMenuRoot/dialog_playermenu/Label_name"));

            Click("UIPlayerMenuRoot/dialog_playermenu/Button_detail");
            Until(() => Shown("UIPersonalInfoRoot/dialog_otherinfo"));
            Assert.False(Shown("UIPlayerMenuRoot/dialog_playermenu"));
            Assert.False(Shown("UIPersonalInfoRoot/dialog_selfinfo"));
            Assert.Equal("Bob", Text("UIPersonalInfoRoot/dialog_otherinfo/Label_name"));
        }

        [Fact]
        public void MyCardShowsMyNameAndAPhotoTakenIsUploadedAndShown()
        {
            StartServer(29000);
            string folder = Path.Combine(Assets.Folder, "photo");
            server.StartPhotos(29080, folder);
            string shot = Path.Combine(Path.GetTempPath(), "shot.jpg");
            File.WriteAllBytes(shot, new byte[] { 1, 2, 3 });
            EnterHall("alice");
            long me = server.State.FindAccount("alice").RoleId;
            string kept = Path.Combine(folder, "1_" + me + ".jpg");
            try
            {
                UIControllerProvider.GetPersonalInfoController().SetPendingPlayer(me);
                Until(() => Shown("UIPersonalInfoRoot/dialog_selfinfo"));
                Assert.False(Shown("UIPersonalInfoRoot/dialog_otherinfo"));
                Assert.Equal("Ann Lee", Text("UIPersonalInfoRoot/dialog_selfinfo/Label_name"));

                GameObject.Find("Game").SendMessage("SystemMessageHandler", "101:file://" + shot);
                Until(() => File.Exists(kept) && Find("UIPersonalInfoRoot/dialog_selfinfo/Texture_head").GetComponent<UITexture>().mainTexture.name == "1_" + me + ".jpg");
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(kept));
            }
            finally
            {
                File.Delete(kept);
                File.Delete(shot);
            }
        }

        [Fact]
        public void TheRankingsOpenSwitchTablesAndClose()
        {
            EnterHall("alice");
            UIControllerProvider.GetRankController().ShowRank(true, UU.RankKind.g);
            Until(() => Shown("UIRankRoot/dialog_rank"));
            Assert.Equal("g", Text("UIRankRoot/dialog_rank/Label_table"));
            Click("UIRankRoot/dialog_rank/Button_next");
            Assert.Equal("b", Text("UIRankRoot/dialog_rank/Label_table"));
            Click("UIRankRoot/dialog_rank/Button_close");
            Assert.False(Shown("UIRankRoot/dialog_rank"));
        }
    }
}
