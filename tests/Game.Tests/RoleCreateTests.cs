using App.Avatars;
using Chat;
using Data;
using GameServer;
using Xunit;

namespace Tests
{
    /// <summary>After the login: the role-create world, a role made on the server stand-in, and the hall.</summary>
    public class RoleCreateTests : GameTest
    {
        const string Confirm = "UIRoleCreateRoomRoot/dialog_confirm/";

        void ToRoleCreate(string user)
        {
            StartServer(29000);
            StartGame();
            LogIn(user, "pw");
            // An account without a role lands on the selection dialog, which every later step
            // needs.
            Until(() => Shown("UIRoleCreateRoomRoot/dialog_select"));
        }

        [Fact]
        public void ANewAccountPicksAPatternAndGetsItsModelAndARandomNameAndGoesBackToTheLogin()
        {
            ToRoleCreate("ann");
            // Once the selection shows, none of the login, hall or loading screens may still be
            // up.
            Assert.False(Shown("MBRootLogin/dialog_login"));
            Assert.False(Shown("UIWaitHallRoot/dialog_hall"));
            Assert.False(MBLoadingUIRoot.Instance.Opened);

            // The second pattern brings the male demo character, the same instance AvatarPreview
            // hands out, and fills the first name once its random pick arrives.
            Click("UIRoleCreateRoomRoot/dialog_select/Button_role2");
            Until(() => Shown(Confirm + "Input_firstname") && Find(Confirm + "Input_firstname").GetComponent<UIInput>().text != "");
            CharacterDisplay model = UIControllerProvider.GetRoleCreateRoomController().GetModel();
            Assert.Same(AvatarPreview.GetDemo(Metadata.Gender.Male), model);
            // The model's items load after it is shown, so its slot is read only once they are
            // ready.
            Until(() => model.Character.AreItemsReady);
            Assert.Equal(3203, model.Character.GetSlot(3).ID);
            string first = Find(Confirm + "Input_firstname").GetComponent<UIInput>().text;
            Assert.Contains(first, new[] { "Kai", "Leo", "Jun", "Tom" });
            Assert.NotEqual("", Find(Confirm + "Input_lastname").GetComponent<UIInput>().text);

            // Back from the confirm dialog returns at once to the selection. Back from the
            // selection asks first, and confirming it switches to the LoginWorld2 world at the
            // mode selection.
            Click(Confirm + "Button_back");
            Assert.True(Shown("UIRoleCreateRoomRoot/dialog_select"));
            Click("UIRoleCreateRoomRoot/dialog_select/Button_back");
            Until(() => MessageShown("Leave and go back to the login screen?"));
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            Until(() => Shown("MBRootLogin/dialog_modeselect"));
            Assert.IsType<LoginWorld2>(GameWorld.GetWorldHost());
        }

        [Fact]
        public void AnEmptyOrTakenNameShowsTheServersErrorAndAGoodOneEntersTheHall()
        {
            ToRoleCreate("ben");
            // Role 99 holds the name the test will try later, so the server answers that name as
            // taken.
            server.State.AddRole(99, "Mei Star");
            Click("UIRoleCreateRoomRoot/dialog_select/Button_role1");
            Until(() => Find(Confirm + "Input_firstname").GetComponent<UIInput>().text != "");
            // A first name of one space with an empty last name is answered with the empty-name
            // message.
            Type(Confirm + "Input_firstname", " ");
            Type(Confirm + "Input_lastname", "");
            Click(Confirm + "Button_create");
            Until(() => MessageShown("Please enter a name for the role."));
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            Type(Confirm + "Input_firstname", "Mei");
            Type(Confirm + "Input_lastname", "Star");
            Click(Confirm + "Button_create");
            Until(() => MessageShown("That name is taken."));
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            // A refused name leaves the account without a role, shown by RoleId still being 0.
            Assert.Equal(0, server.State.FindAccount("ben").RoleId);

            // Only the last name changes, making Mei Moon, which no role holds.
            Type(Confirm + "Input_lastname", "Moon");
            Click(Confirm + "Button_create");
            UntilHall();
            Assert.False(Shown("UIRoleCreateRoomRoot/dialog_confirm"));
            Role role = server.State.FindRole("Mei Moon");
            Assert.Equal(role.Id, server.State.FindAccount("ben").RoleId);
            // The first pattern's five pieces are what the server stores as the new role's
            // equipment.
            Assert.Equal(new[] { 3101, 3102, 3103, 3104, 3105 }, role.Equipment.ToArray());
            // The client's player and session take the name and id the server gave the new role.
            Assert.Equal("Mei Moon", LocalPlayer.GetInstance().GetPlayerName());
            Assert.Equal(role.Id, Session.GetInstance().GetRoleId());
        }

        [Fact]
        public void ASecondLoginOfTheAccountGoesStraightToTheHallAsItsRole()
        {
            StartServer(29000);
            // The account already points at role 7, so the login skips creation; Gender 1 is
            // expected to show as Female below.
            server.State.AddAccount("cat", "pw").RoleId = 7;
            Role role = server.State.AddRole(7, "Yui Sky");
            role.Gender = 1;
            role.Equipment.AddRange(new[] { 3101, 3103 });
            // Item 1004 is the one the bag lists as Rose at the end of the test.
            role.Put(new Item { Id = 1004, Count = 2 });
            LogInToHall("cat");
            Assert.Null(Find("UIRoleCreateRoomRoot/dialog_select"));
            Assert.False(Shown("MBRootLogin/dialog_login"));
            LocalPlayer me = LocalPlayer.GetInstance();
            Assert.Equal("Yui Sky", me.GetPlayerName());
            Assert.Equal(Metadata.Gender.Female, me.GetGender());
            Assert.Equal(3103, me.GetCharacter().GetSlot(3).ID);

            // The hall's character is the role's own, dressed in its worn items, as after a creation.
            CharacterDisplay hall = UIControllerProvider.GetWaitHallController().GetCharacter();
            Assert.Same(AvatarPreview.GetDemo(Metadata.Gender.Female), hall);
            Until(() => hall.CharacterModel != null);
            Assert.Equal(3103, hall.Character.GetSlot(3).ID);
            Assert.Equal(3101, hall.Character.GetSlot(2).ID);

            // The bag opens on it and lists the role's items.
            ClickMenuRow("Bag");
            Until(() => Shown("UIDlgItemBag/dialog_itembag/List_item/item_itemInfo(Clone)/slot0"));
            Assert.Equal("Rose", Text("UIDlgItemBag/dialog_itembag/List_item/item_itemInfo(Clone)/slot0/Label_name"));
        }
    }
}
