/*
 * Turns client actions on stages, factions, chat, rings, invitations, tasks, music, scores and
 * rooms into LANRAREL messages. The methods keep no state between calls: each builds a new message
 * from its arguments, often adds the local role id, and sends it at once. Most room actions share
 * the RoomOperate message. In it, an oper code picks the action, argument1 carries a number, and
 * argument3 carries text or values marshalled through an OctetsStream. Several short overloads
 * only fill defaults, such as an empty password, a zero target role or null filters, and forward
 * to a fuller method.
 */
using System.Collections.Generic;
using App.Avatars;
using Chat;
using Data;
using Metadata;
using UnityEngine;
using Logger = App.Avatars.Logger;

namespace Inventory
{
	/// <summary>
	/// Static entry points for client-to-server requests. Each method builds one LANRAREL message and
	/// hands it to CommandSender.Send. Most of them stamp the local player's role id, read through
	/// LocalPlayer.GetInstance().GetRoleId(), as the sender.
	/// </summary>
	internal static class RequestSender
	{
		/// <summary>
		/// The bool goes out as an sbyte flag, 1 for true and 0 for false; SendSelectStage carries
		/// the same choice through RoomOperate instead.
		/// </summary>
		public static void SendStageSelect(int stageId, bool isMultiStage)
		{
			CommandSender.Send(new LANRAREL.StageSelect
			{
				isMultiStage = (sbyte)(isMultiStage ? 1 : 0),
				stageid = stageId
			});
		}

		public static void SendStageObtainNotDrawReward()
		{
			LANRAREL.StageObtainNotDrawReward stageObtainNotDrawReward = new LANRAREL.StageObtainNotDrawReward();
			CommandSender.Send(stageObtainNotDrawReward);
		}

		/// <summary>
		/// number is narrowed to a byte, so in the default unchecked context a value of 300 arrives
		/// as 44.
		/// </summary>
		public static void SendStageAddPoint(int itemId, int number)
		{
			CommandSender.Send(new LANRAREL.StageAddPoint
			{
				itemid = itemId,
				number = (byte)number
			});
		}

		public static void SendStarReward(SubChapterTemplate.BadgeType badgeType, int starCount)
		{
			LANRAREL.StageObtainStarReward stageObtainStarReward = new LANRAREL.StageObtainStarReward();
			stageObtainStarReward.reward_star_num = starCount;
			stageObtainStarReward.star_type = (byte)badgeType;
			// The badge type is reduced modulo 3 after the byte cast, so a badge value of 4 is
			// sent as 1 and a value of 3 as 0.
			stageObtainStarReward.star_type %= 3;
			CommandSender.Send(stageObtainStarReward);
		}

