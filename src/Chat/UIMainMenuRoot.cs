using App;
using Chat;
using Data;
using UnityEngine;

/// <summary>
/// Root of the main menu: the left menu bar, the right action panel and the mode switch. It hands
/// them to the main menu controller and shows which way the action panel points and whether
/// actions can be used.
/// </summary>
public class UIMainMenuRoot : MBRootBase
{
    private MBDlgBase _leftDialog;
    private MBDlgBase _rightDialog;
    private MBDlgBase _modeDialog;
    private GameObject _actionTypeOn;
    private GameObject _actionTypeOff;
    private UIButton _buttonAction;

    protected override void OnPreInit()
    {
        _leftDialog = CreateDialog<MBDlgBase>("dialog_limitGameTypesBar").GetComponent<MBDlgBase>();
        _rightDialog = CreateDialog<MBDlgBase>("dialog_noticePanel").GetComponent<MBDlgBase>();
        _modeDialog = CreateDialog<MBDlgBase>("dialog_switchEnviromentMode").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _actionTypeOn = _rightDialog.GetDlgItem("Sprite_actionOn");
        _actionTypeOff = _rightDialog.GetDlgItem("Sprite_actionOff");
        _buttonAction = _rightDialog.GetDlgItem<UIButton>("ImageButton_right");
        UIControllerProvider.GetMainMenuController().Setup(_leftDialog, _rightDialog, _modeDialog, this);
    }

    /// <summary>
    /// Shows the action list (true) or the menu list marker (false) on the action panel.
    /// </summary>
    public void SetActionType(bool showActions)
    {
        NGUITools.SetActive(_actionTypeOn, showActions);
        NGUITools.SetActive(_actionTypeOff, !showActions);
    }

    /// <summary>
    /// Lets the action panel's button be used or greys it out.
    /// </summary>
    public void SetActionState(bool state)
    {
        SpriteHelper.SetButtonEnabled(_buttonAction.gameObject, state);
    }
}
