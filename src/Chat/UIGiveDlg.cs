using Chat;
using UnityEngine;

/// <summary>
/// The gift dialog: the friend who receives the gift and the mail text, a button to pick the friend
/// from the friend list, and the send and close buttons of the GiveController.
/// </summary>
public class UIGiveDlg : MBDlgBase
{
    private GiveController _controller;
    private UIInput _inputFriend;
    private UIInput _inputText;

    protected override void OnPostInit()
    {
        _inputFriend = GetDlgItem<UIInput>("Input_friendName");
        _inputText = GetDlgItem<UIInput>("Input_content");
        _controller = UIControllerManager.GetUIController<GiveController>("UIGiveController");
        _controller.SetGiveDlg(this);

        GetEventHandler("Button_friend").onClick = delegate(GameObject go) { _controller.OpenInvite(); };
        GetEventHandler("Button_confirm").onClick = delegate(GameObject go)
        {
            // What the player typed is the receiver and the mail text sent.
            _controller.SetReceiverName(_inputFriend.text);
            _controller.SetMailTitle(_inputText.text);
            _controller.ConfirmGive();
        };
        GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
    }

    public void SetFriendName(string name)
    {
        _inputFriend.text = name;
    }

    public void SetText(string text)
    {
        _inputText.text = text;
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetGiveDlg(null);
        }
    }
}
