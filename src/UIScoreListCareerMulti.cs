using Chat;
using UnityEngine;

/// <summary>
/// The score list of a multi-player career stage; closing it lets the stage award follow.
/// </summary>
public class UIScoreListCareerMulti : MBDlgBase
{
    private MultiStageScoreListController _controller;

    protected override void OnPostInit()
    {
        _controller = UIControllerManager.GetUIController<MultiStageScoreListController>("UIMultiStageScoreListController");
        EventDialogShow = Data.UIControllerProvider.GetScoreListController().FillScores;
        GetEventHandler("Button_close").onClick = delegate(GameObject go)
        {
            Show(false);
            _controller.HandleScoreListClosed();
        };
        _controller.SetMultiStageRoot(this);
    }
}
