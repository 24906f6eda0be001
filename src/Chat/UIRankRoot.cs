using Chat;
using UnityEngine;

/// <summary>
/// Root of the ranking screen: one dialog listing the ranking table chosen, with the local
/// player's club and photo; its next button goes through the tables in turn.
/// </summary>
public class UIRankRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private UILabel _labelTable;
    private UILabel _labelClub;
    private UITexture _texturePhoto;
    private UILabel _labelFriendRank;
    private RankController _controller;

    private RankTables.RankKind _table;

    /// <summary>The table shown; setting it shows the new table.</summary>
    public RankTables.RankKind Table
    {
        get { return _table; }
        set
        {
            _table = value;
            UpdateUI();
        }
    }

    public bool Visible
    {
        get { return _dialog.IsShow(); }
    }

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_rank").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelTable = _dialog.GetDlgItem<UILabel>("Label_table");
        _labelClub = _dialog.GetDlgItem<UILabel>("Label_club");
        _texturePhoto = _dialog.GetDlgItem<UITexture>("Texture_photo");
        _labelFriendRank = _dialog.GetDlgItem<UILabel>("Label_friendRank");
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
        _dialog.GetEventHandler("Button_next").onClick = delegate(GameObject go) { Table = Table == RankTables.RankKind.g ? RankTables.RankKind.b : Table + 1; };
        _controller = Data.UIControllerProvider.GetRankController();
        _controller.BindRankRoot(this);
    }

    public void Show(bool show)
    {
        _dialog.Show(show);
    }

    public void ShowRankDlg()
    {
        _dialog.DoModal();
    }

    /// <summary>
    /// Shows the table of Table again.
    /// </summary>
    public void UpdateUI()
    {
        _labelTable.text = Table.ToString();
    }

    /// <summary>
    /// Shows the friends' ranking of Table again.
    /// </summary>
    public void UpdateLineFrdRankUI()
    {
        _labelFriendRank.text = Table.ToString();
    }

    public void RefreshClub(long clubId)
    {
        _labelClub.text = clubId.ToString();
    }

    public void RefreshPhoto(long roleId, Texture2D photo)
    {
        _texturePhoto.mainTexture = photo;
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.BindRankRoot(null);
        }
    }
}
