using Chat;
using Data;
using UnityEngine;

/// <summary>
/// Root of the liveness (daily activity) screen: a dialog listing the role's tasks, the entries whose
/// completion makes the day's liveness; it is redrawn when the liveness of an entry, a task or an
/// award changes.
/// </summary>
public class UILivenessRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private UILabel _labelLiveness;
    private LivenessController _controller;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_liveness").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelLiveness = _dialog.GetDlgItem<UILabel>("Label_liveness");
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _dialog.Show(false); };
        _controller = UIControllerProvider.GetLivenessController();
        _controller.SetLivenessRoot(this);
    }

    public void ShowLiveness()
    {
        _dialog.Show(true);
        Refresh();
    }

    /// <summary>
    /// Redraws every entry.
    /// </summary>
    public void Refresh()
    {
        _labelLiveness.text = TaskRegistry.GetInstance().Describe();
    }

    /// <summary>
    /// Redraws the entry of that id.
    /// </summary>
    public void Refresh(int id)
    {
        Refresh();
    }

    /// <summary>
    /// Redraws the award of that id.
    /// </summary>
    public void RefreshAward(int id)
    {
        Refresh();
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetLivenessRoot(null);
        }
    }
}
