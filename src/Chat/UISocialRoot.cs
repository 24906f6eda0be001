/*
 * Builds the social dialog and the two line friend dialogs, and binds to the SocialController,
 * which drives them and forwards friend and fan changes. Page state picks the active page, and
 * every friend or fan change simply rebuilds the current page from FriendManager. The friends page
 * keeps a parallel list of the friends it showed, so the four row buttons can map a click to a
 * friend. Line images, recall states and photos are stored in dictionaries keyed by URL or role
 * ID.
 */
using System.Collections.Generic;
using System.Text;
using Chat;
using UnityEngine;

/// <summary>
/// Root of the social screen: a page of friends and a page of fans (names, online marks, photos),
/// as FriendManager holds them, and the line friend dialogs with their pictures and recall buttons.
/// The friends page's rows open the player menu on their friend.
/// </summary>
public class UISocialRoot : MBRootBase
{
    private const int PageFriends = 0;
    private const int PageFans = 1;
    /// <summary>
    /// Number of clickable friend rows; the dialog needs Button_friend0 to Button_friend3 under
    /// Page_friends.
    /// </summary>
    private const int FriendRows = 4;

    private MBDlgBase _dialog;
    private MBDlgBase _dialogLineFriend;
    private MBDlgBase _dialogLineFriendRole;
    private UILabel _labelFriends;
    private UILabel _labelFans;
    private UILabel _labelLineFriend;
    private GameObject _pageFriends;
    private GameObject _pageFans;
    private GameObject _buttonRecall;
    private GameObject _lover;
    private SocialController _controller;
    private int _page = PageFriends;
    private readonly List<GameObject> _friendRows = new List<GameObject>();
    /// <summary>
    /// Friends in the order last listed; row i clicks friend i, so this list must be rebuilt
    /// whenever the rows are.
    /// </summary>
    private readonly List<FriendInfo> _rowFriends = new List<FriendInfo>();
    private readonly Dictionary<string, Texture2D> _lineImages = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Recall state per URL, kept so that one URL going false does not hide the button while
    /// another is still true.
    /// </summary>
    private readonly Dictionary<string, bool> _recallStates = new Dictionary<string, bool>();
    private readonly Dictionary<long, Texture2D> _photos = new Dictionary<long, Texture2D>();

