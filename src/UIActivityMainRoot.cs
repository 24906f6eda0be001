using UnityEngine;

/// <summary>
/// Root of the activities screen; its dialog is created during pre-init under the name dialog_activity.
/// </summary>
public class UIActivityMainRoot : MBRootBase
{
    protected override void OnPreInit()
    {
        this.CreateDialog<UIActivityMainDlg>("dialog_activity");
    }
}
