using App;
using App.Avatars;
using Data;
using UnityEngine;

/// <summary>
/// A row of the wait hall's rooms: the room's number, its dancers and lookers against their limits, its
/// music and whether it needs a password; a click chooses it.
/// </summary>
public class UIWaitHallRoomItem : UIListItemBase
{
    protected override void OnUpdateItem(RefreshableGroup group)
    {
        RoomBrief room = ((RoomListItem)group).Room;
        SetText("Label_id", room.Id.ToString());
        SetText("Label_players", (room.MaleCount + room.FemaleCount) + "/" + room.PlayerLimit);
        SetText("Label_lookers", (room.LookerMaleCount + room.LookerFemaleCount) + "/" + room.LookerLimit);
        SetText("Label_music", room.MusicId.ToString());
        SetText("Label_password", room.NeedPassword != 0 ? "Password" : string.Empty);
    }

    private void SetText(string label, string text)
    {
        transform.Find(label).GetComponent<UILabel>().text = text;
    }

    void OnClick()
    {
        Proxy.GetListView().CurrentSelectedItem = Proxy;
    }
}
