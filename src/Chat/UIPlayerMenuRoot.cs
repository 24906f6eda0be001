using Chat;
using Metadata;
using UnityEngine;

/// <summary>
/// Root of the menu opened on a player: one dialog with the player's name, shown over the screen
/// until the back button (PlayerMenuController.ClosePlayerMenu) or its entry hides it, and its one entry the code offers: the player's details (PlayerMenuVisible.Detail),
/// which open the player's card.
/// </summary>
public class UIPlayerMenuRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private UILabel _labelName;
    private PlayerMenuController _controller;
    private long _roleId;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_playermenu").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelName = _dialog.GetDlgItem<UILabel>("Label_name");
        _dialog.GetEventHandler("Button_detail").onClick = delegate(GameObject go)
        {
            Hide();
            Data.UIControllerProvider.GetPersonalInfoController().SetPendingPlayer(_roleId);
        };
        _dialog.Show(false);
        _controller = UIControllerManager.GetUIController<PlayerMenuController>("UIPlayerMenuController");
        _controller.SetMenuRoot(this);
        _dialog.EventBackButton = delegate(MBDlgBase dlg, object param) { return _controller.ClosePlayerMenu(); };
    }

    public void Show(long roleId, Gender gender, string name)
    {
        _roleId = roleId;
        _labelName.text = name;
        _dialog.Show(true);
    }

    public void Hide()
    {
        _dialog.Show(false);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetMenuRoot(null);
        }
    }
}
