/*
 * Builds the dance room's HUD and chat dialogs, then registers itself with the play room
 * controller. Its public methods switch named parts of the HUD on and off, refresh the combo, rank
 * and round labels, and replay part effects. Part names are child paths looked up through the HUD
 * dialog on each call, while the labels, chat input and voice sprite are found once in OnPostInit.
 * Chat lines are kept in a bounded list, and the whole chat label is rebuilt on each change.
 */
using System.Collections.Generic;
using System.Text;
using App.Avatars;
using Chat;
using Data;
using UnityEngine;

/// <summary>
/// Root of the dance room's HUD: one dialog whose named parts are shown and hidden by the play room
/// controller, and the room's chat dialog.
/// </summary>
public class UIPlayRoomRoot : MBRootBase
{
    /// <summary>
    /// How many chat lines the room's chat keeps.
    /// </summary>
    private const int MaxMessages = 50;

    private MBDlgBase _hud;
    private MBDlgBase _chat;
    private UILabel _labelCombo;
    private UILabel _labelRank;
    private UILabel _labelRound;
    private UILabel _labelMessages;
    private UIInput _inputChat;
    private GameObject _voiceStatus;
    private List<ChatMessage> _messages = new List<ChatMessage>();
    private int _round;
    private PlayRoomController _controller;

