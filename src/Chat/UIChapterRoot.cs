using Chat;
using Data;
using Metadata;
using UnityEngine;

/// <summary>
/// Root of the career chapters screen: a button for each shipped sub-chapter (Button_stage1 for the first, its id in
/// Label_stage1), which
/// plays its stage, and the close button.
/// </summary>
public class UIChapterRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private ChapterController _controller;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_chapter").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _controller = UIControllerProvider.GetChapterController();
        int i = 1;
        foreach (SubChapterTemplate stage in Template.Items<SubChapterTemplate>())
        {
            int id = stage.id;
            if (_dialog.GetDlgItem<UILabel>("Label_stage" + i) == null)
            {
                break;
            }
            _dialog.GetDlgItem<UILabel>("Label_stage" + i).text = id.ToString();
            _dialog.GetEventHandler("Button_stage" + i).onClick = delegate(GameObject go) { _controller.SelectStage(id); };
            i++;
        }
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _controller.Close(); };
        _dialog.EventBackButton = delegate(MBDlgBase dlg, object param) { _controller.Close(); return true; };
        _controller.SetRoot(this);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetRoot(null);
        }
    }

    public void Show(bool show)
    {
        _dialog.Show(show);
    }
}
