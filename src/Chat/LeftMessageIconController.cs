/*
 * Keeps the queue of pending left-side notification messages (friend, mail, club) and shows them
 * as buttons on a UILeftMessageIconDlg. Messages arrive through PushMessage into AddMessage.
 * AddMessage files each one into a LeftMessageButtonGroup by its button type and, inside that,
 * into a LeftMessageGroup per message type, and both levels keep their lists ordered by priority.
 * When a button is pressed, PushButtonGroup runs the registered handler for that button's first
 * message group, which opens a view or shows a popup and consumes messages. After every change the
 * button groups are re-sorted and RefreshDialog redraws the dialog from m_buttonGroups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Metadata;
using UnityEngine;
using App;
using App.Avatars;
using Inventory;
using Data;

namespace Chat
{
    /// <summary>
    /// Two tables built in the constructor drive the behaviour: m_buttonTypes decides which message
    /// types get a button at all, and m_handlers decides what pressing it does.
    /// </summary>
    public class LeftMessageIconController : UIControllerBase
    {
        /// <summary>
        /// Predicate for RemoveMessagesWhere; returning true selects the message for removal.
        /// </summary>
        public delegate bool MessageFilter(LeftMessage message);
        /// <summary>
        /// Receives the message group whose button was pressed and is expected to remove the
        /// messages it has dealt with, because HandleButtonGroup drops the group once it is empty.
        /// </summary>
        private delegate void MessageHandler(LeftMessageGroup message);

        private Dictionary<Metadata.LeftMessageType, MessageHandler> m_handlers;
        private UILeftMessageIconDlg m_iconDlg;
        /// <summary>
        /// Kept in ascending Priority by InsertButtonGroup; this is the list handed to the dialog's
        /// DisplayButton.
        /// </summary>
        private List<LeftMessageButtonGroup> m_buttonGroups;
        /// <summary>
        /// AddMessage and RemoveMessageInternal ignore message types that are missing from this
        /// map.
        /// </summary>
        private Dictionary<Metadata.LeftMessageType, LeftMessageButtonGroup.ButtonType> m_buttonTypes;

        public LeftMessageIconController(string name) : base(name)
        {
            this.m_buttonGroups = new List<LeftMessageButtonGroup>();
            this.m_buttonTypes = new Dictionary<Metadata.LeftMessageType, LeftMessageButtonGroup.ButtonType>();
            this.m_handlers = new Dictionary<Metadata.LeftMessageType, MessageHandler>();
            // Every entry maps to ButtonType.Message, so friend, mail and club messages all share
            // a single button group. SysMessage has a handler but no entry here, so pushing one
            // adds nothing.
            this.m_buttonTypes.Add(Metadata.LeftMessageType.NewFriend, LeftMessageButtonGroup.ButtonType.Message);
            this.m_buttonTypes.Add(Metadata.LeftMessageType.NewMail, LeftMessageButtonGroup.ButtonType.Message);
            this.m_buttonTypes.Add(Metadata.LeftMessageType.NewClubMessage, LeftMessageButtonGroup.ButtonType.Message);
            // Both maps are filled in the constructor, before any message can be pushed.
            this.RegisterHandlers();
        }

        private void RegisterHandlers()
        {
            this.m_handlers.Add(Metadata.LeftMessageType.NewFriend, new MessageHandler(this.OnFriendMessage));
            this.m_handlers.Add(Metadata.LeftMessageType.NewMail, new MessageHandler(this.OnMailMessage));
            this.m_handlers.Add(Metadata.LeftMessageType.SysMessage, new MessageHandler(this.OnSysMessage));
            this.m_handlers.Add(Metadata.LeftMessageType.NewClubMessage, new MessageHandler(this.OnClubMessage));
        }

        /// <summary>
        /// Friend and mail handlers consume the whole group at once and open the matching view, so
        /// the button's group disappears after one press.
        /// </summary>
        private void OnFriendMessage(LeftMessageGroup group)
        {
            group.messages.Clear();
            UIControllerProvider.GetSocialController().ShowSocialView(true);
        }

        private void OnMailMessage(LeftMessageGroup group)
        {
            group.messages.Clear();
            UIControllerProvider.GetMailController().SetVisible(true);
        }

        /// <summary>
        /// Club messages are handled one per press: only messages[0], the highest-priority one, is
        /// shown, and any later ones keep the group alive for further presses.
        /// </summary>
        private void OnClubMessage(LeftMessageGroup group)
        {
            if (group.messages.Count > 0)
            {
                // A message of another class at the head of this group is left in place, so the
                // button stays.
                LeftMessage.ClubMessage club = group.messages[0] as LeftMessage.ClubMessage;
                if (club != null)
                {
                    switch (club.clubType)
                    {
                        case LeftMessage.ClubMessage.Type.ClubJoin:
                            {
                                // If the club string is missing, no popup appears, but the message
                                // is still removed below.
                                string hint = ConfigRoot.GetInstance().GetClubStrings().agreeApplyHint;
                                if (hint != null)
                                {
                                    // agreeApplyHint is formatted with the target name only, as
                                    // {0}.
                                    hint = string.Format(hint, club.targetName);
                                    Popup popup = MessageBoxService.Show(hint, Popup.PopupStyle.Normal);
                                    popup.onConfirm = new Popup.PopupCallback(OnClubJoinConfirmed);
                                }
                                group.messages.RemoveAt(0);
                                break;
                            }
                        case LeftMessage.ClubMessage.Type.AgreeInvite:
                            {
                                string hint = ConfigRoot.GetInstance().GetClubStrings().joinSuccessHint2;
                                if (hint != null)
                                {
                                    hint = string.Format(hint, club.targetName);
                                    Popup popup = MessageBoxService.Show(hint, Popup.PopupStyle.Normal);
                                    popup.onConfirm = new Popup.PopupCallback(OnAgreeInviteConfirmed);
                                }
                                group.messages.RemoveAt(0);
                                break;
                            }
                        case LeftMessage.ClubMessage.Type.Invite:
                            {
                                // Two format strings are used here: with an inviter name, the
                                // inviter is {0} and the target {1}; without one, only the target
                                // name is passed.
                                string hint = ConfigRoot.GetInstance().GetClubStrings().inviteNotifyMsg;
                                if (string.IsNullOrEmpty(club.inviterName))
                                {
                                    hint = ConfigRoot.GetInstance().GetClubStrings().inviteNotifyMsgNoInviter;
                                }
                                if (hint != null)
                                {
                                    if (string.IsNullOrEmpty(club.inviterName))
                                    {
                                        hint = string.Format(hint, club.targetName);
                                    }
                                    else
                                    {
                                        hint = string.Format(hint, club.inviterName, club.targetName);
                                    }
                                    Popup popup = MessageBoxService.Show(hint, Popup.PopupStyle.Info);
                                    // The callbacks capture club, so they still have its clubId
                                    // after the message has been removed from the group below.
                                    popup.onConfirm = new Popup.PopupCallback(delegate (CallbackUserdata userdata)
                                    {
                                        // Confirm sends 3 and marks the club data dirty; decline
                                        // sends 1.
                                        RequestSender.SendFactionApplyDefault(club.clubId, (sbyte)3);
                                        ConfigRoot.GetInstance().MarkClubDirty(true);
                                    });
                                    popup.onDecline = new Popup.PopupCallback(delegate (CallbackUserdata userdata)
                                    {
                                        RequestSender.SendFactionApplyDefault(club.clubId, (sbyte)1);
                                    });
                                }
                                group.messages.RemoveAt(0);
                                break;
                            }
                        case LeftMessage.ClubMessage.Type.Recommend:
                            {
                                string hint = ConfigRoot.GetInstance().GetClubStrings().recommendNotifyMsg;
                                if (hint != null)
                                {
                                    hint = string.Format(hint, club.inviterName, club.targetName);
                                    Popup popup = MessageBoxService.Show(hint, Popup.PopupStyle.Info);
                                    popup.onConfirm = new Popup.PopupCallback(delegate (CallbackUserdata userdata)
                                    {
                                        // Only confirm reacts here, sending 2; no decline callback
                                        // is set for a recommendation.
                                        RequestSender.SendFactionApplyDefault(club.clubId, (sbyte)2);
                                    });
                                }
                                group.messages.RemoveAt(0);
                                break;
                            }
                        // Apply does not remove its message, so after the popup the group is still
                        // non-empty and the button stays until RemoveMessage or
                        // RemoveMessagesWhere takes the message out.
                        case LeftMessage.ClubMessage.Type.Apply:
                            {
                                string hint = ConfigRoot.GetInstance().GetClubStrings().newApplyHint;
                                if (hint != null)
                                {
                                    Popup popup = MessageBoxService.Show(hint, Popup.PopupStyle.Info);
                                    popup.onConfirm = new Popup.PopupCallback(OnClubApplyConfirmed);
                                }
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// System messages are simply discarded on press.
        /// </summary>
        private void OnSysMessage(LeftMessageGroup group)
        {
            group.messages.Clear();
        }

        /// <summary>
        /// Each press handles only groups[0], the highest-priority message group of the button. Its
        /// handler decides how many messages are consumed.
        /// </summary>
        private void HandleButtonGroup(LeftMessageButtonGroup buttonGroup)
        {
            LeftMessageGroup group = buttonGroup.groups[0];
            MessageHandler handler;
            if (!this.m_handlers.TryGetValue(group.messageType, out handler))
            {
                handler = null;
            }
            if (handler != null)
            {
                handler(group);
            }
            else
            {
                // A message type without a handler is consumed entirely, so the press still
                // empties the group.
                group.messages.Clear();
            }
            if (group.messages.Count == 0)
            {
                buttonGroup.groups.Remove(group);
            }
            // The button group is taken out and, if it still has groups, re-inserted so its
            // position follows its new Priority; an emptied button group stays out of the list,
            // which removes its button.
            this.m_buttonGroups.Remove(buttonGroup);
            if (buttonGroup.groups.Count != 0)
            {
                this.InsertButtonGroup(buttonGroup);
            }
            this.RefreshDialog();
        }

        /// <summary>
        /// Shows the dialog unless the world type is PlayRoom or None, then redraws it; returns no
        /// enumerator.
        /// </summary>
        public override IEnumerator LoadView()
        {
            if (GameWorld.GetWorldHost().GetWorldType() != Metadata.WorldType.PlayRoom && GameWorld.GetWorldHost().GetWorldType() != Metadata.WorldType.None)
            {
                this.m_iconDlg.Show(true);
            }
            this.RefreshDialog();
            return null;
        }

        /// <summary>
        /// Static entry point for other controllers; for example, SocialController pushes a
        /// FriendMessage when a fan is added.
        /// </summary>
        public static void PushMessage(LeftMessage message)
        {
            UIControllerProvider.GetLeftMessageIconController().AddMessage(message);
        }

        /// <summary>
        /// Does nothing when no controller is registered under this name.
        /// </summary>
        public static void RemoveMessage(LeftMessage message)
        {
            LeftMessageIconController controller = UIControllerManager.GetUIController<LeftMessageIconController>("UILeftMessageIconController");
            if (controller != null)
            {
                controller.RemoveMessageInternal(message, true);
            }
        }

        public static void RemoveMessagesWhere(MessageFilter filter)
        {
            LeftMessageIconController controller = UIControllerManager.GetUIController<LeftMessageIconController>("UILeftMessageIconController");
            if (controller != null)
            {
                controller.CollectAndRemoveMessages(filter, true);
            }
        }

        /// <summary>
        /// Matching messages are collected first and removed in a second pass, because removing
        /// inside the foreach would change the lists being enumerated and make the enumerator
        /// throw. A null filter selects every message. Each removal runs with refresh false, so the
        /// dialog is redrawn once at the end.
        /// </summary>
        private List<LeftMessage> CollectAndRemoveMessages(MessageFilter filter, bool refresh)
        {
            List<LeftMessage> removed = new List<LeftMessage>();
            foreach (LeftMessageButtonGroup buttonGroup in this.m_buttonGroups)
            {
                foreach (LeftMessageGroup group in buttonGroup.groups)
                {
                    foreach (LeftMessage message in group.messages)
                    {
                        if (filter == null || filter(message))
                        {
                            removed.Add(message);
                        }
                    }
                }
            }
            foreach (LeftMessage message in removed)
            {
                this.RemoveMessageInternal(message, false);
            }
            if (refresh)
            {
                this.RefreshDialog();
            }
            return removed;
        }

        /// <summary>
        /// Finds the button group for the message's button type, removes the message from it and
        /// re-sorts. A type without a button type, or with no such group, is ignored, and an
        /// emptied button group is not re-inserted.
        /// </summary>
        private void RemoveMessageInternal(LeftMessage message, bool refresh)
        {
            LeftMessageButtonGroup.ButtonType buttonType = LeftMessageButtonGroup.ButtonType.Message;
            if (this.m_buttonTypes.TryGetValue(message.MessageType, out buttonType))
            {
                LeftMessageButtonGroup found = null;
                foreach (LeftMessageButtonGroup buttonGroup in this.m_buttonGroups)
                {
                    if (buttonGroup.buttonType == buttonType)
                    {
                        found = buttonGroup;
                        break;
                    }
                }
                if (found != null)
                {
                    found.RemoveGroupMessage(message);
                    this.m_buttonGroups.Remove(found);
                    if (found.groups.Count != 0)
                    {
                        this.InsertButtonGroup(found);
                    }
                    if (refresh)
                    {
                        this.RefreshDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Reuses the existing button group for the type's button type or creates one, adds the
        /// message, then re-inserts the group so the list stays sorted by its updated Priority.
        /// </summary>
        private void AddMessage(LeftMessage message)
        {
            LeftMessageButtonGroup.ButtonType buttonType = LeftMessageButtonGroup.ButtonType.Message;
            if (this.m_buttonTypes.TryGetValue(message.MessageType, out buttonType))
            {
                LeftMessageButtonGroup found = null;
                foreach (LeftMessageButtonGroup buttonGroup in this.m_buttonGroups)
                {
                    if (buttonGroup.buttonType == buttonType)
                    {
                        found = buttonGroup;
                        break;
                    }
                }
                if (found != null)
                {
                    // Taken out here so that InsertButtonGroup can place it again by its new
                    // Priority.
                    this.m_buttonGroups.Remove(found);
                }
                else
                {
                    found = new LeftMessageButtonGroup();
                    found.buttonType = buttonType;
                }
                found.AddGroupMessage(message);
                this.InsertButtonGroup(found);
                this.RefreshDialog();
            }
        }

        /// <summary>
        /// Places the group before the first group with a strictly higher Priority, so the list
        /// ascends and a new group goes after others of equal priority. Example: with priorities
        /// [1, 3, 5], a group of priority 3 stops at index 2, giving [1, 3, 3, 5].
        /// </summary>
        private void InsertButtonGroup(LeftMessageButtonGroup buttonGroup)
        {
            // Removing first means a group already in the list is moved rather than listed twice.
            this.m_buttonGroups.Remove(buttonGroup);
            int index = 0;
            for (; index < this.m_buttonGroups.Count; index++)
            {
                if (buttonGroup.Priority < this.m_buttonGroups[index].Priority)
                {
                    break;
                }
            }
            this.m_buttonGroups.Insert(index, buttonGroup);
        }

        /// <summary>
        /// Turns off back-button messages for the dialog and shows it under the same world-type
        /// rule as LoadView. It then immediately displays any groups queued before the dialog was
        /// bound.
        /// </summary>
        public void BindIconDialog(UILeftMessageIconDlg dialog)
        {
            this.m_iconDlg = dialog;
            this.m_iconDlg.RecieveBackButtonMessage = false;
            if (GameWorld.GetWorldHost().GetWorldType() != Metadata.WorldType.PlayRoom && GameWorld.GetWorldHost().GetWorldType() != Metadata.WorldType.None)
            {
                this.m_iconDlg.Show(true);
            }
            this.m_iconDlg.DisplayButton(this.m_buttonGroups);
        }

        public void PushButtonGroup(LeftMessageButtonGroup buttonGroup)
        {
            this.HandleButtonGroup(buttonGroup);
        }

        /// <summary>
        /// Asks the loader for the dialog and redraws in its callback; if no dialog has been bound
        /// by then, OnIconDialogLoaded draws nothing.
        /// </summary>
        private void RefreshDialog()
        {
            UIComponentLoader.GetInstance().Load(typeof(UILeftMessageIconDlg), new Action<Component>(this.OnIconDialogLoaded));
        }

        /// <summary>
        /// The ClubJoin and AgreeInvite popups both open the club main view on confirm, while the
        /// Apply popup opens its apply list.
        /// </summary>
        private static void OnClubJoinConfirmed(CallbackUserdata userdata)
        {
            ClubMainController controller = UIControllerManager.GetUIController<ClubMainController>("UIClubMainController");
            controller.Show(true);
        }

        private static void OnAgreeInviteConfirmed(CallbackUserdata userdata)
        {
            ClubMainController controller = UIControllerManager.GetUIController<ClubMainController>("UIClubMainController");
            controller.Show(true);
        }

        private static void OnClubApplyConfirmed(CallbackUserdata userdata)
        {
            ClubMainController controller = UIControllerManager.GetUIController<ClubMainController>("UIClubMainController");
            controller.ShowApplyList(true);
        }

        private void OnIconDialogLoaded(Component component)
        {
            if (this.m_iconDlg != null)
            {
                this.m_iconDlg.DisplayButton(this.m_buttonGroups);
            }
        }

        /// <summary>
        /// Queue for one message type inside a button group. Messages are kept in descending
        /// priority, so Priority is that of the first message, or 0 when the queue is empty.
        /// </summary>
        public class LeftMessageGroup
        {
            public Metadata.LeftMessageType messageType;
            public List<LeftMessage> messages = new List<LeftMessage>();

            public int Priority
            {
                get
                {
                    return this.messages.Count == 0 ? 0 : this.messages[0].priority;
                }
            }

            public void InsertMessage(LeftMessage message)
            {
                // Messages of another type are rejected without notice.
                if (message.MessageType != this.messageType)
                {
                    return;
                }

                for (int i = 0; i < this.messages.Count; i++)
                {
                    // Duplicates are dropped using the existing message's IsSameMessage: identity
                    // for most messages, club id plus club type for ClubMessage.
                    if (this.messages[i].IsSameMessage(message))
                    {
                        return;
                    }
                }
                // The new message goes before the first one whose priority is less than or equal
                // to its own, so the order descends and a newcomer leads among equals. Example:
                // with [5, 3, 1], a new 3 stops at index 1, giving [5, 3(new), 3, 1].
                int index = 0;
                for (; index < this.messages.Count; index++)
                {
                    if (this.messages[index].priority <= message.priority)
                    {
                        break;
                    }
                }
                this.messages.Insert(index, message);
            }

            public void EraseMessage(LeftMessage message)
            {
                // List.Remove compares with Equals, which LeftMessage does not override, so only
                // that exact instance is removed.
                this.messages.Remove(message);
            }
        }

        /// <summary>
        /// Message groups behind one button, kept in descending Priority, so Priority is the
        /// highest message priority in the button, or 0 when it has no groups.
        /// </summary>
        public class LeftMessageButtonGroup
        {
            public enum ButtonType
            {
                Message,
            }
            public ButtonType buttonType;
            public List<LeftMessageGroup> groups = new List<LeftMessageGroup>();

            public int Priority
            {
                get
                {
                    return this.groups.Count == 0 ? 0 : this.groups[0].Priority;
                }
            }

            public int GroupCount
            {
                get
                {
                    return this.groups == null ? 0 : this.groups.Count;
                }
            }

            /// <summary>
            /// Takes the existing group for the message's type out of the list, or makes a new one,
            /// and inserts the message. The group then goes back before the first group whose
            /// Priority is less than or equal to its new one.
            /// </summary>
            public void AddGroupMessage(LeftMessage message)
            {
                LeftMessageGroup c = null;
                for (int i = 0; i < this.groups.Count; i++)
                {
                    if (this.groups[i].messageType == message.MessageType)
                    {
                        c = this.groups[i];
                        this.groups.Remove(c);
                    }
                }
                if (c == null)
                {
                    c = new LeftMessageGroup();
                    c.messageType = message.MessageType;
                    c.messages = new List<LeftMessage>();
                }
                c.InsertMessage(message);
                int index = 0;
                for (; index < this.groups.Count; index++)
                {
                    if (this.groups[index].Priority <= c.Priority)
                    {
                        break;
                    }
                }
                this.groups.Insert(index, c);
            }

            /// <summary>
            /// Removes the message from the first group of its type. An emptied group is dropped,
            /// and a group whose Priority changed is moved to keep the descending order. Example:
            /// groups with priorities [5, 3], the first holding messages [5, 2]; erasing the 5
            /// gives that group priority 2, and it is re-inserted at index 1, giving [3, 2].
            /// </summary>
            public void RemoveGroupMessage(LeftMessage message)
            {
                for (int i = 0; i < this.groups.Count; i++)
                {
                    if (this.groups[i].messageType == message.MessageType)
                    {
                        int oldID = this.groups[i].Priority;
                        this.groups[i].EraseMessage(message);
                        if (this.groups[i].messages.Count == 0)
                        {
                            this.groups.RemoveAt(i);
                        }
                        else if (oldID != this.groups[i].Priority)
                        {
                            LeftMessageGroup temp = this.groups[i];
                            this.groups.RemoveAt(i);
                            int j = 0;
                            for (; j < this.groups.Count; j++)
                            {
                                if (this.groups[j].Priority <= temp.Priority)
                                {
                                    break;
                                }
                            }
                            this.groups.Insert(j, temp);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Base queued notification; priority defaults to 1, and MessageType is fixed at construction
    /// by the subclass.
    /// </summary>
    public class LeftMessage
    {
        private Metadata.LeftMessageType messageType;
        public int priority = 1;

        public LeftMessage(Metadata.LeftMessageType type)
        {
            this.MessageType = type;
        }

        public Metadata.LeftMessageType MessageType
        {
            get
            {
                return this.messageType;
            }
            private set
            {
                this.messageType = value;
            }
        }

        /// <summary>
        /// The default duplicate test is identity; ClubMessage widens it.
        /// </summary>
        public virtual bool IsSameMessage(LeftMessage message)
        {
            return message == this;
        }

        public class MailMessage : LeftMessage
        {
            public MailMessage() : base(Metadata.LeftMessageType.NewMail)
            {
            }
        }

        public class FriendMessage : LeftMessage
        {
            public FriendMessage() : base(Metadata.LeftMessageType.NewFriend)
            {
            }
        }

        public class SysMessage : LeftMessage
        {
            public SysMessage() : base(Metadata.LeftMessageType.SysMessage)
            {
            }
        }

        public class ClubMessage : LeftMessage
        {
            public enum Type
            {
                Invite, //被邀请
                ClubJoin, //新受邀者
                AgreeInvite, //邀请成功
                Recommend, //推荐
                Apply, //自荐
            }

            public long clubId;
            public string targetName;
            public string inviterName;
            public Type clubType;
            public Metadata.Gender gender;

            public ClubMessage()
                : base(Metadata.LeftMessageType.NewClubMessage)
            {
            }

            /// <summary>
            /// Two club messages count as the same when both club id and club type match, so a
            /// second one is not queued while the first is pending.
            /// </summary>
            public override bool IsSameMessage(LeftMessage message)
            {
                if (!(message is ClubMessage))
                {
                    return false;
                }
                ClubMessage clubMessage = message as ClubMessage;
                return clubId == clubMessage.clubId && clubType == clubMessage.clubType;
            }
        }
    }

}
