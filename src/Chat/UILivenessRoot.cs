using System.Collections.Generic;
using Chat;
using UnityEngine;

/// <summary>
/// Root of the liveness (daily activity) screen: a dialog whose entries are redrawn when the
/// liveness of an entry, a task or an award changes.
/// </summary>
public class UILivenessRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private UILabel _labelLiveness;
    private List<int> _changedEntries = new List<int>();
    private List<int> _changedAwards = new List<int>();

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_liveness").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelLiveness = _dialog.GetDlgItem<UILabel>("Label_liveness");
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _dialog.Show(false); };
        UIControllerManager.GetUIController<LivenessController>("UILivenessController").SetLivenessRoot(this);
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
        _changedEntries.Clear();
        _changedAwards.Clear();
        _labelLiveness.text = string.Empty;
    }

    /// <summary>
    /// Redraws the entry of that id.
    /// </summary>
    public void Refresh(int id)
    {
        if (!_changedEntries.Contains(id))
        {
            _changedEntries.Add(id);
        }
        _labelLiveness.text = string.Join(",", _changedEntries);
    }

    /// <summary>
    /// Redraws the award of that id.
    /// </summary>
    public void RefreshAward(int id)
    {
        if (!_changedAwards.Contains(id))
        {
            _changedAwards.Add(id);
        }
    }

    void OnDestroy()
    {
        UIControllerManager.GetUIController<LivenessController>("UILivenessController").SetLivenessRoot(null);
    }
}
