using Chat;
using Data;
using Metadata;
using UnityEngine;

/// <summary>
/// Root of the dance scene creation screen: a button for each mode the shipped charts play and for each
/// shipped chart's music, and the close button.
/// </summary>
public class UICreateDanceSceneRoot : MBRootBase
{
    private static readonly GameMode[] Modes = { GameMode.StarNormal, GameMode.VOSNormal4Key, GameMode.StarTouch };
    private static readonly int[] Musics = { 1, 2 };
    private MBDlgBase _dialog;
    private CreateDanceSceneController _controller;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_createDanceScene").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _controller = UIControllerProvider.GetCreateDanceSceneController();
        foreach (GameMode mode in Modes)
        {
            _dialog.GetEventHandler("Button_mode" + mode).onClick = delegate(GameObject go) { _controller.ChooseMode(mode); };
        }
        foreach (int music in Musics)
        {
            _dialog.GetEventHandler("Button_music" + music).onClick = delegate(GameObject go) { _controller.ChooseMusic(music); };
        }
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _controller.Close(); };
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
