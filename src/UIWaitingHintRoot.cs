/*
 * Builds a connecting dialog and shows or hides it as a registered controller directs. Pre-init
 * creates the dialog and gives it a back-button handler that returns true without acting.
 * Post-init then finds the hint label and the controller and registers itself, so RefreshUI can
 * read the controller's state.
 */
using UnityEngine;
using Data;

public class UIWaitingHintRoot : MBRootBase
{
    private MBDlgBase _waitingDialog;
    private WaitingHintController _controller;
    private UILabel _labelHint;

    protected override void OnPreInit()
    {  
        _waitingDialog = CreateDialog<MBDlgBase>("dialog_connecting").GetComponent<MBDlgBase>();
        _waitingDialog.EventBackButton = (dlg, param) => { return true; };
    }  

    protected override void OnPostInit()
    {
        _labelHint = _waitingDialog.GetDlgItem<UILabel>("ctrlgroup_content/Label");
        _controller = UIControllerManager.GetUIController<WaitingHintController>("UIWaitingHintController");
        _controller.Register(this);
    }

    public void RefreshUI()
    {
        // The dialog is made modal before the hint text is written.
        if(_controller.IsShow())
        {
            _waitingDialog.DoModal();
            _labelHint.text = _controller.GetHintText();
        }
        else
        {
            _waitingDialog.Show(false);
        }
    }
}
