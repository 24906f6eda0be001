using App;
using App.Avatars;
using Data;
using Inventory;
using UnityEngine;

/// <summary>
/// The wait hall's dialog ("dialog_hall"): the hall's rooms, asked for as the world shows the hall; the room
/// chosen in the list shows its info or is entered, with the password typed in Input_password, which a
/// room made here takes too. A meeting room (Zone.East) has teams.
/// </summary>
public class UIWaitHallDlg : MBDlgBase
{
    private WaitHallController _controller;
    private UIListView _rooms;
    private UIInput _password;

    protected override void OnPostInit()
    {
        _controller = UIControllerProvider.GetWaitHallController();
        _rooms = GetDlgItem<UIListView>("List_rooms");
        _rooms.SetPrefabType<UIWaitHallRoomItem>(_rooms.DefaultItemType);
        _password = GetDlgItem<UIInput>("Input_password");
        RoomList.Instance().Changed += OnRoomsChanged;
        GetEventHandler("Button_refresh").onClick = delegate(GameObject go) { _controller.QueryRooms(); };
        GetEventHandler("Button_create").onClick = delegate(GameObject go) { RequestSender.SendRoomCreateAuto(string.Empty, _password.text, 0, WaitHallController.Hall, 0, Zone.North); };
        GetEventHandler("Button_createMeeting").onClick = delegate(GameObject go) { RequestSender.SendRoomCreateAuto(string.Empty, _password.text, 0, WaitHallController.Hall, 0, Zone.East); };
        GetEventHandler("Button_random").onClick = delegate(GameObject go) { RequestSender.SendRoomRandomEnter(WaitHallController.Hall); };
        GetEventHandler("Button_info").onClick = delegate(GameObject go)
        {
            if (_rooms.CurrentSelectedItem != null)
            {
                UIControllerProvider.GetCreateRoomInfoController().ShowRoomInfo(((RoomListItem)_rooms.CurrentSelectedItem.GetData()).Room);
            }
        };
        GetEventHandler("Button_enter").onClick = delegate(GameObject go)
        {
            if (_rooms.CurrentSelectedItem != null)
            {
                RequestSender.SendRoomEnter(((RoomListItem)_rooms.CurrentSelectedItem.GetData()).Room.Id, _password.text);
            }
        };
    }

    void OnDestroy()
    {
        RoomList.Instance().Changed -= OnRoomsChanged;
    }

    private void OnRoomsChanged(RoomList rooms)
    {
        _rooms.RemoveAll();
        foreach (RoomBrief room in rooms)
        {
            _rooms.AddItem(new RoomListItem { Room = room });
        }
    }
}
