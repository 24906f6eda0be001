/*
 * Turns incoming chat protocol packets into fixed chat records and renders each record as one
 * markup line for the chat view. The public constructor switches on the protocol type and copies
 * the sender, receiver and voice data. It then picks a ChatChannel, and for huge-speaker packets
 * it may decode a binary payload from the content into templated text. CreateSystem and CreateClub
 * build sender-less records through the private constructor. ToString builds the display line once
 * from the record, the config prefixes and the local player, caches it in showMsg, and relies on
 * FormatEmoticon to escape names and on IsVoiceMatch to pick the voice icon.
 */
using System;
using System.Text;
using App.Avatars;
using Data;
using LANRAREL;
using LANRAREL.IO;
using LANRAREL.Rpcdata;
using Inventory;
using Metadata;

namespace Chat
{
    //聊天消息
    public class ChatMessage
    {
        /// <summary>
        /// Values of the huge-speaker type field; the huge-speaker branch maps each one to a
        /// channel or to a payload layout.
        /// </summary>
        const int HornBig = 1;
        const int HornLuxury = 2;
        const int HornRecruit = 3;
        const int HornSmall = 4;
        const int HornGiftActivity = 5;
        const int HornWedding = 6;
        const int HornCouple = 7;

        /// <summary>
        /// These are set only in the constructors; for system packets the sender fields keep
        /// default values, and only whispers fill the receiver fields.
        /// </summary>
        public readonly long SenderId;
        public readonly long ReceiverId;
        public readonly int SenderVipLevel;
        public readonly int ReceiverVipLevel;
        public readonly Gender SenderGender;
        public readonly Gender ReceiverGender;
        public readonly String SenderName;
        public readonly String ReceiverName;
        public readonly ChatChannel Channel;
        public readonly DateTime Time;
        public readonly String VoiceFile; //语音文件名
        public readonly String   Content;
        /// <summary>
        /// A value above zero marks a voice message; ToString divides it by 1000 to show whole
        /// seconds.
        /// </summary>
        public readonly long voice_length;

        /// <summary>
        /// Holds the rendered text, filled on the first ToString call and returned unchanged after
        /// that.
        /// </summary>
        String showMsg;

        /// <summary>
        /// This config is looked up for each instance, while the emoticon config below is read once
        /// for all messages.
        /// </summary>
        ChatPrefixConfig chatPrefix = Config.Item<ChatPrefixConfig>();

        static readonly EmoticonConfig emoticonConfig = Config.Item<EmoticonConfig>();
        
