using Chat;
using UnityEngine;

/// <summary>
/// The score list of a single-player career stage; closing it lets the stage award follow.
/// </summary>
public class UIScoreListCareerSingle : MBDlgBase
{
    private SingleStageScoreListController _controller;

    protected override void OnPostInit()
    {
        _controller = UIControllerManager.GetUIController<SingleStageScoreListController>("UISingleStageScoreListController");
        EventDialogShow = Data.UIControllerProvider.GetScoreListController().FillScores;
        GetEventHandler("Button_close").onClick = delegate(GameObject go)
        {
            Show(false);
            _controller.HandleSingleClosed();
        };
        _controller.SetSingleStageRoot(this);
    }
}