		public static void SendFactionListByServer(int page, int pageCount, int serverId)
		{
			// The page goes out 1-based, so a caller's page 0 is sent as 1; SendFactionListPage
			// sends its page unchanged.
			CommandSender.Send(new LANRAREL.FactionList
			{
				page = page + 1,
				pagecount = pageCount,
				server_id = serverId,
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public static void SendFactionCreate(string factionName, string simpleName, string[] titles)
		{
			LANRAREL.FactionCreate factionCreate = new LANRAREL.FactionCreate();
			factionCreate.roleid = LocalPlayer.GetInstance().GetRoleId();
			factionCreate.faction_officer_title_vec = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.GFactionOfficerTitle>();
			// titles must be non-null. Blank entries are skipped but keep their slot, because
			// title_index is the array position plus one; titles A, empty and C produce indices 1
			// and 3.
			for (int i = 0; i < titles.Length; i++)
			{
				if (!string.IsNullOrEmpty(titles[i]))
				{
					factionCreate.faction_officer_title_vec.Add(new LANRAREL.Rpcdata.GFactionOfficerTitle
					{
						title_index = (byte)(i + 1),
						title_str = new LANRAREL.Common.Octets(titles[i])
					});
				}
			}
			factionCreate.factionname = new LANRAREL.Common.Octets(factionName);
			factionCreate.factionsimplename = new LANRAREL.Common.Octets(simpleName);
			CommandSender.Send(factionCreate);
		}

		/// <summary>
		/// onlyBasic becomes 1 or 0 here; SendFactionInfo takes the raw sbyte instead.
		/// </summary>
		public static void SendFactionInfoBasic(long factionId, bool onlyBasic)
		{
			CommandSender.Send(new LANRAREL.FactionInfo
			{
				factionid = factionId,
				only_basic = (sbyte)(onlyBasic ? 1 : 0),
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public static void SendFactionContribute(int contribution)
		{
			CommandSender.Send(new LANRAREL.FactionContribute
			{
				contribute = contribution
			});
		}

		/// <summary>
		/// Markup is stripped before the text is wrapped in Octets; SendFactionNotice sends the
		/// same message without stripping.
		/// </summary>
		public static void SendFactionAnnounce(string announcement)
		{
			CommandSender.Send(new LANRAREL.FactionAnnounce
			{
				announce = new LANRAREL.Common.Octets(TextFilter.StripMarkup(announcement)),
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		/// <summary>
		/// Strips markup, then forwards to SendHugeSpeaker with SpeakerType.c when isSpecial is
		/// true and SpeakerType.b otherwise.
		/// </summary>
		public static void SendHugeSpeakerText(string text, bool isSpecial)
		{
			text = TextFilter.StripMarkup(text);
			RequestSender.SendHugeSpeaker(text, (!isSpecial) ? SpeakerType.b : SpeakerType.c);
		}

		/// <summary>
		/// Each title_index is the ClubTitle value cast to a byte. Entries follow the dictionary's
		/// enumeration order, and this message gets no role id.
		/// </summary>
		public static void SendFactionTitleNames(Dictionary<ClubTitle, string> titleNames)
		{
			LANRAREL.FactionModifyTitleName factionModifyTitleName = new LANRAREL.FactionModifyTitleName();
			factionModifyTitleName.faction_officer_title_vec = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.GFactionOfficerTitle>();
			foreach (KeyValuePair<ClubTitle, string> keyValuePair in titleNames)
			{
				factionModifyTitleName.faction_officer_title_vec.Add(new LANRAREL.Rpcdata.GFactionOfficerTitle
				{
					title_index = (byte)keyValuePair.Key,
					title_str = new LANRAREL.Common.Octets(keyValuePair.Value)
				});
			}
			CommandSender.Send(factionModifyTitleName);
		}

		public static void SendFactionRename(string newName, string newSimpleName)
		{
			CommandSender.Send(new LANRAREL.FactionModifyName
			{
				new_faction_name = new LANRAREL.Common.Octets(newName),
				new_faction_simplename = new LANRAREL.Common.Octets(newSimpleName)
			});
		}

		public static void SendFactionSignIn()
		{
			CommandSender.Send(new LANRAREL.FactionSignIn
			{
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public static void SendFactionQuery(string factionName, int pageCount, int serverId)
		{
			CommandSender.Send(new LANRAREL.FactionQuery
			{
				factionname = new LANRAREL.Common.Octets(factionName),
				pagecount = pageCount,
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				serverid = serverId
			});
		}

		public static void SendFactionTopRankAward()
		{
			CommandSender.Send(new LANRAREL.FactionTopRankAward
			{
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public static void SendFactionRecommend(long recommendRoleId)
		{
			CommandSender.Send(new LANRAREL.FactionRecommend
			{
				recommend_roleid = recommendRoleId,
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public static void SendFactionFormerNameRequest(long factionId)
		{
			Debug.Log("Send Former Name Request for " + factionId);
			CommandSender.Send(new LANRAREL.GetFactionFormerName
			{
				faction_id = factionId,
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		/// <summary>
		/// chat_type 1 goes with plain content; the WithTimeout variants send chat_type 2 plus a
		/// token_timeout flag.
		/// </summary>
		public static void SendRoomChat(string content)
		{
			CommandSender.Send(new LANRAREL.MessagePostRoom
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				chat_type = 1,
				content = new LANRAREL.Common.Octets(content)
			});
		}

		/// <summary>
		/// Null or empty content is sent as an empty Octets rather than being wrapped; timeout
		/// becomes 1 or 0.
		/// </summary>
		public static void SendRoomChatWithTimeout(bool timeout, string content)
		{
			CommandSender.Send(new LANRAREL.MessagePostRoom
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				chat_type = 2,
				content = ((!string.IsNullOrEmpty(content)) ? new LANRAREL.Common.Octets(content) : new LANRAREL.Common.Octets()),
				token_timeout = (sbyte)((!timeout) ? 0 : 1)
			});
		}

		public static void SendPrivateChat(string toName, string content)
		{
			CommandSender.Send(new LANRAREL.MessagePostChat
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				chat_type = 1,
				toname = new LANRAREL.Common.Octets(toName),
				content = new LANRAREL.Common.Octets(content)
			});
		}

		/// <summary>
		/// Same fields as SendPrivateChat but with chat_type 2 and the timeout flag. The flag is
		/// logged together with the recipient name before sending.
		/// </summary>
		public static void SendPrivateChatWithTimeout(string toName, bool timeout, string content)
		{
			LANRAREL.MessagePostChat messagePostChat = new LANRAREL.MessagePostChat();
			messagePostChat.roleid = LocalPlayer.GetInstance().GetRoleId();
			messagePostChat.chat_type = 2;
			messagePostChat.toname = new LANRAREL.Common.Octets(toName);
			messagePostChat.content = ((!string.IsNullOrEmpty(content)) ? new LANRAREL.Common.Octets(content) : new LANRAREL.Common.Octets());
			messagePostChat.token_timeout = (sbyte)((!timeout) ? 0 : 1);
			Debug.Log(string.Concat(new object[]
			{
				"Name=",
				toName,
				"   Timeout=",
				messagePostChat.token_timeout
			}));
			CommandSender.Send(messagePostChat);
		}

		/// <summary>
		/// speakerType is sent as its int value; content is not stripped of markup here, unlike in
		/// SendHugeSpeakerText.
		/// </summary>
		public static void SendHugeSpeaker(string content, SpeakerType speakerType)
		{
			CommandSender.Send(new LANRAREL.MessagePostHugeSpeaker
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				chat_type = 1,
				content = new LANRAREL.Common.Octets(content),
				speaker_type = (int)speakerType
			});
		}

		/// <summary>
		/// Combines the speaker type with the chat_type 2 timeout form used by the other
		/// WithTimeout methods, including the empty-Octets case for empty content.
		/// </summary>
		public static void SendHugeSpeakerWithTimeout(bool timeout, SpeakerType speakerType, string content)
		{
			CommandSender.Send(new LANRAREL.MessagePostHugeSpeaker
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				chat_type = 2,
				content = ((!string.IsNullOrEmpty(content)) ? new LANRAREL.Common.Octets(content) : new LANRAREL.Common.Octets()),
				speaker_type = (int)speakerType,
				token_timeout = (sbyte)((!timeout) ? 0 : 1)
			});
		}

		public static void SendSmallSpeaker(string content)
		{
			CommandSender.Send(new LANRAREL.MessagePostSmallSpeaker
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				content = new LANRAREL.Common.Octets(content)
			});
		}

		public static void SendFactionChat(string content)
		{
			CommandSender.Send(new LANRAREL.MessagePostFaction
			{
				chat_type = 1,
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				content = new LANRAREL.Common.Octets(content)
			});
		}

		public static void SendFactionChatWithTimeout(bool timeout, string content)
		{
			CommandSender.Send(new LANRAREL.MessagePostFaction
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				chat_type = 2,
				content = ((!string.IsNullOrEmpty(content)) ? new LANRAREL.Common.Octets(content) : new LANRAREL.Common.Octets()),
				token_timeout = (sbyte)((!timeout) ? 0 : 1)
			});
		}

		/// <summary>
		/// Unlike SendFactionCreate, this message carries no officer title vector.
		/// </summary>
		public static void SendFactionCreateWithSimpleName(string factionName, string simpleName)
		{
			Debug.Log("FactionCreate");
			CommandSender.Send(new LANRAREL.FactionCreate
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				factionname = new LANRAREL.Common.Octets(factionName),
				factionsimplename = new LANRAREL.Common.Octets(simpleName)
			});
		}

		public static void SendFactionInfo(long factionId, sbyte onlyBasic)
		{
			Debug.Log("FactionInfo");
			CommandSender.Send(new LANRAREL.FactionInfo
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				factionid = factionId,
				only_basic = onlyBasic
			});
		}

		/// <summary>
		/// The page is passed through as given and no server id is set, unlike
		/// SendFactionListByServer.
		/// </summary>
		public static void SendFactionListPage(int page, int pageCount)
		{
			Debug.Log("FactionList");
			CommandSender.Send(new LANRAREL.FactionList
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				page = page,
				pagecount = pageCount
			});
		}

		/// <summary>
		/// flag and targetRoleId pass through unchanged; SendFactionApplyDefault fills the target
		/// with 0.
		/// </summary>
		public static void SendFactionApply(long factionId, sbyte flag, long targetRoleId)
		{
			Debug.Log("FactionApply");
			CommandSender.Send(new LANRAREL.FactionApply
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				flag = flag,
				factionid = factionId,
				target_roleid = targetRoleId
			});
		}

		public static void SendFactionApplyDefault(long factionId, sbyte flag)
		{
			RequestSender.SendFactionApply(factionId, flag, 0L);
		}

		public static void SendFactionEx()
		{
			Debug.Log("FactionEx");
			CommandSender.Send(new LANRAREL.FactionEx
			{
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public static void SendRoleFactionEx()
		{
			Debug.Log("RoleFactionEx");
			CommandSender.Send(new LANRAREL.RoleFactionEx
			{
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public static void SendFactionInvite(long invitee, string inviteeName, sbyte flag)
		{
			Debug.Log("FactionInvite");
			CommandSender.Send(new LANRAREL.FactionInvite
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				invitee = invitee,
				inviteename = new LANRAREL.Common.Octets(inviteeName),
				flag = flag
			});
		}

		public static void SendFactionLeave()
		{
			Debug.Log("FactionLeave");
			CommandSender.Send(new LANRAREL.FactionLeave
			{
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public static void SendFactionDismiss()
		{
			Debug.Log("FactionDismiss");
			CommandSender.Send(new LANRAREL.FactionDismiss
			{
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		/// <summary>
		/// title is sent as the raw sbyte the caller gives.
		/// </summary>
		public static void SendFactionAppoint(long candidate, sbyte title)
		{
			Debug.Log("FactionAppoint");
			CommandSender.Send(new LANRAREL.FactionAppoint
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				candidate = candidate,
				title = title
			});
		}

		public static void SendFactionExpel(long expellee)
		{
			Debug.Log("FactionExpel");
			CommandSender.Send(new LANRAREL.FactionExpel
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				expellee = expellee
			});
		}

		public static void SendFactionAbdicate(sbyte flag, long abdicateId)
		{
			Debug.Log("FactionAbdicate");
			CommandSender.Send(new LANRAREL.FactionAbdicate
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				flag = flag,
				abdicate_id = abdicateId
			});
		}

		/// <summary>
		/// Sends the announcement text as it is; SendFactionAnnounce strips markup first.
		/// </summary>
		public static void SendFactionNotice(string announcement)
		{
			Debug.Log("FactionAnnounce");
			CommandSender.Send(new LANRAREL.FactionAnnounce
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				announce = new LANRAREL.Common.Octets(announcement)
			});
		}

		public static void SendFactionUpgrade()
		{
			Debug.Log("FactionUpgrade");
			CommandSender.Send(new LANRAREL.FactionUpgrade
			{
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		/// <summary>
		/// The ring messages in this group carry no fields except the active_level set by
		/// SendRingActivate.
		/// </summary>
		public static void SendRingUpgrade()
		{
			Logger.Info("RingUpgrade", new object[0]);
			LANRAREL.RingUpgrade gnetobject = new LANRAREL.RingUpgrade();
			CommandSender.Send(gnetobject);
		}

		public static void SendRingActivate(short activeLevel)
		{
			Logger.Info("RingActivate", new object[0]);
			CommandSender.Send(new LANRAREL.RingActivate
			{
				active_level = activeLevel
			});
		}

		public static void SendRingAbandon()
		{
			Logger.Info("RingAbandon", new object[0]);
			LANRAREL.RingAbandon gnetobject = new LANRAREL.RingAbandon();
			CommandSender.Send(gnetobject);
		}

		public static void SendRingKeep()
		{
			Logger.Info("RingKeep", new object[0]);
			LANRAREL.RingKeep gnetobject = new LANRAREL.RingKeep();
			CommandSender.Send(gnetobject);
		}

		/// <summary>
		/// The local role goes in as the inviter and the caller names the invitee.
		/// </summary>
		public static void SendRoomInvite(long invitee)
		{
			Logger.Info("RoomInvite", new object[0]);
			CommandSender.Send(new LANRAREL.RoomInvite
			{
				invitee = invitee,
				inviter = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		/// <summary>
		/// InvitationType is sent as its int value with the local role as inviter; the same three
		/// values are logged first.
		/// </summary>
		public static void SendInvitation(long invitee, InvitationType invitationType)
		{
			Debug.Log(string.Format("InvationPost,type:{0}\ninvitee:{1}\ninviter:{2}", invitationType, invitee, LocalPlayer.GetInstance().GetRoleId()));
			CommandSender.Send(new LANRAREL.InvationPost
			{
				itype = (int)invitationType,
				invitee = invitee,
				inviter = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public static void SendInvitationWithData(long invitee, InvitationType invitationType, int data)
		{
			Logger.Info(string.Format("InvationPost,type:{0}\ninvitee:{1}\ninviter:{2},\ndata:{3}", new object[]
			{
				invitationType,
				invitee,
				LocalPlayer.GetInstance().GetRoleId(),
				data
			}), new object[0]);
			// data is marshalled into a fresh OctetsStream, and that stream becomes the message's
			// data payload.
			LANRAREL.InvationPost invationPost = new LANRAREL.InvationPost();
			invationPost.itype = (int)invitationType;
			invationPost.invitee = invitee;
			invationPost.inviter = LocalPlayer.GetInstance().GetRoleId();
			LANRAREL.Common.OctetsStream octetsStream = new LANRAREL.Common.OctetsStream();
			invationPost.data = octetsStream.marshal(data);
			CommandSender.Send(invationPost);
		}

		/// <summary>
		/// Mirror of SendInvitation: the caller names the inviter, the local role is filled in as
		/// invitee, and ack goes out as its int value.
		/// </summary>
		public static void SendInvitationAck(long inviter, int inviteId, InvitationType invitationType, Chat.Version ack)
		{
			Debug.Log(string.Format("InvationAck,type:{0}\nack:{3}\ninviteid:{4}\ninvitee:{1}\ninviter:{2}\n", new object[]
			{
				invitationType,
				inviter,
				LocalPlayer.GetInstance().GetRoleId(),
				ack,
				inviteId
			}));
			CommandSender.Send(new LANRAREL.InvationAck
			{
				ack = (int)ack,
				inviteid = inviteId,
				itype = (int)invitationType,
				inviter = inviter,
				invitee = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public static void SendInvitationAckWithData(long inviter, int inviteId, InvitationType invitationType, Chat.Version ack, int data)
		{
			Logger.Info(string.Format("InvationAck,type:{0}\nack:{3}\ninviteid:{4}\ninvitee:{1}\ninviter:{2}\n", new object[]
			{
				invitationType,
				inviter,
				LocalPlayer.GetInstance().GetRoleId(),
				ack,
				inviteId
			}), new object[0]);
			LANRAREL.InvationAck invationAck = new LANRAREL.InvationAck();
			invationAck.ack = (int)ack;
			invationAck.inviteid = inviteId;
			invationAck.itype = (int)invitationType;
			invationAck.inviter = inviter;
			invationAck.invitee = LocalPlayer.GetInstance().GetRoleId();
			// The int data is marshalled into its own stream, as in SendInvitationWithData.
			LANRAREL.Common.OctetsStream octetsStream = new LANRAREL.Common.OctetsStream();
			invationAck.data = octetsStream.marshal(data);
			CommandSender.Send(invationAck);
		}

		/// <summary>
		/// inviteType is narrowed to sbyte; gender, dance mode and the range fields pass through
		/// unchanged.
		/// </summary>
		public static void SendInviteRoleList(sbyte gender, int danceMode, int rangeStart, int number, Stance inviteType)
		{
			Logger.Info("InviteRoleList invite type = {0} danceMode = {1}", new object[]
			{
				inviteType,
				danceMode
			});
			CommandSender.Send(new LANRAREL.InviteRoleList
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				gender = gender,
				dance_mode = danceMode,
				range_start = rangeStart,
				number = number,
				invite_type = (sbyte)inviteType
			});
		}

		/// <summary>
		/// The task requests send only the task id, with no role id.
		/// </summary>
		public static void SendObtainTask(int taskId)
		{
			CommandSender.Send(new LANRAREL.ObtainTask
			{
				taskid = taskId
			});
		}

		public static void SendDeleteTask(int taskId)
		{
			CommandSender.Send(new LANRAREL.DeleteTask
			{
				taskid = taskId
			});
		}

		public static void SendObtainTaskReward(int taskId)
		{
			CommandSender.Send(new LANRAREL.ObtainTaskReward
			{
				taskid = taskId
			});
		}

		public static void SendOpenInterface(int interfaceId)
		{
			CommandSender.Send(new LANRAREL.OpenInterface
			{
				interfaceid = interfaceId
			});
		}

		/// <summary>
		/// oper 5 carries musicId in argument1. argument3 is a stream holding value first and extra
		/// second, and changing this order changes the bytes sent.
		/// </summary>
		public static void SendChooseMusic(int musicId, long value, int extra)
		{
			Logger.Info("ChooseMusic", new object[0]);
			LANRAREL.RoomOperate roomOperate = new LANRAREL.RoomOperate();
			roomOperate.oper = 5;
			roomOperate.argument1 = musicId;
			LANRAREL.Common.OctetsStream octetsStream = new LANRAREL.Common.OctetsStream();
			octetsStream.marshal(value);
			octetsStream.marshal(extra);
			roomOperate.argument3 = octetsStream;
			CommandSender.Send(roomOperate);
		}

		public static void SendMusicCollectionAdd(int musicId)
		{
			Logger.Info("MusicCollectionAdd", new object[0]);
			CommandSender.Send(new LANRAREL.MusicCollectionAdd
			{
				musicid = musicId
			});
		}

		public static void SendMusicCollectionGet()
		{
			Logger.Info("MusicCollectionGet", new object[0]);
			LANRAREL.MusicCollectionGet gnetobject = new LANRAREL.MusicCollectionGet();
			CommandSender.Send(gnetobject);
		}

		/// <summary>
		/// Wraps the single id in a one-element IntVector.
		/// </summary>
		public static void SendMusicCollectionRemove(int musicId)
		{
			Logger.Info("MusicCollectionRemove", new object[0]);
			LANRAREL.MusicCollectionRemove musicCollectionRemove = new LANRAREL.MusicCollectionRemove();
			LANRAREL.Common.IntVector intVector = new LANRAREL.Common.IntVector();
			intVector.Add(musicId);
			musicCollectionRemove.musicids = intVector;
			CommandSender.Send(musicCollectionRemove);
		}

		/// <summary>
		/// musicId goes into the mp3id field together with the dance mode; no role id is set.
		/// </summary>
		public static void SendDanceScoreRecord(int musicId, int danceMode)
		{
			Logger.Info("GetDanceScoreRecord", new object[0]);
			CommandSender.Send(new LANRAREL.GetDanceScoreRecord
			{
				mp3id = musicId,
				dance_mode = danceMode
			});
		}

		public static void SendAllDanceScoreRecords()
		{
			Logger.Info("GetAllDanceScoreRecord", new object[0]);
			LANRAREL.GetAllDanceScoreRecord gnetobject = new LANRAREL.GetAllDanceScoreRecord();
			CommandSender.Send(gnetobject);
		}

		/// <summary>
		/// Unlike SendDanceScoreRecord, this request adds the local role id.
		/// </summary>
		public static void SendMusicTopDancers(int musicId, int danceMode)
		{
			Logger.Info("GetMusicTopDancers", new object[0]);
			CommandSender.Send(new LANRAREL.GetServerMusicTopDancers
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				mp3id = musicId,
				dance_mode = danceMode
			});
		}

		public static void SendStarPunish()
		{
			LANRAREL.StarPunish gnetobject = new LANRAREL.StarPunish();
			CommandSender.Send(gnetobject);
		}

		/// <summary>
		/// A null filter leaves its rule type, category and subcategory fields at the message
		/// defaults; secondFilter fills the fields ending in 2.
		/// </summary>
		public static void SendRoomListQuery(int hall, int rangeStart, int rangeEnd, byte inIdle, RoomRuleFilter filter, RoomRuleFilter secondFilter)
		{
			LANRAREL.GetRoomList getRoomList = new LANRAREL.GetRoomList();
			getRoomList.hall = hall;
			getRoomList.roleid = LocalPlayer.GetInstance().GetRoleId();
			getRoomList.rangestart = rangeStart;
			getRoomList.rangeend = rangeEnd;
			getRoomList.inidle = inIdle;
			if (filter != null)
			{
				getRoomList.ruletype = filter.ruleType;
				getRoomList.category = filter.category;
				getRoomList.subcategory = filter.subcategory;
			}
			if (secondFilter != null)
			{
				getRoomList.ruletype2 = secondFilter.ruleType;
				getRoomList.category2 = secondFilter.category;
				getRoomList.subcategory2 = secondFilter.subcategory;
			}
			CommandSender.Send(getRoomList);
		}

		/// <summary>
		/// Forwards with both filters null.
		/// </summary>
		public static void SendRoomListQueryDefault(int hall, int rangeStart, int rangeEnd, byte inIdle, int unused)
		{
			RequestSender.SendRoomListQuery(hall, rangeStart, rangeEnd, inIdle, null, null);
		}

		public static void SendRoomListStub(int hall, int rangeStart, int rangeEnd)
		{
		}

		/// <summary>
		/// Forwards with an empty string as the password.
		/// </summary>
		public static void SendRoomEnterWithoutPassword(int roomId)
		{
			RequestSender.SendRoomEnter(roomId, string.Empty);
		}

		public static void SendRoomEnter(int roomId, string password)
		{
			CommandSender.Send(new LANRAREL.RoomEnter
			{
				roomid = roomId,
				password = new LANRAREL.Common.Octets(password)
			});
		}

		public static void SendRoomRandomEnter(int hallId)
		{
			CommandSender.Send(new LANRAREL.RoomRandomEnter
			{
				hallid = hallId
			});
		}

		public static void SendRoomCreateAuto(string roomName, string password, int scene, int hallId, int stageId, Zone roomType)
		{
			// A password is generated only when the config item exists and lists tasks_accepted,
			// and the caller gave no password. Otherwise the caller's password is sent as it is.
			AutoPasswordRoomCondition autoPasswordRoomCondition = Config.Item<AutoPasswordRoomCondition>();
			if (autoPasswordRoomCondition != null)
			{
				if (autoPasswordRoomCondition.tasks_accepted != null && autoPasswordRoomCondition.tasks_accepted.Length > 0)
				{
					if (string.IsNullOrEmpty(password))
					{
						// The scan looks for a registry task whose GetState() is Element.Earth and whose
						// GetId() appears in tasks_accepted. On the first match the password is set.
						foreach (KeyValuePair<int, TaskEntry> keyValuePair in TaskRegistry.GetInstance().GetTasks())
						{
							// Checked at the start of each pass, so the task scan stops once a
							// password has been set.
							if (!string.IsNullOrEmpty(password))
							{
								break;
							}
							if (keyValuePair.Value.GetState() == Element.Earth)
							{
								int[] tasks_accepted = autoPasswordRoomCondition.tasks_accepted;
								for (int l = 0; l < tasks_accepted.Length; l++)
								{
									if (keyValuePair.Value.GetId() == tasks_accepted[l])
									{
										// The generated password is Environment.TickCount,
										// milliseconds since system start, as text. The inner
										// break leaves the id loop, and the check above then ends
										// the task loop.
										password = System.Environment.TickCount.ToString();
										break;
									}
								}
							}
						}
					}
				}
			}
			CommandSender.Send(new LANRAREL.RoomCreate
			{
				roompassword = new LANRAREL.Common.Octets(password),
				roomscene = scene,
				hallid = hallId,
				stageid = stageId,
				roomtype = (int)roomType
			});
		}

		/// <summary>
		/// Fixed roomscene 0 and roomtype 1 with an item id and no stage id; SendRoomCreateSpecial
		/// differs only by roomtype 4.
		/// </summary>
		public static void SendRoomCreateStandard(string password, int hallId, int itemId)
		{
			CommandSender.Send(new LANRAREL.RoomCreate
			{
				roompassword = new LANRAREL.Common.Octets(password),
				roomscene = 0,
				hallid = hallId,
				roomtype = 1,
				itemid = itemId
			});
		}

		public static void SendRoomCreateSpecial(string password, int hallId, int itemId)
		{
			CommandSender.Send(new LANRAREL.RoomCreate
			{
				roompassword = new LANRAREL.Common.Octets(password),
				roomscene = 0,
				hallid = hallId,
				roomtype = 4,
				itemid = itemId
			});
		}

		/// <summary>
		/// hall is sent as its int value and clientFlag is narrowed to sbyte.
		/// </summary>
		public static void SendGetRoomIdByLogicId(int logicId, Timing hall, Ownership clientFlag)
		{
			CommandSender.Send(new LANRAREL.GetRoomIDByLogicID
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				hall = (int)hall,
				logic_id = logicId,
				client_flag = (sbyte)clientFlag
			});
		}

		public static void SendGetLogicIdByRoomId(int roomId)
		{
			Logger.Info("GetRoomLogicIDByID", new object[0]);
			CommandSender.Send(new LANRAREL.GetRoomLogicIDByID
			{
				roleid = LocalPlayer.GetInstance().GetRoleId(),
				room_id = roomId
			});
		}

		public static void SendSelectRole(long roleId, int lineId)
		{
			// The message comes from Protocol.Create with a numeric type code, and the cast throws
			// InvalidCastException if that object is not a SelectRole.
			LANRAREL.SelectRole selectRole = (LANRAREL.SelectRole)LANRAREL.IO.Protocol.Create(70);
			selectRole.roleid = roleId;
			selectRole.lineid = lineId;
			CommandSender.Send(selectRole);
		}

		public static void SendRoomBriefInfo(int roomId)
		{
			CommandSender.Send(new LANRAREL.GetRoomBriefInfo
			{
				roomid = roomId
			});
		}

		public static void SendRoomDetailInfo()
		{
			LANRAREL.RoomDetailInfo gnetobject = new LANRAREL.RoomDetailInfo();
			CommandSender.Send(gnetobject);
		}

		/// <summary>
		/// roleId here is the caller's argument, not the local role.
		/// </summary>
		public static void SendRoomMember(long roleId)
		{
			Logger.Info("RoomMember roleid = {0}", new object[]
			{
				roleId
			});
			CommandSender.Send(new LANRAREL.RoomMember
			{
				roleid = roleId
			});
		}

		/// <summary>
		/// oper 9 with the limit in argument1.
		/// </summary>
		public static void SendSetLookerLimit(int limit)
		{
			Logger.Info("SetLookerLimit", new object[0]);
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 9,
				argument1 = limit
			});
		}

		public static void SendSetRoomName(string roomName)
		{
			Logger.Info("SetRoomName", new object[0]);
			// oper 7 carries the name as Octets in argument3; SendSetRoomPassword uses oper 16 the
			// same way.
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 7,
				argument3 = new LANRAREL.Common.Octets(roomName)
			});
		}

		public static void SendSetRoomPassword(string password)
		{
			Logger.Info("SetRoomPassword", new object[0]);
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 16,
				argument3 = new LANRAREL.Common.Octets(password)
			});
		}

		public static void SendRoomReady()
		{
			Logger.Info("RoomReady", new object[0]);
			// oper 2 here and oper 3 in SendRoomCancelReady carry no arguments.
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 2
			});
		}

		public static void SendRoomCancelReady()
		{
			Logger.Info("RoomCancelReady", new object[0]);
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 3
			});
		}

		public static void SendRoomBegin(int argument)
		{
			Logger.Info("RoomBegin", new object[0]);
			// oper 4 with the caller's argument in argument1.
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 4,
				argument1 = argument
			});
		}

		public static void SendChooseScene(int sceneId)
		{
			Logger.Info("ChooseScene", new object[0]);
			// oper 10 with the scene id in argument1.
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 10,
				argument1 = sceneId
			});
		}

		public static void SendChooseMode(GameMode mode)
		{
			Logger.Info("ChooseMode", new object[0]);
			// oper 6 with the mode's int value in argument1.
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 6,
				argument1 = (int)mode
			});
		}

		public static void SendSwitchRoleType(Response roleType)
		{
			Logger.Info("SwitchRoleType", new object[0]);
			// oper 1 with the role type's int value in argument1.
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 1,
				argument1 = (int)roleType
			});
		}

		public static void SendSetTeam(Layer team)
		{
			Logger.Info("SetTeam", new object[0]);
			// oper 14 with the team's int value in argument1.
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 14,
				argument1 = (int)team
			});
		}

		public static void SendRoomLeave()
		{
			Logger.Info("RoomLeave", new object[0]);
			LANRAREL.RoomLeave gnetobject = new LANRAREL.RoomLeave();
			CommandSender.Send(gnetobject);
		}

		public static void SendAppointMaster(long roleId)
		{
			Logger.Info("AppointMaster", new object[0]);
			// The role id goes straight into argument1 here and in SendAppointLooker, while
			// SendDelPlayer and SendKickOut marshal it into argument3.
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 21,
				argument1 = roleId
			});
		}

		public static void SendAppointLooker(long roleId)
		{
			Logger.Info("AppointLooker", new object[0]);
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 22,
				argument1 = roleId
			});
		}

		public static void SendDelPlayer(long roleId)
		{
			Logger.Info("DelPlayer", new object[0]);
			// oper 13 marshals the role id into a new stream that becomes argument3; SendKickOut
			// does the same with oper 11.
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 13,
				argument3 = new LANRAREL.Common.OctetsStream().marshal(roleId)
			});
		}