    public bool Visible
    {
        get { return _dialog.IsShow(); }
    }

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_social").GetComponent<MBDlgBase>();
        _dialogLineFriend = CreateDialog<MBDlgBase>("dialog_linefriend").GetComponent<MBDlgBase>();
        _dialogLineFriendRole = CreateDialog<MBDlgBase>("dialog_linefriendrole").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelFriends = _dialog.GetDlgItem<UILabel>("Page_friends/Label_friends");
        _labelFans = _dialog.GetDlgItem<UILabel>("Page_fans/Label_fans");
        _pageFriends = _dialog.GetDlgItem("Page_friends");
        _pageFans = _dialog.GetDlgItem("Page_fans");
        _lover = _dialog.GetDlgItem("Sprite_lover");
        _labelLineFriend = _dialogLineFriend.GetDlgItem<UILabel>("Label_info");
        _buttonRecall = _dialogLineFriend.GetDlgItem("Button_recall");
        _dialog.GetEventHandler("Button_friends").onClick = delegate(GameObject go) { _page = PageFriends; ShowCurrentPage(); };
        _dialog.GetEventHandler("Button_fans").onClick = delegate(GameObject go) { _page = PageFans; ShowCurrentPage(); };
        for (int i = 0; i < FriendRows; i++)
        {
            // Copied so each row's delegate keeps its own index.
            int row = i;
            _friendRows.Add(_dialog.GetDlgItem("Page_friends/Button_friend" + i));
            _dialog.GetEventHandler("Page_friends/Button_friend" + i).onClick = delegate(GameObject go)
            {
                // Reachable only for shown rows, which UpdateCurrentPage keeps below the friend
                // count.
                FriendInfo f = _rowFriends[row];
                _controller.RequestSocialAction(f.RoleId, f.Gender, f.Name);
            };
        }
        _dialog.Show(false);
        _dialogLineFriend.Show(false);
        _dialogLineFriendRole.Show(false);
        _controller = Data.UIControllerProvider.GetSocialController();
        _controller.BindRoot(this);
    }

    public void Show(bool show)
    {
        _dialog.Show(show);
        if (show)
        {
            // Showing refreshes the page; hiding does not.
            ShowCurrentPage();
        }
    }

    public void ShowCurrentPage()
    {
        NGUITools.SetActive(_pageFriends, _page == PageFriends);
        NGUITools.SetActive(_pageFans, _page == PageFans);
        UpdateCurrentPage();
    }

    public void UpdateCurrentPage()
    {
        StringBuilder sb = new StringBuilder();
        if (_page == PageFriends)
        {
            _rowFriends.Clear();
            foreach (FriendInfo f in FriendManager.Friends)
            {
                // Offline friends get a suffix, so name X becomes "X (offline)".
                sb.AppendLine(f.Name + (f.IsOnline ? "" : " (offline)"));
                _rowFriends.Add(f);
            }
            _labelFriends.text = sb.ToString();
            // With 6 friends the label lists all 6, but only rows 0 to 3 show, with the first four
            // names; with 2 friends, rows 2 and 3 are hidden.
            for (int i = 0; i < FriendRows; i++)
            {
                NGUITools.SetActive(_friendRows[i], i < _rowFriends.Count);
                if (i < _rowFriends.Count)
                {
                    // The row's first UILabel, inactive ones included, takes the name.
                    _friendRows[i].GetComponentsInChildren<UILabel>(true)[0].text = _rowFriends[i].Name;
                }
            }
        }
        else
        {
            // Only the page in view is rebuilt; the other page is refreshed when ShowCurrentPage
            // switches to it.
            foreach (FanInfo f in FriendManager.Fans)
            {
                sb.AppendLine(f.Name);
            }
            _labelFans.text = sb.ToString();
        }
    }

    public void ShowLineFriendListDlg()
    {
        _dialogLineFriend.Show(true);
    }

    public void HideLineFriendListDlg()
    {
        _dialogLineFriend.Show(false);
        _dialogLineFriendRole.Show(false);
    }

    public bool IsShowLineFriendListDlg()
    {
        return _dialogLineFriend.IsShow();
    }

    public void ShowLineFriendRoleListDlg()
    {
        _dialogLineFriendRole.Show(true);
    }

    public void SetLineImage(string url, Texture2D texture)
    {
        // Stored only; nothing here applies the image to a widget.
        _lineImages[url] = texture;
    }

    public void SetRecallState(string url, bool enabled)
    {
        _recallStates[url] = enabled;
        // For example, with a true and b false the button shows; setting a to false then hides it.
        NGUITools.SetActive(_buttonRecall, _recallStates.ContainsValue(true));
    }

    /// <summary>
    /// The recall buttons come back after a recall was sent.
    /// </summary>
    public void SetButtonEnable()
    {
        NGUITools.SetActive(_buttonRecall, true);
    }

    public void UpdateInfo(FriendDetail detail)
    {
        // The info label shows the role ID number.
        _labelLineFriend.text = detail.RoleId.ToString();
    }

    public void OnLoverChanged()
    {
        NGUITools.SetActive(_lover, true);
        UpdateCurrentPage();
    }

    /// <summary>
    /// Every add, modify and remove handler rebuilds the whole current page; the changed entry
    /// itself is not used.
    /// </summary>
    public void OnAdd(FriendInfo f)
    {
        UpdateCurrentPage();
    }

    public void OnAdd(FanInfo f)
    {
        UpdateCurrentPage();
    }

    public void OnModify(FriendInfo f)
    {
        UpdateCurrentPage();
    }

    public void OnModify(FanInfo f)
    {
        UpdateCurrentPage();
    }

    public void OnRemove(FriendInfo f, FriendInfo.FriendListData way)
    {
        UpdateCurrentPage();
    }

    public void OnRemove(FanInfo f)
    {
        UpdateCurrentPage();
    }

    public void OnAddList(FriendInfo.FriendListData way)
    {
        UpdateCurrentPage();
    }

    public void SetImage(int serverId, long roleId, Texture2D texture)
    {
        // Keyed by role ID only, so the server ID is not part of the key; the texture is stored,
        // not shown.
        _photos[roleId] = texture;
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.BindRoot(null);
        }
    }
}
