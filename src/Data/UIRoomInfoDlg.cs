using App.Avatars;
using Data;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// The wait hall's dialog about one room: its number, name, and how many dancers and lookers
    /// it holds.
    /// </summary>
    public class UIRoomInfoDlg : MBDlgBase
    {
        private UILabel _labelId;
        private UILabel _labelName;
        private UILabel _labelPlayers;
        private UILabel _labelLookers;
        private UILabel _labelRoles;
        private RoomInfoController _controller;

        protected override void OnPostInit()
        {
            _labelId = GetDlgItem<UILabel>("Label_id");
            _labelName = GetDlgItem<UILabel>("Label_name");
            _labelPlayers = GetDlgItem<UILabel>("Label_players");
            _labelLookers = GetDlgItem<UILabel>("Label_lookers");
            _labelRoles = GetDlgItem<UILabel>("Label_roles");
            _controller = UIControllerProvider.GetCreateRoomInfoController();
            GetEventHandler("Button_close").onClick = delegate(GameObject go) { _controller.HideRoomInfo(); };
            ClickModalPanelToClose = true;
            _controller.SetRoomInfoDialog(this);
        }

        void OnDestroy()
        {
            if (_controller != null)
            {
                _controller.SetRoomInfoDialog(null);
            }
        }

        /// <summary>
        /// Shows the room's brief; the server's reply, when there is one, comes for that same room and names
        /// its roles.
        /// </summary>
        public void RefreshRoomInfo(LANRAREL.GetRoomBriefInfo_Re response, RoomBrief brief)
        {
            _labelId.text = brief.Id.ToString();
            _labelName.text = brief.Name;
            _labelPlayers.text = (brief.MaleCount + brief.FemaleCount).ToString() + "/" + brief.PlayerLimit.ToString();
            _labelLookers.text = (brief.LookerMaleCount + brief.LookerFemaleCount).ToString() + "/" + brief.LookerLimit.ToString();
            _labelRoles.text = string.Empty;
            if (response != null)
            {
                foreach (LANRAREL.Rpcdata.RoomRoleBriefInfo role in response.roles)
                {
                    _labelRoles.text += (_labelRoles.text.Length > 0 ? ", " : string.Empty) + role.name.getString();
                }
            }
        }
    }
}