		public static void SendKickOut(long roleId)
		{
			Logger.Info("KickOut", new object[0]);
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 11,
				argument3 = new LANRAREL.Common.OctetsStream().marshal(roleId)
			});
		}

		public static void SendCancelStage()
		{
			Logger.Info("CancelStage", new object[0]);
			// oper 28 carries no arguments.
			CommandSender.Send(new LANRAREL.RoomOperate
			{
				oper = 28
			});
		}

		public static void SendSelectStage(int stageId, bool isMultiStage, bool flag)
		{
			Logger.Info("SelectStage:" + stageId, new object[0]);
			LANRAREL.RoomOperate roomOperate = new LANRAREL.RoomOperate();
			roomOperate.oper = 27;
			roomOperate.argument1 = stageId;
			// argument2 is 1 for a multi stage and 0 otherwise.
			roomOperate.argument2 = ((!isMultiStage) ? 0 : 1);
			// argument3 is rebuilt as an OctetsStream over its current value, and the cast on the
			// next line marshals the flag onto it.
			roomOperate.argument3 = new LANRAREL.Common.OctetsStream(roomOperate.argument3);
			((LANRAREL.Common.OctetsStream)roomOperate.argument3).marshal(flag);
			CommandSender.Send(roomOperate);
		}
	}
}
