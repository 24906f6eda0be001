/*
 * Builds the self, other, rename and former-name dialogs, hides them, and binds to the
 * PersonalInfoController, which then feeds the root names, photos, lover state and former names.
 * Show picks which card to use by comparing role IDs with the local player's, and asks for that
 * player's photo; OnGetPhoto later places the answer. Rename and former-name requests go straight
 * to GameHost, and its answers come back through the On methods.
 */
using Chat;
using UnityEngine;

/// <summary>
/// Root of the personal info card: the local player's own card (with the head photo, the lover and
/// the former names) and another player's card, with the rename and former-name dialogs.
/// </summary>
public class UIPersonalInfoRoot : MBRootBase
{
    private MBDlgBase _dialogSelf;
    private MBDlgBase _dialogOther;
    private MBDlgBase _dialogModifyName;
    private MBDlgBase _dialogFormerName;
    private UITexture _selfHead;
    private UITexture _otherHead;
    private UILabel _labelNotify;
    private UILabel _selfName;
    private UILabel _otherName;
    private UILabel _formerNames;
    private GameObject _buttonFormerName;
    private GameObject _lover;
    private PersonalInfoController _controller;
    /// <summary>
    /// The player last passed to Show; the former-name button and photo replies read its role ID.
    /// </summary>
    private FriendDetail _shown;

    public bool SelfInfoVisible
    {
        get { return _dialogSelf.IsShow(); }
    }

    public bool OtherInfoVisible
    {
        get { return _dialogOther.IsShow(); }
    }

    protected override void OnPreInit()
    {
        _dialogSelf = CreateDialog<MBDlgBase>("dialog_selfinfo").GetComponent<MBDlgBase>();
        _dialogOther = CreateDialog<MBDlgBase>("dialog_otherinfo").GetComponent<MBDlgBase>();
        _dialogModifyName = CreateDialog<MBDlgBase>("dialog_modifyname").GetComponent<MBDlgBase>();
        _dialogFormerName = CreateDialog<MBDlgBase>("dialog_formername").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _selfHead = _dialogSelf.GetDlgItem<UITexture>("Texture_head");
        _otherHead = _dialogOther.GetDlgItem<UITexture>("Texture_head");
        _labelNotify = _dialogSelf.GetDlgItem<UILabel>("Label_notify");
        _selfName = _dialogSelf.GetDlgItem<UILabel>("Label_name");
        _otherName = _dialogOther.GetDlgItem<UILabel>("Label_name");
        _buttonFormerName = _dialogSelf.GetDlgItem("Button_formername");
        _lover = _dialogSelf.GetDlgItem("Panel_lover");
        _formerNames = _dialogFormerName.GetDlgItem<UILabel>("Label_names");
        _dialogSelf.GetEventHandler("Button_modifyname").onClick = delegate(GameObject go) { GameHost.GetInstance().RequestRename(); };
        // Reads _shown at click time, so Show must have run before the button is used.
        _dialogSelf.GetEventHandler("Button_formername").onClick = delegate(GameObject go) { GameHost.GetInstance().GetFormerNames(_shown.RoleId); };
        _dialogModifyName.GetEventHandler("Button_confirm").onClick = delegate(GameObject go)
        {
            // The name is read from the input when confirm is clicked, not when the dialog opens.
            GameHost.GetInstance().ModifyName(_dialogModifyName.GetDlgItem<UIInput>("Input_name").text);
        };
        _dialogSelf.Show(false);
        _dialogOther.Show(false);
        _dialogModifyName.Show(false);
        _dialogFormerName.Show(false);
        _controller = UIControllerManager.GetUIController<PersonalInfoController>("UIPersonalInfoController");
        _controller.BindInfoRoot(this);
    }

    /// <summary>
    /// The player's own card for the local player, the other card for anyone else; the photo of
    /// the player shown is asked for.
    /// </summary>
    public void Show(FriendDetail detail)
    {
        _shown = detail;
        // For example, with local role 7, showing role 42 sets other, writes the name on the other
        // card and shows only that card; showing role 7 uses the self card.
        bool other = detail.RoleId != App.Avatars.LocalPlayer.GetInstance().GetRoleId();
        (other ? _otherName : _selfName).text = detail.Name;
        _dialogSelf.Show(!other);
        _dialogOther.Show(other);
        Chat.ii.MessageBus.RequestPhoto(Game.Instance.CurServerId, detail.RoleId, other);
    }

    public void Hide()
    {
        _dialogSelf.Show(false);
        _dialogOther.Show(false);
        _dialogModifyName.Show(false);
        // Hides all four dialogs, not only the two cards.
        _dialogFormerName.Show(false);
    }

    public void SetSelfHeadImage(Texture2D texture)
    {
        _selfHead.mainTexture = texture;
    }

    /// <summary>
    /// The photo goes on the card of the player it belongs to: the other card when it shows that
    /// player, else the player's own card.
    /// </summary>
    public void OnGetPhoto(long roleId, bool other, Texture2D texture)
    {
        if (other)
        {
            // Drops a late reply: if role 42's photo arrives after the card has moved on to role
            // 43, the other card keeps its texture.
            if (_shown != null && _shown.RoleId == roleId)
            {
                _otherHead.mainTexture = texture;
            }
        }
        else
        {
            // Self photos are applied without a role check.
            _selfHead.mainTexture = texture;
        }
    }

    public void OnLoverChanged()
    {
        NGUITools.SetActive(_lover, true);
    }

    public void OnGetLoverName()
    {
        NGUITools.SetActive(_lover, true);
    }

    public void ClickButtonLover()
    {
        // Toggles the lover panel, which the two notifications above only ever show.
        NGUITools.SetActive(_lover, !_lover.activeSelf);
    }

    public void OnUpdateFormerNameList()
    {
        // Names go one per line, so A and B become "A\nB", and the dialog opens with the list.
        _formerNames.text = string.Join("\n", GameHost.GetInstance().FormerNames.ToArray());
        _dialogFormerName.Show(true);
    }

    public void OnOpenFormerNameDlg()
    {
        _dialogFormerName.Show(true);
    }

    public void OnOpenModifyNameDlg()
    {
        _dialogModifyName.Show(true);
    }

    public void OnModifyNameNotify(string result)
    {
        _dialogModifyName.Show(false);
        // The result text goes to both the name label and the notice label.
        _selfName.text = result;
        _labelNotify.text = result;
    }

    public void OnUpdateFormerNameButton(bool hasFormerNames)
    {
        NGUITools.SetActive(_buttonFormerName, hasFormerNames);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.BindInfoRoot(null);
        }
    }
}
