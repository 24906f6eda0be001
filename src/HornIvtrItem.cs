using Metadata;
using LANRAREL;
using LANRAREL.Common;

/// <summary>
/// Horn item: its use opens the chat window on the big horn, whose line goes to everyone.
/// </summary>
class HornIvtrItem : IvtrItem
{
    public HornIvtrItem(IvtrItemTemplate template, int createDate, int expireDate, Octets data)
        : base(template, createDate, expireDate, data)
    {
       
    }

    public override void Use()
    {
        global::Data.UIControllerProvider.GetChatController().ShowChatDialog(Chat.Season.Spring, Chat.ChatChannel.bighorn);
    }
}