    protected override void OnPreInit()
    {
        // OnPostInit reads children of both dialogs, so both must exist before it runs.
        _hud = CreateDialog<MBDlgBase>("dialog_playroom").GetComponent<MBDlgBase>();
        _chat = CreateDialog<MBDlgBase>("dialog_chat").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelCombo = _hud.GetDlgItem<UILabel>("Combo/Label_num");
        _labelRank = _hud.GetDlgItem<UILabel>("PlayRoomRank/Label_rank");
        _labelRound = _hud.GetDlgItem<UILabel>("RoundCountDown/Label_round");
        _labelMessages = _chat.GetDlgItem<UILabel>("Label_messages");
        _inputChat = _chat.GetDlgItem<UIInput>("Input_chat");
        _voiceStatus = _chat.GetDlgItem("Sprite_voice");
        _controller = UIControllerProvider.GetPlayRoomController();
        // Registered last, once every widget has been found, so a call from the controller meets
        // no null label.
        _controller.SetRoot(this);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            // Cleared so the controller keeps no reference to a destroyed root; the null check
            // covers a root destroyed before OnPostInit set the field.
            _controller.SetRoot(null);
        }
    }

    private void _ShowPart(string name, bool show)
    {
        // The name is a child path under the HUD dialog, looked up anew on each call.
        NGUITools.SetActive(_hud.GetDlgItem(name), show);
    }

    private bool _IsPartShown(string name)
    {
        // activeInHierarchy, unlike activeSelf, is also false when any parent of the part is
        // inactive.
        return _hud.GetDlgItem(name).activeInHierarchy;
    }

    public void ShowAll(bool show)
    {
        _hud.Show(show);
        _chat.Show(show);
    }

    public void ShowFourPiecesModeNote(bool show) { _ShowPart("FourPiecesModeNote", show); }

    public void ShowDlgNote(bool show) { _ShowPart("DlgNote", show); }

    public void ShowMusicInfo(bool show) { _ShowPart("MusicInfo", show); }

    public void ShowChapterInfo(bool show) { _ShowPart("ChapterInfo", show); }

    public void ShowStarLogo(bool show) { _ShowPart("StarLogo", show); }

    public void ShowRoundCountDown(bool show) { _ShowPart("RoundCountDown", show); }

    public void ShowVoteWinner(bool show) { _ShowPart("VoteWinner", show); }

    public void ShowScoreWinner(bool show) { _ShowPart("ScoreWinner", show); }

    public void ShowVoteCountDown(bool show) { _ShowPart("VoteCountDown", show); }

    public void ShowPlayRoomRank(bool show) { _ShowPart("PlayRoomRank", show); }

    public void ShowPlayRoomLR(bool show) { _ShowPart("PlayRoomLR", show); }

    public void ShowCombo(bool show) { _ShowPart("Combo", show); }

    public void ShowExplosion(bool show) { _ShowPart("Explosion", show); }

    public void ShowExplosionResult(bool show) { _ShowPart("ExplosionResult", show); }

    public void ShowLowHp(bool show) { _ShowPart("LowHp", show); }

    public void ShowPlayRoomJudge(bool show) { _ShowPart("PlayRoomJudge", show); }

    public void ShowChat(bool show)
    {
        _chat.Show(show);
    }

    public bool IsComboShow()
    {
        return _IsPartShown("Combo");
    }

    public bool IsPlayRoomRankShow()
    {
        return _IsPartShown("PlayRoomRank");
    }

    public bool IsChatDlgShow()
    {
        return _chat.IsShow();
    }

    public void UpdateComboNum(int combo)
    {
        _labelCombo.text = combo.ToString();
    }

    /// <summary>
    /// Shows the judge part's child named after the grade, and hides the others.
    /// </summary>
    public void ShowJudgeResult(JudgeType type)
    {
        Transform judge = _hud.GetDlgItem("PlayRoomJudge").transform;
        foreach (Transform child in judge)
        {
            // Grade names must match child names exactly; a grade whose name matches no child
            // leaves every child hidden.
            NGUITools.SetActive(child.gameObject, child.name == type.ToString());
        }
    }

    /// <summary>
    /// The local player's place in the room.
    /// </summary>
    public void UpdatePlayRoomRank()
    {
        _labelRank.text = LocalPlayer.GetInstance().GetRank().ToString();
    }

    /// <summary>
    /// Starts the round count of a new song.
    /// </summary>
    public void InitMaxRound()
    {
        _round = 0;
        _labelRound.text = _round.ToString();
    }

    /// <summary>
    /// A new round has begun.
    /// </summary>
    public void UpdateCurRound()
    {
        // InitMaxRound sets the count to 0 and each call here adds one, so after three calls the
        // label reads 3.
        _round++;
        _labelRound.text = _round.ToString();
    }

    /// <summary>
    /// Replays the score panel's effect for the new score.
    /// </summary>
    public void UpdateSelfScore()
    {
        _Replay("SelfScore");
    }

    /// <summary>
    /// Replays the explosion panel's effect for the new value.
    /// </summary>
    public void UpdateExplosion()
    {
        _Replay("Explosion");
    }

    private void _Replay(string name)
    {
        GameObject part = _hud.GetDlgItem(name);
        // Turning the part off and on again makes Unity run its OnDisable and OnEnable once more,
        // so whatever the part starts on enable plays again.
        NGUITools.SetActive(part, false);
        NGUITools.SetActive(part, true);
    }

    public void AppendMessage(ChatMessage message)
    {
        _messages.Add(message);
        // Adding the 51st message makes the count 51, so the oldest is dropped and the count
        // returns to 50.
        if (_messages.Count > MaxMessages)
        {
            _messages.RemoveAt(0);
        }
        RefreshMessage();
    }

    public void RefreshMessage()
    {
        StringBuilder text = new StringBuilder();
        foreach (ChatMessage message in _messages)
        {
            // A newline goes only between lines, so an empty list gives an empty label and a
            // single message has no trailing break.
            if (text.Length > 0)
            {
                text.Append('\n');
            }
            text.Append(message.SenderName).Append(": ").Append(message.Content);
        }
        _labelMessages.text = text.ToString();
    }

    public void SetInputText(string text)
    {
        _inputChat.text = text;
    }

    /// <summary>
    /// Shows whether a voice message is being recorded and sent.
    /// </summary>
    public void UploadVoiceStatus(bool uploading)
    {
        NGUITools.SetActive(_voiceStatus, uploading);
    }

    public void ForceEndRecord()
    {
        // Only the voice indicator is hidden here.
        UploadVoiceStatus(false);
    }
}
