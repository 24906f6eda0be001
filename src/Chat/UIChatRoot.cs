/*
 * Builds the chat dialog, wires the channel and send buttons, and registers itself with the
 * ChatRoomController, which then pushes messages and voice states back through the public methods.
 * Incoming messages are kept in a capped list, and the whole label is rebuilt on each one. The
 * controller is unlinked on destroy so it stops calling a dead root.
 */
using System.Collections.Generic;
using System.Text;
using Chat;
using UnityEngine;

/// <summary>
/// Root of the chat window: the lines received (the latest ones), the input, the channel spoken in
/// and the voice recording and upload marks. The send button says the input's text in the channel
/// chosen with the channel buttons (a whisper goes to the name in the receiver's input).
/// </summary>
public class UIChatRoot : MBRootBase
{
    /// <summary>
    /// Cap on kept messages; the oldest ones are dropped first.
    /// </summary>
    private const int MaxLines = 50;
    /// <summary>
    /// Each channel here needs a dialog button named "Button_" plus the enum value's name, e.g.
    /// Button_World.
    /// </summary>
    private static readonly ChatChannel[] SpokenChannels =
    {
        ChatChannel.World, ChatChannel.whisper, ChatChannel.club, ChatChannel.smallhorn, ChatChannel.bighorn, ChatChannel.luxuryhorn
    };

    private MBDlgBase _dialog;
    private UILabel _labelContent;
    private UILabel _labelChannel;
    private UIInput _input;
    private UIInput _inputTo;
    private GameObject _buttonVoice;
    private GameObject _recording;
    private GameObject _uploading;
    private ChatRoomController _controller;
    private readonly List<ChatMessage> _messages = new List<ChatMessage>();
    private ChatChannel _channel = ChatChannel.World;

    public ChatChannel Channel
    {
        get { return _channel; }
        // Also writes the label, so it must not be set before OnPostInit has found the label.
        set
        {
            _channel = value;
            _labelChannel.text = value.ToString();
        }
    }

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_chat").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelContent = _dialog.GetDlgItem<UILabel>("Label_content");
        _labelChannel = _dialog.GetDlgItem<UILabel>("Label_channel");
        _input = _dialog.GetDlgItem<UIInput>("Input_chat");
        _buttonVoice = _dialog.GetDlgItem("Button_voice");
        _recording = _dialog.GetDlgItem("Sprite_recording");
        _uploading = _dialog.GetDlgItem("Sprite_uploading");
        _inputTo = _dialog.GetDlgItem<UIInput>("Input_to");
        _labelChannel.text = _channel.ToString();
        foreach (ChatChannel channel in SpokenChannels)
        {
            // The copy gives each button's delegate its own channel rather than one shared loop
            // variable.
            ChatChannel chosen = channel;
            _dialog.GetEventHandler("Button_" + channel).onClick = delegate(GameObject go) { Channel = chosen; };
        }
        _dialog.GetEventHandler("Button_send").onClick = delegate(GameObject go)
        {
            // Sends the current channel, receiver and text; the receiver field is passed for every
            // channel, not only for whispers.
            _controller.SendChat(_channel, _inputTo.text, _input.text);
            _input.text = string.Empty;
        };
        // Bound last, after the handlers exist; the handlers read _controller only when clicked,
        // by which time it is set.
        _controller = UIControllerManager.GetUIController<ChatRoomController>("UIChatController");
        _controller.SetChatRoot(this);
    }

    public void AppendMessage(ChatMessage message)
    {
        _messages.Add(message);
        // With 50 messages kept, the 51st removes index 0, so the list stays at 50.
        if (_messages.Count > MaxLines)
        {
            _messages.RemoveAt(0);
        }
        RefreshContent();
    }

    public void RefreshContent()
    {
        // Rebuilds the full text each time, one line per message in arrival order.
        StringBuilder sb = new StringBuilder();
        foreach (ChatMessage message in _messages)
        {
            sb.AppendLine(message.ToString());
        }
        _labelContent.text = sb.ToString();
    }

    public void SetInputText(string text)
    {
        _input.text = text;
    }

    public void UploadVoiceStatus(bool uploading)
    {
        NGUITools.SetActive(_uploading, uploading);
    }

    public void ForceEndRecord()
    {
        NGUITools.SetActive(_recording, false);
    }

    public void ShowDialog(Season season)
    {
        _dialog.Show(true);
    }

    /// <summary>
    /// Offline nobody hears the player: the input and the voice button are hidden.
    /// </summary>
    public void UIShowLogic4Offline()
    {
        NGUITools.SetActive(_input.gameObject, false);
        NGUITools.SetActive(_buttonVoice, false);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetChatRoot(null);
        }
    }
}
