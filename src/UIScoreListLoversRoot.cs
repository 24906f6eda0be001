/*
 * Builds the lovers' score list dialog in pre-init and wires it in post-init, so OnPreInit must
 * run first. The shared score list controller's FillScores is what the dialog calls through
 * EventDialogShow.
 */
using Chat;
using UnityEngine;

/// <summary>
/// Root of the score list shown after a lovers' song: one dialog, closed by its button.
/// </summary>
public class UIScoreListLoversRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private LoversScoreListController _controller;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_scorelist_lovers").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _dialog.EventDialogShow = Data.UIControllerProvider.GetScoreListController().FillScores;
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
        _controller = UIControllerManager.GetUIController<LoversScoreListController>("UILoversScoreListController");
        _controller.loversRoot = this;
    }

    void OnDestroy()
    {
        // The controller is cleared only while it still points at this root, so a root that has
        // since replaced this one stays linked.
        if (_controller != null && _controller.loversRoot == this)
        {
            _controller.loversRoot = null;
        }
    }

    public void Show(bool show)
    {
        _dialog.Show(show);
    }
}
