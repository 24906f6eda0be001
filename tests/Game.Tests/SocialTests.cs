/*
 * Runs the chat room and the side message panel inside a game started in the login world. The chat
 * test feeds server protocols through MessageDispatcher and reads the content label the chat
 * dialog builds. It then switches the world type to check which channel the dialog picks when
 * shown. The panel test builds the panel's buttons by hand, queues club, mail and system notices,
 * and clicks through them. It checks the shown count and the box each click opens. Both tests undo
 * their registrations in finally blocks so the static managers do not keep them for later tests.
 */
using System;
using App;
using App.Avatars;
using Chat;
using Data;
using LANRAREL;
using LANRAREL.Common;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The social part run in a started game: chat lines from the server's notices and the side
    /// panel's club notices.</summary>
    public class SocialTests : SceneTest
    {
        /// <summary>
        /// Kept so the chat test can change the world type after the game has started.
        /// </summary>
        readonly TestWorld world;

        public SocialTests()
        {
            world = StartLoadedGame(WorldType.LoginWorld);
        }

        /// <summary>
        /// Reads the UILabel text of the object at a scene path, which is the form the assertions
        /// compare.
        /// </summary>
        static string Label(string path)
        {
            return Find(path).GetComponent<UILabel>().text;
        }

        [Fact]
        public void ChatLinesNameTheWhisperToThePlayerAndDecodeTheCoupleHorn()
        {
            // Role id 42 matches the whisper's "to" field below, so the line is written as
            // addressed to "you".
            new LocalPlayer("me", Gender.Female).SetRoleId(42L);
            ChatRoomController chat = new ChatRoomController("UIChatController");
            UIControllerManager.AddUIController(chat);
            global::Game.StartCoroutine(chat.Load());
            // Loading runs as a coroutine; waiting for the content label makes sure the dialog
            // exists before any protocol is dispatched.
            Until(() => Find("UIChatRoot/dialog_chat/Label_content") != null);
            try
            {
                MessageRecvChat whisper = new MessageRecvChat();
                whisper.message.from = 7;
                whisper.message.fromname = new Octets("[Bo]");
                whisper.message.fromgender = (byte)Gender.Female;
                whisper.message.to = 42;
                whisper.message.toname = new Octets("me");
                whisper.message.content = new Octets("hi");
                MessageDispatcher.SendProtocol(whisper);
                // The expected line names the sender as Player_7 from its id 7, and the brackets
                // of "[Bo]" appear as "[[]Bo[]]" in the label text.
                Assert.Equal("[-][[]Whisper[]][^FF58DF][@[[]Bo[]] Player_7][-] to you: hi", Label("UIChatRoot/dialog_chat/Label_content").Trim());

                OctetsStream couple = new OctetsStream();
                // The couple horn's content is marshalled as id, name, id, name, and the chat
                // turns it into one system line naming both.
                couple.marshal(11L).marshal(new Octets("Ann")).marshal(12L).marshal(new Octets("Ben"));
                MessageRecvHugeSpeaker horn = new MessageRecvHugeSpeaker();
                horn.message.type = 7;
                horn.message.content = couple;
                MessageDispatcher.SendProtocol(horn);
                // Splitting on newlines shows the horn added a second line after the whisper
                // rather than replacing it.
                string[] lines = Label("UIChatRoot/dialog_chat/Label_content").Trim().Split('\n');
                Assert.Equal(2, lines.Length);
                Assert.Equal("[-][[]System[]]Ann and Ben are now a couple.", lines[1].Trim());

                // Entering a wait room forces its channel; leaving it goes back to the world channel.
                world.Type = WorldType.WaitRoom;
                chat.ShowChatDialog(Season.Spring);
                Assert.Equal("WaitRoom", Label("UIChatRoot/dialog_chat/Label_channel"));
                world.Type = WorldType.LoginWorld;
                chat.ShowChatDialog(Season.Spring);
                Assert.Equal("World", Label("UIChatRoot/dialog_chat/Label_channel"));
            }
            finally
            {
                // Unregistering in finally keeps this controller from answering protocols sent by
                // later tests, even when an assertion has failed.
                chat.UnregisterEvents();
            }
        }
            /// <summary>
            /// Makes a club notice for the club "Stars" with the given type, club id and priority;
            /// priority decides which notice a click answers.
            /// </summary>
            static LeftMessage.ClubMessage Club(LeftMessage.ClubMessage.Type type, long clubId, int priority)
        {
            return new LeftMessage.ClubMessage { clubType = type, clubId = clubId, targetName = "Stars", priority = priority };
        }

        [Fact]
        public void TheSidePanelQueuesClubNoticesOnceEachAndAClickAnswersTheMostUrgent()
        {
            UIControllerManager.AddUIController(new LeftMessageIconController("UILeftMessageIconController"));
            UIControllerManager.AddUIController(new MailController("UIMailController"));
            GameObject panel = new GameObject("UILeftMessageIconDlg");
            // The panel's Init looks for Button_message0 and Button_message1, each with a Label
            // child, so they must exist before Init runs.
            for (int i = 0; i < 2; i++)
            {
                GameObject button = Child(panel, "Button_message" + i);
                button.AddComponent<UIButton>();
                Child(button, "Label").AddComponent<UILabel>();
            }
            panel.AddComponent<UILeftMessageIconDlg>().Init();
            UIRootObjectMananger.Add("UILeftMessageIconDlg", panel);
            try
            {
                LeftMessageIconController.PushMessage(Club(LeftMessage.ClubMessage.Type.Apply, 9, 1));
                LeftMessageIconController.PushMessage(Club(LeftMessage.ClubMessage.Type.Invite, 7, 2));
                // The same invite for club 7 is pushed a second time to check that a repeat is not
                // queued twice.
                LeftMessageIconController.PushMessage(Club(LeftMessage.ClubMessage.Type.Invite, 7, 2));
                LeftMessageIconController.PushMessage(new LeftMessage.MailMessage());
                LeftMessageIconController.PushMessage(new LeftMessage.SysMessage());
                // The panel updates on later frames, so the test steps frames before reading it.
                Frames(3);
                // Five pushes, one of them a repeat, leave a count of 2 on the first button and
                // keep the second button hidden.
                Assert.Equal("2", Label("UILeftMessageIconDlg/Button_message0/Label"));
                Assert.False(Find("UILeftMessageIconDlg/Button_message1").activeSelf);

                // The invite (priority 2) goes first; without an inviter its text names the club alone.
                Find("UILeftMessageIconDlg/Button_message0").SendMessage("OnClick");
                Until(() => Find("UIMessageBoxRoot/dialog_messagebox") != null && Find("UIMessageBoxRoot/dialog_messagebox").activeSelf);
                Assert.Equal("You are invited to the club Stars.", Label("UIMessageBoxRoot/dialog_messagebox/Label_content"));
                // Declining answers the invite, so the next click reaches the lower-priority
                // application.
                Find("UIMessageBoxRoot/dialog_messagebox/Button_decline").SendMessage("OnClick");
                Frames(3);

                // The application stays queued after its click.
                Find("UILeftMessageIconDlg/Button_message0").SendMessage("OnClick");
                Until(() => Find("UIMessageBoxRoot/dialog_messagebox").activeSelf);
                Assert.Equal("A player asks to join your club.", Label("UIMessageBoxRoot/dialog_messagebox/Label_content"));
                Find("UIMessageBoxRoot/dialog_messagebox/Button_decline").SendMessage("OnClick");
                Frames(3);
                Assert.Equal("2", Label("UILeftMessageIconDlg/Button_message0/Label"));

                // Dropping every club notice leaves the mail notice, so the count falls to 1 and
                // the next click opens the mailbox.
                LeftMessageIconController.RemoveMessagesWhere(m => m is LeftMessage.ClubMessage);
                Frames(3);
                Assert.Equal("1", Label("UILeftMessageIconDlg/Button_message0/Label"));
                Find("UILeftMessageIconDlg/Button_message0").SendMessage("OnClick");
                Until(() => Find("UIMailRoot/dialog_mailbox") != null && Find("UIMailRoot/dialog_mailbox").activeSelf);
                // Opening the mailbox answered the last queued notice, so the button is hidden.
                Assert.False(Find("UILeftMessageIconDlg/Button_message0").activeSelf);
            }
            finally
            {
                // The panel root was added by hand, so it is removed by hand so that later tests
                // do not find it.
                UIRootObjectMananger.Remove("UILeftMessageIconDlg");
            }
        }
    }
}
