using Chat;
using Data;
using UnityEngine;

/// <summary>
/// The hint shown at an object of the scene: the words of the hint's number, placed at the
/// object's collider. A click beside it closes it.
/// </summary>
public class UIItemHintDlg : MBDlgBase
{
    private UILabel _labelHint;
    private ColliderHintController _controller;

    protected override void OnPostInit()
    {
        _labelHint = GetDlgItem<UILabel>("Label_hint");
        ClickModalPanelToClose = true;
        _controller = UIControllerProvider.GetItemHintController();
        _controller.SetDialog(this);
        EventDialogShow = delegate(MBDlgBase dlg)
        {
            _labelHint.text = WordsManager.GetInstance().GetString(_controller.GetHintId());
            if (_controller.GetCollider() != null)
            {
                transform.position = _controller.GetCollider().transform.position;
            }
        };
    }
}
