using Chat;
using Data;
using UnityEngine;

/// <summary>
/// The dialog that tells the player of a new level and of what the level opens.
/// </summary>
public class UILevelupDlg : MBDlgBase
{
    private UILabel _labelLevel;
    private UILabel _labelHint;
    private LevelupHintController _controller;

    protected override void OnPostInit()
    {
        _labelLevel = GetDlgItem<UILabel>("Label_level");
        _labelHint = GetDlgItem<UILabel>("Label_hint");
        GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
        _controller = UIControllerProvider.GetLevelupHintController();
        _controller.SetDialog(this);
        EventDialogShow = delegate(MBDlgBase dlg)
        {
            _labelLevel.text = _controller.GetLevel().ToString();
            _labelHint.text = _controller.GetHintText();
        };
    }
}