        public ChatMessage(Protocol p)
        {
            // Received packets are stamped with the local clock at decode time.
            Time = DateTime.Now;
            int type = p.getProtocolType();
            switch (type)
            {
                case MessageRecvRoom.PROTOCOL_TYPE:
                    {
                        var msg = (MessageRecvRoom)p;
                        SenderId = msg.message.from;
                        SenderName = msg.message.fromname.getString();
                        SenderVipLevel = msg.message.vip_level;
                        SenderGender = (Gender)msg.message.fromgender;

                        // Only a positive voice_length keeps the file name and length; the text
                        // content is copied in both cases.
                        if (msg.message.voice_length > 0)
                        {
                            VoiceFile = msg.message.filename.getUTF8String();
                            Content = msg.message.content.getString();                           
                            voice_length = msg.message.voice_length;
                        }
                        else
                        { 
                            Content = msg.message.content.getString();
                        }
                        // Room messages carry no receiver, so ToString uses the format without a
                        // target.
                        Channel = ChatChannel.current;
                        break;
                    }
                case MessageRecvChat.PROTOCOL_TYPE:
                    {
                        var msg = (MessageRecvChat)p;
                        SenderId = msg.message.from;
                        SenderName = msg.message.fromname.getString();
                        SenderVipLevel = msg.message.fromvip_level;
                        SenderGender = (Gender)msg.message.fromgender;
                        // Whispers are the only case that fills the receiver fields, which leads
                        // ToString to one of the directed formats.
                        ReceiverId = msg.message.to;
                        ReceiverVipLevel = msg.message.tovip_level;
                        ReceiverName = msg.message.toname.getString();
                        ReceiverGender = (Gender)msg.message.togender;
                        if (msg.message.voice_length > 0)
                        {
                            VoiceFile = msg.message.filename.getUTF8String();
                            Content = msg.message.content.getString();
                            voice_length = msg.message.voice_length;
                        }
                        else
                        {
                            Content = msg.message.content.getString();
                        }
                        Channel = ChatChannel.whisper;

                        break;
                    }
                case MessageRecvFaction.PROTOCOL_TYPE:
                    {
                        var msg = (MessageRecvFaction)p;
                        SenderId = msg.message.from;
                        SenderName = msg.message.fromname.getString();
                        SenderVipLevel = msg.message.vip_level;
                        SenderGender = (Gender)msg.message.fromgender;
                        if (msg.message.voice_length > 0)
                        {
                            VoiceFile = msg.message.filename.getUTF8String();
                            Content = msg.message.content.getString();
                            voice_length = msg.message.voice_length;
                        }
                        else
                        {
                            Content = msg.message.content.getString();
                        }
                        Channel = ChatChannel.club;

                        break;
                    }
                case MessageRecvUnion.PROTOCOL_TYPE:
                    {
                        break;
                    }
                case MessageRecvHugeSpeaker.PROTOCOL_TYPE:
                    {
                        var msg = (MessageRecvHugeSpeaker)p;
                        SenderId = msg.message.from;
                        SenderName = msg.message.fromname.getString();
                        SenderVipLevel = msg.message.vip_level;
                        SenderGender = (Gender)msg.message.fromgender;
                        if (msg.message.voice_length > 0)
                        {
                            VoiceFile = msg.message.filename.getUTF8String();
                            Content = msg.message.content.getString();
                            voice_length = msg.message.voice_length;
                        }
                        else
                        {
                            Content = msg.message.content.getString();
                        }

                        // The type decides the channel; for couple, wedding, recruit and gift
                        // types the content is a binary payload, and Content is replaced by text
                        // built from it.
                        switch (msg.message.type)
                        {
                            case HornSmall:
                                Channel = ChatChannel.smallhorn;

                                break;
                            case HornBig:
                                Channel = ChatChannel.bighorn;
                                break;
                            case HornLuxury:
                                Channel = ChatChannel.luxuryhorn;
                                break;
                            case HornCouple:
                                {
                                    Channel = ChatChannel.system;

                                    // The payload is read in a fixed order: female id, female
                                    // name, male id, male name. Only the two names fill the
                                    // succeseBeCouple template as {0} and {1}.
                                    var os = new LANRAREL.Common.OctetsStream(msg.message.content);
                                    var female_roleid = os.unmarshal_long();
                                    var female_name = os.unmarshal_Octets().getString();
                                    var male_roleid = os.unmarshal_long();
                                    var male_name = os.unmarshal_Octets().getString();

                                    Content = Config.Item<MarryConfig>().succeseBeCouple;
                                    Content = string.Format(Content, female_name, male_name);

                                    break;
                                }
                            case HornWedding:
                                {
                                    Channel = ChatChannel.system;

                                    // Every field is read in order even when it is not used,
                                    // because each read advances the stream. The two names, the
                                    // sender name and the success count fill wedBlessNotify as {0}
                                    // to {3}.
                                    var os = new LANRAREL.Common.OctetsStream(msg.message.content);
                                    var female_roleid = os.unmarshal_long();
                                    var female_name = os.unmarshal_Octets().getString();
                                    var female_gender = os.unmarshal_byte();
                                    var male_roleid = os.unmarshal_long();
                                    var male_name = os.unmarshal_Octets().getString();
                                    var male_gender = os.unmarshal_byte();
                                    var sucess_count = os.unmarshal_int();

                                    var coupleid = os.unmarshal_int();
                                    Content = Config.Item<MarryConfig>().wedBlessNotify;
                                    Content = string.Format(Content, female_name, male_name, msg.message.fromname.getString(), sucess_count.ToString());

                                    // Each wedding notice also raises the room's bless total by
                                    // one and pushes the new total to the waiting-room UI, but
                                    // only when the room state and the controller both exist.
                                    if (GameLoop.Current() != null && GameLoop.Current().GetRoomState() != null)
                                    {
                                        GameLoop.Current().GetRoomState().total_bless_value++;
                                        var waitingCtrl = UIControllerManager.GetUIController<WaitingRoomController>("UIWaitingRoomController");
                                        if (waitingCtrl != null)
                                        {
                                            waitingCtrl.RefreshCurTtlBless(GameLoop.Current().GetRoomState().total_bless_value);
                                        }
                                    }

                                    break;
                                }
                            case HornRecruit:
                                {
                                    // The payload is a FactionHugeSpeakerInviteContent. Content
                                    // becomes the user's words followed by a link tag; for
                                    // example, words "Join us", id 12 and name "Wolves" give "Join
                                    // us[@<link text> factionapply_12_Wolves]".
                                    var os = new LANRAREL.Common.OctetsStream(msg.message.content);
                                    var recruitmsg = new FactionHugeSpeakerInviteContent();
                                    os.unmarshal(recruitmsg);
                                    Channel = ChatChannel.bighorn;
                                    var linkName = string.Format(ConfigRoot.GetInstance().GetClubStrings().recruitHornLinkMsg, recruitmsg.factionname.ToString());
                                    Content = string.Format("{0}[@{1} factionapply_{2}_{3}]", recruitmsg.user_words.ToString(), linkName, recruitmsg.factionid.ToString(), recruitmsg.factionname.ToString());
                                    break;
                                }
                            case HornGiftActivity:
                                {
                                    // Uses the same payload and link as the recruit case; only the
                                    // channel is different.
                                    var os = new LANRAREL.Common.OctetsStream(msg.message.content);
                                    var recruitmsg = new FactionHugeSpeakerInviteContent();
                                    os.unmarshal(recruitmsg);
                                    Channel = ChatChannel.luxuryhorn;
                                    var linkName = string.Format(ConfigRoot.GetInstance().GetClubStrings().recruitHornLinkMsg, recruitmsg.factionname.ToString());
                                    Content = string.Format("{0}[@{1} factionapply_{2}_{3}]", recruitmsg.user_words.ToString(), linkName, recruitmsg.factionid.ToString(), recruitmsg.factionname.ToString());
                                    break;
                                }
                            default:
                                // An unknown type is logged, Channel keeps its default value, and
                                // Content keeps the raw text.
                                UnityEngine.Debug.Log("MessageHugeSpeakerType(" + msg.message.type + ") error");
                                break;
                        }
                        break;
                    }
                case MessageRecvSystem.PROTOCOL_TYPE:
                    {
                        var msg = (MessageRecvSystem)p;
                        // System packets carry only text; SenderName stays null, so ToString uses
                        // the sender-less format.
                        Content = msg.message.content.getString();
                        Channel = ChatChannel.system;

                        break;
                    }
            }
        }


