/*
 * Defines list item types for rooms and room members, plus a controller for the room info dialog.
 * RoomInfoController registers a handler for protocol id 1411 when it is constructed. ShowRoomInfo
 * opens the dialog with the known brief and then sends GetRoomBriefInfo for that room;
 * OnRoomBriefInfo casts incoming messages to GetRoomBriefInfo_Re and refreshes the dialog with
 * them. The dialog must be handed over through SetRoomInfoDialog first: ShowRoomInfo returns early
 * without it, while HideRoomInfo and OnRoomBriefInfo use it directly.
 */
using System;
using System.Collections.Generic;
using App;
using Chat;
using App.Avatars;
using Framework;
using LANRAREL;
using LANRAREL.IO;
using LANRAREL.Rpcdata;
using UnityEngine;

namespace Data
{




    public class RoomRoleListItem : RefreshableGroup
    {

        public RoomRoleBriefInfo RoomRoleInfo;
    }

    /// <summary>
    /// A room of the wait hall's list.
    /// </summary>
    public class RoomListItem : RefreshableGroup
    {
        public RoomBrief Room;
    }

    public class RoomInfoController : UIControllerBase
    {

        /// <summary>
        /// The last room shown, kept so a later reply and UpdateWaitHallRoom refer to it.
        /// </summary>
        private RoomBrief roomBrief;

        private UIRoomInfoDlg roomInfoDlg;

        public RoomInfoController(string name) : base(name)
        {
            MessageDispatcher.AddProtocolHandler(name, 1411, MessageDispatcher.LargeLimit, new MessageDispatcher.ProtocolHandler(this.OnRoomBriefInfo));
        }

        public override System.Collections.IEnumerator LoadView()
        {
            return UIControllerProvider.GetWaitHallController().Load();
        }

        public void HideRoomInfo()
        {
            this.roomInfoDlg.Show(false);
        }

        public void OpenRoom(int logicId, int roomId)
        {
            // The brief holds only the two ids, so the dialog shows just those until a reply
            // refreshes it.
            this.roomBrief = new RoomBrief
            {
                Id = roomId,
                LogicId = logicId
            };
            this.ShowRoomInfo(this.roomBrief);
        }

        public void ShowRoomInfo(RoomBrief roomInfo)
        {
            // Stored before the null check, so the room is remembered even when no dialog exists
            // yet.
            this.roomBrief = roomInfo;
            if (this.roomInfoDlg == null)
            {
                return;
            }
            this.roomInfoDlg.DoModal();
            this.roomInfoDlg.RefreshRoomInfo(null, roomInfo);
            GetRoomBriefInfo request = new GetRoomBriefInfo();
            request.roomid = roomInfo.Id;
            CommandSender.Send(request);
        }

        public void SetRoomInfoDialog(UIRoomInfoDlg infoDlg)
        {
            this.roomInfoDlg = infoDlg;
        }

        public void UpdateWaitHallRoom()
        {
            UIControllerManager.GetUIController<WaitHallController>("UIWaitHallController").UpdateRoom(this.roomBrief);
        }

        private bool OnRoomBriefInfo(Protocol data)
        {
            GetRoomBriefInfo_Re response = data as GetRoomBriefInfo_Re;
            // Replies that arrive while the dialog is hidden are ignored.
            if (this.roomInfoDlg.IsShow())
            {
                this.roomInfoDlg.RefreshRoomInfo(response, this.roomBrief);
            }
            return false;
        }

        public void ShowPlayerMenu(RoomRoleListItem playerRole)
        {
            if (playerRole != null)
            {
                // A null argument does nothing; the role's gender value is cast to
                // Metadata.Gender.
                UIControllerProvider.GetPlayerMenuController().ShowPlayerMenu(playerRole.RoomRoleInfo.roleid, (Metadata.Gender)playerRole.RoomRoleInfo.gender, playerRole.RoomRoleInfo.name.getString());
            }
        }
    }
    internal class ListItemEntry : RefreshableGroup
    {

        public int Index;

        public RenewRecord renewRecord;

        public string note;

        public string Name;

        public string Description;
    }
}
