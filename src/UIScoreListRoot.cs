/*
 * Builds the normal score list dialog in pre-init and wires it in post-init, so OnPreInit must run
 * first. The dialog's EventDialogShow calls the shared controller's FillScores.
 */
using Chat;
using UnityEngine;

/// <summary>
/// Root of the score list shown after a normal song: one dialog, closed by its button.
/// </summary>
public class UIScoreListRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private NormalScoreListController _controller;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_scorelist").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _dialog.EventDialogShow = Data.UIControllerProvider.GetScoreListController().FillScores;
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
        _controller = UIControllerManager.GetUIController<NormalScoreListController>("UINormalScoreListController");
        _controller.normalRoot = this;
    }

    void OnDestroy()
    {
        // The controller is cleared only while it still points here, so a newer root that took its
        // place stays registered.
        if (_controller != null && _controller.normalRoot == this)
        {
            _controller.normalRoot = null;
        }
    }

    public void Show(bool show)
    {
        _dialog.Show(show);
    }
}