        /// <summary>
        /// Called only by the factory methods below; the voice fields and VIP levels stay at zero,
        /// so the record renders as plain text.
        /// </summary>
        private ChatMessage(String formname, String toname, long fromid, long to, Gender fromgender, Gender togender, ChatChannel channelid, DateTime time, String strmsg)
        {
            this.SenderId = fromid;
            this.ReceiverId = to;
            this.SenderName = formname;
            this.ReceiverName = toname;
            this.SenderGender = fromgender;
            this.ReceiverGender = togender;
            this.Channel = channelid;
            this.Time = time;
            this.Content = strmsg;
        }

        public static ChatMessage CreateSystem(String msg)
        {
            // The null names make ToString use the sender-less format.
            return new ChatMessage(null, null, 0, 0, Gender.Male, Gender.Male, ChatChannel.system, DateTime.Now, msg);
        }

        public static ChatMessage CreateClub(String msg)
        {
            // Club notices also have no sender, so they render like system lines but with the club
            // prefix.
            return new ChatMessage(null, null, 0, 0, Gender.Male, Gender.Male, ChatChannel.club, DateTime.Now, msg);
        }

        /// <summary>
        /// Replaces each '[' with "[[]" and each ']' with "[]]", the same bracketed form ToString
        /// uses around the channel prefix. A name such as "a[b]" becomes "a[[]b[]]" instead of
        /// opening a markup tag. Null or empty input returns an empty string.
        /// </summary>
        static string FormatEmoticon(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < input.Length; i ++)
            {
                switch (input[i])
                {
                    case '[':
                        {
                            sb.Append("[[]");
                          
                            break;
                        }

                    case ']':
                        {                         
                            sb.Append("[]]");
                            break;
                        }
                    default:
                        {
                            sb.Append(input[i]);
                            break;
                        }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// 显示文本
        /// </summary>
        public override String ToString()
        {
            // The line is built only once, so later changes to the local player's role id or VIP
            // setting do not alter a line that is already rendered.
            if (showMsg == null)
            {
                String rank = string.Empty;
                // A channel without a case leaves rank empty, which renders as an empty bracket
                // pair.
                switch (Channel)
                {
                    case ChatChannel.bighorn:
                        rank = chatPrefix.bighorn;
                        break;
                    case ChatChannel.broadcast:
                        rank = chatPrefix.broadcast;
                        break;
                    case ChatChannel.club:
                        rank = chatPrefix.club;
                        break;
                    case ChatChannel.current:
                        rank = chatPrefix.current;
                        break;
                    case ChatChannel.luxuryhorn:
                        rank = chatPrefix.luxuryhorn;
                        break;
                    case ChatChannel.smallhorn:
                        rank = chatPrefix.smallhorn;
                        break;
                    case ChatChannel.system:
                        rank = chatPrefix.system;
                        break;
                    case ChatChannel.whisper:
                        rank = chatPrefix.whisper;
                        break;
                }
                // Wraps the prefix in escaped brackets so it is shown as literal "[prefix]" text.
                rank = "[[]" + rank + "[]]";

                String format;
                // These hex color codes fill {3} and {6}; Female gets one color and any other
                // gender gets the other.
                String from = SenderGender == Gender.Female ? "FF58DF" : "66B2FD";
                String to = ReceiverGender == Gender.Female ? "FF58DF" : "66B2FD";


                // The placeholders are {0} prefix, {1} escaped sender name, {2} SenderId, {3}
                // sender color, {4} escaped receiver name, {5} ReceiverId, {6} receiver color and
                // {7} content. The branch order matters: a missing sender wins over every other
                // case, a missing receiver means a public channel, and only whispers reach the
                // directed formats.
                if (string.IsNullOrEmpty(SenderName))
                {
                    // System
                    format = "[-]{0}{7}";
                }
                else if (string.IsNullOrEmpty(ReceiverName))
                {
                    // The VIP sprite name ends in the level; for example, level 3 gives
                    // "common_vip_sprite_a3".
                    if (LocalPlayer.IsVipOpen()) //add icon only when is vip
                    {
                        // With vip rank, without TO
                        format = "[-]{0}[common_vip_sprite_a" + SenderVipLevel + "][^{3}][@{1} Player_{2}][-]:{7}";
                    }
                    else
                    {
                        // without vip rank, without TO
                        format = "[-]{0}[^{3}][@{1} Player_{2}][-]:{7}";
                    }
                }
                else if (ReceiverId == LocalPlayer.GetInstance().GetRoleId())
                {
                    // without vip rank, With TO to you
                    format = "[-]{0}[^{3}][@{1} Player_{2}][-]" + chatPrefix.to + chatPrefix.you + chatPrefix.speak + "{7}";
                }
                else if (SenderId == LocalPlayer.GetInstance().GetRoleId())
                {
                    // You to A
                    format = "[-]{0}" + chatPrefix.you + chatPrefix.to + "[^{6}][@{4} Player_{5}][-]" + chatPrefix.speak + "{7}";
                }
                else
                {
                    // normal formt B to A                
                    format = "[-]{0}[^{3}][@{1} Player_{2}][-]" + chatPrefix.to + "[^{6}][@{4} Player_{5}][-]" + chatPrefix.speak + "{7}";
                }

                String content;
                // A voice message gets a voice tag that carries the channel number, length and
                // file name, followed by the rounded-up seconds. For example, 2300 gives
                // Math.Ceiling(2.3) = 3, shown as "3s " before the text.
                if (voice_length > 0)
                {
                    // create voice
                    var link = Array.Find(emoticonConfig.voices, IsVoiceMatch);
            
                    content = "[#" + link.voiceOnPause + " Voice_" + (int)Channel + "_" + voice_length + "_" + VoiceFile + "]" + Math.Ceiling(voice_length / 1000D) + "s " + Content;
                }
                else
                {
                    content = Content;
                }

                // Names are escaped but content is not, so link tags built in the constructor,
                // such as the faction apply link, stay active.
                showMsg = string.Format(format, rank, FormatEmoticon(SenderName), SenderId, from, FormatEmoticon(ReceiverName), ReceiverId, to, content, Time);
            }

            return showMsg;
        }

        /// <summary>
        /// Match predicate for Array.Find: the first VoiceLink whose inclusive min_length to
        /// max_length range holds voice_length supplies the voice icon.
        /// </summary>
        bool IsVoiceMatch(VoiceLink voice)
        {
            return voice_length >= voice.min_length && voice_length <= voice.max_length;
        }
    }
}
