using Chat;
using Data;
using UnityEngine;

/// <summary>
/// Root of the quick-use popup: it shows the newest item obtained that can be used at once, with
/// a button to use it and one to put it aside.
/// </summary>
public class UIItemQuickUseRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private UILabel _labelName;
    private UILabel _labelCount;
    private ItemQuickUseController _controller;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_quickuse").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelName = _dialog.GetDlgItem<UILabel>("Label_name");
        _labelCount = _dialog.GetDlgItem<UILabel>("Label_count");
        _controller = UIControllerProvider.GetItemQuickUseController();
        _dialog.GetEventHandler("Button_use").onClick = delegate(GameObject go) { OnUse(); };
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _controller.RemoveLastQueued(); };
        _controller.SetQuickUseRoot(this);
    }

    /// <summary>
    /// Showing the popup shows the item last queued.
    /// </summary>
    public void ShowDlg(bool show)
    {
        if (show)
        {
            IvtrItem item = _controller.GetLastQueued();
            if (item != null)
            {
                LoadIcon(item);
            }
        }
        _dialog.Show(show);
    }

    public void LoadIcon(IvtrItem item)
    {
        _labelName.text = item.Name;
        _labelCount.text = item.Count.ToString();
    }

    public void UnloadIcon()
    {
        _labelName.text = string.Empty;
        _labelCount.text = string.Empty;
    }

    public bool IsShow()
    {
        return _dialog.IsShow();
    }

    /// <summary>
    /// The item is used from its slot and leaves the queue.
    /// </summary>
    private void OnUse()
    {
        IvtrItem item = _controller.GetLastQueued();
        if (item != null)
        {
            UIControllerProvider.GetItemBagController().UseItem(item.PosInInventory);
            _controller.RemoveLastQueued();
        }
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetQuickUseRoot(null);
        }
    }
}
