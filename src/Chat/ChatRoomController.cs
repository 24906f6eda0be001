using UnityEngine;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using App;
using Inventory;
using Chat;
using Data;
using App.Avatars;

namespace Chat
{
	public class ChatRoomController : UIControllerBase
	{
		private UIChatRoot mCtl;

		public ChatRoomController(string i)
			: base(i)
		{
			// Handlers are registered at construction, before any chat root exists, so each one
			// checks mCtl for null and drops events until SetChatRoot supplies a view.
			ChatEventHub.AddListener(this.OnMessageReceived);
			ChatEventHub.AddListener(this.OnContentChanged);
			ChatEventHub.AddVoiceStatusListener(this.OnVoiceStatusChanged);
		}

		private void OnVoiceStatusChanged()
		{
			if (this.mCtl != null)
			{
				this.mCtl.UploadVoiceStatus(false);
			}
		}

		private void OnContentChanged()
		{
			if (this.mCtl != null)
			{
				this.mCtl.RefreshContent();
			}
		}

		private void OnMessageReceived(ChatMessage i)
		{
			if (this.mCtl != null)
			{
				this.mCtl.AppendMessage(i);
			}
		}

		public void SetInputText(string i)
		{
			if (this.mCtl != null)
			{
				this.mCtl.SetInputText(i);
			}
		}

		/// <summary>
		/// The chat window opens once loaded.
		/// </summary>
		public override System.Collections.IEnumerator LoadView()
		{
			yield return UIComponentLoader.GetInstance().Load(typeof(UIChatRoot));
			this.ShowChatDialog(Season.Spring);
		}

		/// <summary>
		/// Says the text in the channel: a whisper to the role named toName, the club, one of the horns,
		/// or else the room the player is in (the hall's or a wait room's). An empty line is not sent.
		/// </summary>
		public void SendChat(ChatChannel channel, string toName, string text)
		{
			if (text == null || text.Trim().Length == 0)
			{
				return;
			}
			switch (channel)
			{
				case ChatChannel.whisper:
					RequestSender.SendPrivateChat(toName, text);
					break;
				case ChatChannel.club:
					RequestSender.SendFactionChat(text);
					break;
				case ChatChannel.smallhorn:
					RequestSender.SendSmallSpeaker(text);
					break;
				case ChatChannel.bighorn:
					RequestSender.SendHugeSpeakerText(text, false);
					break;
				case ChatChannel.luxuryhorn:
					RequestSender.SendHugeSpeakerText(text, true);
					break;
				default:
					RequestSender.SendRoomChat(text);
					break;
			}
		}

		/// <summary>
		/// Opens the chat window on the given channel, as a horn's use does.
		/// </summary>
		public void ShowChatDialog(Season i, ChatChannel channel)
		{
			this.ShowChatDialog(i);
			if (this.mCtl != null)
			{
				this.mCtl.Channel = channel;
			}
		}

		public void EndRecording()
		{
			if (this.mCtl == null)
			{
				return;
			}
			this.mCtl.ForceEndRecord();
		}

		public void ShowChatDialog(Season i)
		{
			if (this.mCtl == null)
			{
				return;
			}
			this.mCtl.ShowDialog(i);
			// Joining a wait room forces the WaitRoom channel; leaving one drops a stale WaitRoom
			// channel back to World, while any other channel the player picked is kept.
			if (GameWorld.GetWorldHost().GetWorldType() == Metadata.WorldType.WaitRoom)
			{
				this.mCtl.Channel = ChatChannel.WaitRoom;
			}
			else if (this.mCtl.Channel == ChatChannel.WaitRoom)
			{
				this.mCtl.Channel = ChatChannel.World;
			}
		}

		/// <summary>
		/// hasView follows whether a view is attached; passing null detaches it and deactivates
		/// the controller.
		/// </summary>
		public void SetChatRoot(UIChatRoot i)
		{
			this.mCtl = i;
			if (this.mCtl == null)
			{
				this.hasView = false;
			}
			else
			{
				this.hasView = true;
			}
		}

		public void ShowOfflineState()
		{
			if (null == this.mCtl)
			{
				return;
			}
			this.mCtl.UIShowLogic4Offline();
		}

		/// <summary>
		/// Removes the same three handlers added in the constructor; without this the hub keeps
		/// calling into this controller.
		/// </summary>
		public override void UnregisterEvents()
		{
			ChatEventHub.RemoveListener(this.OnMessageReceived);
			ChatEventHub.RemoveListener(this.OnContentChanged);
			ChatEventHub.RemoveVoiceStatusListener(this.OnVoiceStatusChanged);
		}
	}
}
