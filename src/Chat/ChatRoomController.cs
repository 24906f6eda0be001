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

		public override System.Collections.IEnumerator LoadView()
		{
			return UIComponentLoader.GetInstance().Load(typeof(UIChatRoot));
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
