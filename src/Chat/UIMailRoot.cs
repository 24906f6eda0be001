/*
 * Builds the mailbox, write and read dialogs, hides all three, and registers with the
 * MailController, which drives them through Show, WriteMail, ReadMail and UpdateUI. Mail counts
 * come straight from the system and user lists of GameProxy.Current, and the open mail is dropped
 * when neither list still holds it. A friend request stores one callback, which the select-friend
 * button answers with the receiver field's text.
 */
using System;
using Chat;
using LANRAREL.Rpcdata;
using UnityEngine;

/// <summary>
/// Root of the mail window: the mailbox with its counts, the writing dialog and the reading dialog.
/// Choosing a receiver hands the name typed in the friend field to the one who asked for it.
/// </summary>
public class UIMailRoot : MBRootBase
{
    private MBDlgBase _dialogBox;
    private MBDlgBase _dialogWrite;
    private MBDlgBase _dialogRead;
    private UILabel _labelSystemCount;
    private UILabel _labelUserCount;
    private UIInput _inputTo;
    private UIInput _inputSubject;
    private MailController _controller;
    /// <summary>
    /// The mail open in the read dialog, or null; UpdateUI checks it against both mailboxes.
    /// </summary>
    private Mail _reading;
    private Action<string> _onFriendSelected;

    public bool Visible
    {
        get { return _dialogBox.IsShow(); }
    }

    protected override void OnPreInit()
    {
        _dialogBox = CreateDialog<MBDlgBase>("dialog_mailbox").GetComponent<MBDlgBase>();
        _dialogWrite = CreateDialog<MBDlgBase>("dialog_writemail").GetComponent<MBDlgBase>();
        _dialogRead = CreateDialog<MBDlgBase>("dialog_readmail").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelSystemCount = _dialogBox.GetDlgItem<UILabel>("Label_systemcount");
        _labelUserCount = _dialogBox.GetDlgItem<UILabel>("Label_usercount");
        _inputTo = _dialogWrite.GetDlgItem<UIInput>("Input_to");
        _inputSubject = _dialogWrite.GetDlgItem<UIInput>("Input_subject");
        _dialogWrite.GetEventHandler("Button_selectfriend").onClick = delegate(GameObject go) { OnFriendSelected(); };
        _dialogBox.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _controller.OnButtonClick(go); };
        _dialogBox.Show(false);
        _dialogWrite.Show(false);
        _dialogRead.Show(false);
        _controller = UIControllerManager.GetUIController<MailController>("UIMailController");
        _controller.SetMailRoot(this);
        // Fills the counts from the current mailboxes straight away.
        UpdateUI();
    }

    public void Show(bool show)
    {
        _dialogBox.Show(show);
        // Hiding the mailbox also hides the write and read dialogs; showing it leaves them as they
        // were.
        if (!show)
        {
            _dialogWrite.Show(false);
            _dialogRead.Show(false);
        }
    }

    public void UpdateUI()
    {
        _labelSystemCount.text = GameProxy.Current.systemMails.Count.ToString();
        _labelUserCount.text = GameProxy.Current.userMails.Count.ToString();
        UpdateUIMail();
    }

    /// <summary>
    /// The mail being read is closed once it has left both mailboxes.
    /// </summary>
    public void UpdateUIMail()
    {
        if (_reading != null && !GameProxy.Current.systemMails.Contains(_reading) && !GameProxy.Current.userMails.Contains(_reading))
        {
            _reading = null;
            _dialogRead.Show(false);
        }
    }

    public void WriteMail(string sendto, string subject)
    {
        _inputTo.text = sendto;
        _inputSubject.text = subject;
        _dialogWrite.Show(true);
    }

    /// <summary>
    /// ReadMail does not check that the mail is in a mailbox; the next UpdateUIMail closes it if it
    /// is not.
    /// </summary>
    public void ReadMail(Mail mail)
    {
        _reading = mail;
        _dialogRead.Show(true);
    }

    public void SelectFriend(Action<string> onSelected)
    {
        _onFriendSelected = onSelected;
        // Opens the write dialog, where the select-friend button reports back the receiver field.
        _dialogWrite.Show(true);
    }

    private void OnFriendSelected()
    {
        if (_onFriendSelected != null)
        {
            // Cleared before the call, so each request is answered at most once, and a callback
            // that asks again through SelectFriend keeps its new request.
            Action<string> selected = _onFriendSelected;
            _onFriendSelected = null;
            selected(_inputTo.text);
        }
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetMailRoot(null);
        }
    }
}
