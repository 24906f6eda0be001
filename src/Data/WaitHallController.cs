using System.Collections;
using System.Collections.Generic;
using App;
using App.Avatars;
using App.Transforms;
using Chat;
using Inventory;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// The wait hall: its screen, the character standing in it and the rooms it lists.
    /// </summary>
    public class WaitHallController : UIControllerBase
    {
        /// <summary>
        /// The hall's interface level, named after the root that its start script adds.
        /// </summary>
        private const string LevelName = "UIWaitHallRoot";

        /// <summary>
        /// The hall whose rooms are listed and entered, and how many rooms a query asks for.
        /// </summary>
        public const int Hall = 0;

        public const int PageSize = 20;

        private static CharacterDisplay display;

        private bool locked;

        public WaitHallController(string name) : base(name)
        {
            MessageDispatcher.AddProtocolHandler(name, LANRAREL.GetRoomList_Re.PROTOCOL_TYPE, MessageDispatcher.MediumLimit, OnRoomList);
            MessageDispatcher.AddCommandHandler(name, LANRAREL.RoomCreate_Re.COMMAND_TYPE, MessageDispatcher.MediumLimit, delegate(LANRAREL.Command answer)
            {
                return OnRoomEntered(((LANRAREL.RoomCreate_Re)answer).retcode, ((LANRAREL.RoomCreate_Re)answer).roomid);
            });
            MessageDispatcher.AddCommandHandler(name, LANRAREL.RoomEnter_Re.COMMAND_TYPE, MessageDispatcher.MediumLimit, delegate(LANRAREL.Command answer)
            {
                return OnRoomEntered(((LANRAREL.RoomEnter_Re)answer).retcode, ((LANRAREL.RoomEnter_Re)answer).roomid);
            });
            MessageDispatcher.AddCommandHandler(name, LANRAREL.RoomRandomEnter_Re.COMMAND_TYPE, MessageDispatcher.MediumLimit, delegate(LANRAREL.Command answer)
            {
                return OnRoomEntered(((LANRAREL.RoomRandomEnter_Re)answer).retcode, ((LANRAREL.RoomRandomEnter_Re)answer).roomid);
            });
        }

        /// <summary>
        /// Asks the server for the first page of the hall's rooms.
        /// </summary>
        public void QueryRooms()
        {
            RequestSender.SendRoomListQueryDefault(Hall, 0, PageSize - 1, 0, 0);
        }

        /// <summary>
        /// The hall's rooms, in place of those listed before.
        /// </summary>
        private bool OnRoomList(LANRAREL.IO.Protocol protocol)
        {
            RoomList.Instance().GetRooms().Clear();
            RoomList.Instance().Update(((LANRAREL.GetRoomList_Re)protocol).rooms);
            return true;
        }

        /// <summary>
        /// A room made or entered: the hall gives way to the waiting room; a refusal shows the server's error.
        /// </summary>
        private bool OnRoomEntered(int retcode, int roomId)
        {
            if (retcode != 0)
            {
                MessageBoxService.ShowError(retcode);
                return true;
            }
            Show(false);
            GameLoop.Enter(roomId);
            return true;
        }

        public override IEnumerator LoadView()
        {
            yield return Game.StartCoroutine(InterfaceBundle.LoadLevel(LevelName, false));
            yield return Game.StartCoroutine(InterfaceBundle.LoadLevel(LevelName));
        }

        /// <summary>
        /// Puts that character in the hall in place of the one there; null leaves the hall empty.
        /// </summary>
        public static void SetCharacter(CharacterDisplay character)
        {
            if (display != null && display != character)
            {
                display.SetRenderersEnabled(false);
            }
            display = character;
            if (display != null)
            {
                display.SetRenderersEnabled(true);
            }
        }

        /// <summary>
        /// The character standing in the hall.
        /// </summary>
        public CharacterDisplay GetCharacter()
        {
            return display;
        }

        /// <summary>
        /// Shows the hall's character again.
        /// </summary>
        public void ShowCharacter()
        {
            if (display != null)
            {
                display.SetRenderersEnabled(true);
            }
        }

        /// <summary>
        /// Shows or hides the hall's screen; a locked hall stays shown.
        /// </summary>
        public void Show(bool show)
        {
            if (!show && locked)
            {
                return;
            }
            GameObject root = UIRootObjectMananger.GetRoot(LevelName);
            if (root != null)
            {
                NGUITools.SetActive(root, show);
            }
        }

        /// <summary>
        /// Opens the hall, unlocked.
        /// </summary>
        public void Open()
        {
            locked = false;
            Show(true);
        }

        /// <summary>
        /// Opens the hall; a locked one is not hidden until it is opened unlocked.
        /// </summary>
        public void OpenLocked(bool lockHall)
        {
            Show(true);
            locked = lockHall;
        }

        /// <summary>
        /// Shows the hall with the role's own character, dressed in its worn items, and asks for its
        /// rooms, as the world enters it with a role.
        /// </summary>
        public void ShowWithRole()
        {
            Show(true);
            SetCharacter(AvatarPreview.GetDemo(LocalPlayer.GetInstance().GetGender()));
            AvatarPreview.LoadDefaultDemo();
            QueryRooms();
        }

        /// <summary>
        /// Puts the fresh brief in place of the listed room of the same id, then tells the list's
        /// watchers.
        /// </summary>
        public void UpdateRoom(RoomBrief brief)
        {
            RoomList rooms = RoomList.Instance();
            List<RoomBrief> list = rooms.GetRooms();
            int index = list.FindIndex(room => room.Id == brief.Id);
            if (index < 0)
            {
                return;
            }
            list[index] = brief;
            if (rooms.Changed != null)
            {
                rooms.Changed(rooms);
            }
        }
    }
}
