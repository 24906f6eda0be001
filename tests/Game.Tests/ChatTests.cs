/*
 * Drives the hall's chat dialog and mailbox through UI clicks and typing while a Peer on the same
 * server plays a second role. EnterHallWithPeer starts the server, registers the peer and enters
 * the hall. Say picks a channel button, types the line and sends it. Lines reads the chat label
 * back one message per line. Every check first waits with Until for two things: the packets the
 * peer received and the lines shown locally.
 */
using System;
using System.Collections.Generic;
using GameServer;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Rpcdata;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Chat and mail in the hall, with a second player on the server stand-in: a bare connection
    /// playing a role that the test puts in the server's state.</summary>
    public class ChatTests : GameTest
    {
        const string Chat = "UIChatRoot/dialog_chat/";

        /// <summary>
        /// The peer gets role id 99 and is made before the local player enters the hall; the caller
        /// disposes it.
        /// </summary>
        Peer EnterHallWithPeer()
        {
            StartServer(29000);
            Peer bo = new Peer(server, 99, "Bo", 0);
            EnterHall("alice");
            return bo;
        }

        static string[] Lines()
        {
            string text = Text(Chat + "Label_content").Trim();
            // Splitting an empty string would give one empty element, so an empty label is
            // returned as no lines at all.
            return text.Length == 0 ? new string[0] : text.Split('\n');
        }

        void Say(string channel, string text)
        {
            // The channel button is clicked before typing, so the line is sent on that channel.
            Click(Chat + "Button_" + channel);
            Type(Chat + "Input_chat", text);
            Click(Chat + "Button_send");
        }

        [Fact]
        public void PlayersTalkInTheRoomWhisperToANamedPlayerAndHornToEveryone()
        {
            using Peer bo = EnterHallWithPeer();
            Assert.True(Shown(Chat + "Label_content"));
            Assert.Equal("World", Text(Chat + "Label_channel"));

            Say("World", "hello");
            Until(() => bo.Last<MessageRecvRoom>() != null && Lines().Length == 1);
            Assert.Equal("hello", bo.Last<MessageRecvRoom>().message.content.getString());
            Assert.Equal("Ann Lee", bo.Last<MessageRecvRoom>().message.fromname.getString());
            Assert.Equal("[-][[]Room[]][common_vip_sprite_a0][^FF58DF][@Ann Lee Player_2][-]:hello", Lines()[0].Trim());

            // A whisper reaches the named player and comes back as "you to"; one to Ann is "to you".
            Type(Chat + "Input_to", "Bo");
            Say("whisper", "psst");
            Until(() => bo.Last<MessageRecvChat>() != null && Lines().Length == 2);
            Assert.Equal("[-][[]Whisper[]]you to [^66B2FD][@Bo Player_99][-]: psst", Lines()[1].Trim());
            // chat_type 1 is the whisper kind the peer sends back to the local role by name.
            bo.Send(new MessagePostChat { roleid = 99, chat_type = 1, toname = new Octets("Ann Lee"), content = new Octets("hi") });
            Until(() => Lines().Length == 3);
            Assert.Equal("[-][[]Whisper[]][^66B2FD][@Bo Player_99][-] to you: hi", Lines()[2].Trim());

            // An unknown name is refused; an empty line is not sent.
            Type(Chat + "Input_to", "Nobody");
            Say("whisper", "lost");
            Until(() => Lines().Length == 4);
            Assert.Equal("[-][[]System[]]No player is named Nobody.", Lines()[3].Trim());
            // The counter is attached only after the earlier sends, so it counts requests from the
            // whitespace-only line alone; none arrives within five frames.
            int posts = 0;
            server.RequestReceived += p => posts++;
            Say("World", "  ");
            Frames(5);
            Assert.Equal(0, posts);

            // Each horn reaches everyone with its kind.
            Say("bighorn", "big");
            Say("luxuryhorn", "lux");
            Say("smallhorn", "small");
            // The wait ends only when all three horns have been shown locally and the peer has
            // received the last one, type 4.
            Until(() => Lines().Length == 7 && bo.Last<MessageRecvHugeSpeaker>().message.type == 4);
            Assert.Equal("[-][[]Big horn[]][common_vip_sprite_a0][^FF58DF][@Ann Lee Player_2][-]:big", Lines()[4].Trim());
            Assert.StartsWith("[-][[]Luxury horn[]]", Lines()[5].Trim());
            Assert.StartsWith("[-][[]Small horn[]]", Lines()[6].Trim());
            // The peer receives the horns in the order sent: big is type 1, luxury 2 and small 4.
            Assert.Equal(new[] { 1, 2, 4 }, bo.All<MessageRecvHugeSpeaker>().ConvertAll(p => p.message.type));
        }

        [Fact]
        public void TheMailsHeldOnEntryAreNotToldAsNewAndAGiftArrivesAsMailWithItsNoticeAndPanelIconAndAFullBoxWarns()
        {
            StartServer(29000);
            // The account and role are put straight into the server's state before login: one
            // unread system mail and two read user mails.
            server.State.AddAccount("carol", "pw").RoleId = 5;
            Role carol = server.State.AddRole(5, "Cy Lee");
            carol.Gender = 1;
            carol.Equipment.AddRange(new[] { 3101, 3103 });
            carol.SystemMails.Add(new Mail());
            carol.UserMails.Add(new Mail { isread = 1 });
            carol.UserMails.Add(new Mail { isread = 1 });
            using Peer bo = new Peer(server, 99, "Bo", 0);
            LogInToHall("carol");
            Frames(10);
            // Mails held at login are not announced, not even the unread system mail: no notice
            // and no panel icon.
            Assert.Null(GameObject.Find("SysNotifyText"));
            Assert.Null(Find("UILeftMessageIconDlg/dialog_message"));

            ItemShoppingSend gift = new ItemShoppingSend { receiver_name = new Octets("Cy Lee") };
            bo.Send(gift);
            bo.Send(gift);
            // Each gift arrives as one more user mail, so two gifts take the count from 2 to 4.
            Until(() => carol.UserMails.Count == 4);
            Frames(5);
            Until(() => Shown("UILeftMessageIconDlg/dialog_message/Button_message0"));
            Assert.Equal("You have new mail.", GameObject.Find("SysNotifyText").GetComponent<UILabel>().text);
            Assert.False(Shown("UILeftMessageIconDlg/dialog_message/Button_message1"));

            Click("UILeftMessageIconDlg/dialog_message/Button_message0");
            Until(() => Shown("UIMailRoot/dialog_mailbox"));
            Assert.Equal(new[] { "1", "4" }, new[] { Text("UIMailRoot/dialog_mailbox/Label_systemcount"), Text("UIMailRoot/dialog_mailbox/Label_usercount") });
            // Opening the mailbox hides the new-mail icon.
            Assert.False(Shown("UILeftMessageIconDlg/dialog_message/Button_message0"));

            // 46 more gifts take the user mailbox from 4 to 50, where the full-box prompt appears.
            for (int i = 4; i < 50; i++) bo.Send(gift);
            Until(() => Text("UIMailRoot/dialog_mailbox/Label_usercount") == "50");
            Until(() => MessageShown("Your mailbox is full. Open it and make room?"));
            Assert.Equal("50", Text("UIMailRoot/dialog_mailbox/Label_usercount"));
        }
    }
}
