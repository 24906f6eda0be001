using Chat;
using UnityEngine;

/// <summary>
/// The dialog of the award for a finished career stage; the award is no longer pending once it is
/// closed.
/// </summary>
public class UIScoreListStageAward : MBDlgBase
{
    private CareerCompleteAwardController _controller;

    protected override void OnPostInit()
    {
        GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
        _controller = UIControllerManager.GetUIController<CareerCompleteAwardController>("UICareerCompleteAwardController");
        _controller.SetStageAwardRoot(this);
        EventDialogHide = delegate(MBDlgBase dlg) { _controller.HideAward(); };
    }
}
