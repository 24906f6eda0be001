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
    /// The waiting room's controller, kept under "UIWaitingRoomController": it holds the room's joystick
    /// once that dialog registers, the checks by which the screens that open over the room (personal
    /// info, rank) tell whether they are showing, and the wedding's total of blessings.
    /// </summary>
    public class WaitingRoomController : UIControllerBase
    {
        /// <summary>
        /// The visibility checks of the screens that open over the room; each screen adds its own once.
        /// </summary>
        public List<UIComponentLoader.ActionItem> eer = new List<UIComponentLoader.ActionItem>();

        private UIWaitingRoomJoyStick _joyStick;

        private UIWaitingRoomRoot _root;

        private UIWaitingRoomBuffDlg _buffDlg;

        /// <summary>
        /// The song chosen for the room and its difficulty (a level from 0 to 6, as text).
        /// </summary>
        private string _musicName = string.Empty;

        private string _musicDifficulty = "0";

        /// <summary>
        /// The challenge energy: what is left of the most the player can hold.
        /// </summary>
        private int _maxHp;

        private int _curHp;

        private int _curTtlBless;

        public WaitingRoomController(string name) : base(name)
        {
        }

        public void Register(UIWaitingRoomJoyStick joyStick)
        {
            _joyStick = joyStick;
        }

        /// <summary>
        /// A blessing arrived: the room's total becomes the given count.
        /// </summary>
        public void RefreshCurTtlBless(int totalBless)
        {
            _curTtlBless = totalBless;
        }

        /// <summary>
        /// The player leaves the room for the hall: the room's joystick and blessing total are dropped.
        /// </summary>
        public void G()
        {
            _joyStick = null;
            _curTtlBless = 0;
        }

        /// <summary>
        /// The room's screen, or null once it is destroyed.
        /// </summary>
        public void SetRoot(UIWaitingRoomRoot root)
        {
            _root = root;
        }

        /// <summary>
        /// The buff dialog of the room, filled now and whenever the buffs are asked for again.
        /// </summary>
        public void Register(UIWaitingRoomBuffDlg buffDlg)
        {
            _buffDlg = buffDlg;
            _buffDlg.RefreshUI();
        }

        /// <summary>
        /// The buffs of the session, in the order of their tempo; a tempo without buffs adds none.
        /// </summary>
        public List<BuffItem> GetSpecEffectList()
        {
            List<BuffItem> list = new List<BuffItem>();
            foreach (List<LANRAREL.Rpcdata.Buff> buffs in UUUU.b().cqt.Values)
            {
                foreach (LANRAREL.Rpcdata.Buff buff in buffs)
                {
                    list.Add(buff == null ? null : new BuffItem(buff));
                }
            }
            return list;
        }

        public int GetRoomID()
        {
            return GameSession.Instance().GetCurrRoomID();
        }

        public string GetMusicName()
        {
            return _musicName;
        }

        public string GetMusicDifficulty()
        {
            return _musicDifficulty;
        }

        /// <summary>
        /// The display name of the session's game mode.
        /// </summary>
        public string GetPlayingModeString()
        {
            return ModeVisualCatalog.GetInstance().GetName(GameSession.Instance().m());
        }

        /// <summary>
        /// The kind of room: a challenge of the career's levels or a normal room.
        /// </summary>
        public string GetPlayingRoomString()
        {
            return IsChallengeMode() ? "Challenge" : "Normal";
        }

        public int GetMaxHp()
        {
            return _maxHp;
        }

        public int GetCurentHp()
        {
            return _curHp;
        }

        /// <summary>
        /// Energy can be added while the player holds less than the most.
        /// </summary>
        public bool IsAdvanceShowHpAddBtnCondition()
        {
            return _curHp < _maxHp;
        }

        public bool IsChallengeMode()
        {
            return GameOptions.GetInstance().GetIsChallengeMode();
        }

        /// <summary>
        /// The local player holds the room (role 3 in the roster).
        /// </summary>
        public bool IsRoomOwner()
        {
            PlayerRecord record = RoleRoster.Instance().FindPlayer(LocalPlayer.GetInstance().d());
            return record != null && record.Role == 3;
        }

        /// <summary>
        /// The local player is ready (ready flag 1 in the roster).
        /// </summary>
        public bool IsReady()
        {
            PlayerRecord record = RoleRoster.Instance().FindPlayer(LocalPlayer.GetInstance().d());
            return record != null && record.Ready == 1;
        }

        /// <summary>
        /// Opens the friend picker; each friend chosen is invited to the room.
        /// </summary>
        public void OnClickInvite()
        {
            InviteController invite = UIControllerProvider.GetInviteController();
            invite.a(Stance.Standing, true);
            invite.dkl = delegate(long[] ids, string[] names)
            {
                foreach (long id in ids)
                {
                    RequestSender.SendRoomInvite(id);
                }
            };
        }

        /// <summary>
        /// Opens the shop, where the energy is bought.
        /// </summary>
        public void OnClickEnergyAdd()
        {
            UIControllerProvider.GetShopController().SetVisible(true);
        }

        /// <summary>
        /// Asks to change the user's part in the room (play or spectate).
        /// </summary>
        public void OnClickSpectate(Response roleType)
        {
            RequestSender.SendSwitchRoleType(roleType);
        }

        /// <summary>
        /// Switches the room between a normal room and a challenge; leaving a challenge cancels its
        /// stage.
        /// </summary>
        public void OnSelectRoomType()
        {
            bool challenge = !IsChallengeMode();
            if (!challenge)
            {
                RequestSender.SendCancelStage();
            }
            GameOptions.GetInstance().SetChallengeMode(challenge);
            if (_root != null)
            {
                _root.UpdateUI();
            }
        }

        /// <summary>
        /// Opens the chapter list to choose the challenge's level.
        /// </summary>
        public void OnClickSelectLevel()
        {
            ChapterController chapter = UIControllerProvider.GetChapterController();
            chapter.a(-1, -1, -1);
            Game.StartCoroutine(chapter.Load());
        }

        /// <summary>
        /// The owner starts the dance; a challenge starts its stage.
        /// </summary>
        public void OnClickStart(GameObject go)
        {
            RequestSender.SendRoomBegin(IsChallengeMode() ? 1 : 0);
        }

        public void OnClickReady(GameObject go)
        {
            RequestSender.SendRoomReady();
        }

        public void OnClickCancel(GameObject go)
        {
            RequestSender.SendRoomCancelReady();
        }

        /// <summary>
        /// Opens the song and scene chooser.
        /// </summary>
        public void OnClickSelectMusic(GameObject go)
        {
            Game.StartCoroutine(UIControllerProvider.GetCreateDanceSceneController().Load());
        }

        public void OnClickSelectScene(GameObject go)
        {
            Game.StartCoroutine(UIControllerProvider.GetCreateDanceSceneController().Load());
        }

        /// <summary>
        /// Opens the team picker of the room's screen.
        /// </summary>
        public void OnClickSelectTeam(GameObject go)
        {
            if (_root != null)
            {
                _root.OnSelectTeam();
            }
        }

        /// <summary>
        /// Leaves the room for the hall.
        /// </summary>
        public void OnClickBack(GameObject go)
        {
            RequestSender.SendRoomLeave();
            G();
        }
    }
}
