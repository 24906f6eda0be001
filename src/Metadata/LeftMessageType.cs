/*
 * Message kinds, valued NewFriend 0 through NewClubMessage 3 in declaration order.
 */
namespace Metadata
{
    public enum LeftMessageType
    {
        NewFriend,
        NewMail,
        SysMessage,
        NewClubMessage
    }
}
