using App.Avatars;
using Data;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// The wait hall's dialog about one room: its number, name, how many dancers and lookers it holds, and
    /// a button for each of its roles, which opens the player menu on that role.
    /// </summary>
    public class UIRoomInfoDlg : MBDlgBase
    {
        private UILabel _labelId;
        private UILabel _labelName;
        private UILabel _labelPlayers;
        private UILabel _labelLookers;
        private RoomInfoController _controller;

        /// <summary>
        /// The roles the buttons Button_role1, Button_role2... stand for, in the order of the server's reply.
        /// </summary>
        private readonly RoomRoleListItem[] _roles = new RoomRoleListItem[6];

        protected override void OnPostInit()
        {
            _labelId = GetDlgItem<UILabel>("Label_id");
            _labelName = GetDlgItem<UILabel>("Label_name");
            _labelPlayers = GetDlgItem<UILabel>("Label_players");
            _labelLookers = GetDlgItem<UILabel>("Label_lookers");
            _controller = UIControllerProvider.GetCreateRoomInfoController();
            for (int i = 0; i < _roles.Length; i++)
            {
                int index = i;
                GetEventHandler("Button_role" + (i + 1)).onClick = delegate(GameObject go) { _controller.ShowPlayerMenu(_roles[index]); };
            }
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
            for (int i = 0; i < _roles.Length; i++)
            {
                GameObject button = GetDlgItem("Button_role" + (i + 1));
                bool shown = response != null && i < response.roles.Count;
                _roles[i] = shown ? new RoomRoleListItem { RoomRoleInfo = response.roles[i] } : null;
                NGUITools.SetActive(button, shown);
                if (shown)
                {
                    button.transform.Find("Label").GetComponent<UILabel>().text = response.roles[i].name.getString();
                }
            }
        }
    }
}
