using System.Collections.Generic;
using App;
using App.Avatars;
using App.Transforms;
using Chat;
using Inventory;
using UnityEngine;
using Object = UnityEngine.Object;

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
        public List<UIComponentLoader.ActionItem> OverlayChecks = new List<UIComponentLoader.ActionItem>();

        private UIWaitingRoomJoyStick _joyStick;

        private UIWaitingRoomRoot _root;

        private UIWaitingRoomBuffDlg _buffDlg;

        /// <summary>
        /// The room's song and its difficulty (a level from 0 to 6, as text), as the room's notice tells them.
        /// </summary>
        private string _musicName = string.Empty;

        private string _musicDifficulty = "0";

        /// <summary>
        /// The room's last notice while the player was in its play room.
        /// </summary>
        private LANRAREL.RoomNotify _noticeAway;

        /// <summary>
        /// The challenge energy: what is left of the most the player can hold.
        /// </summary>
        private int _maxHp;

        private int _curHp;

        private int _curTtlBless;

        /// <summary>
        /// The room's interface level, named after the root that its start script adds.
        /// </summary>
        private const string LevelName = "UIWaitingRoomRoot";

        /// <summary>
        /// The room's scene, put away while the player is in the hall: a scene is joined once.
        /// </summary>
        private GameObject _scene;

        public WaitingRoomController(string name) : base(name)
        {
            MessageDispatcher.AddCommandHandler(name, LANRAREL.RoomNotify.COMMAND_TYPE, MessageDispatcher.MediumLimit, OnRoomNotify);
            MessageDispatcher.AddCommandHandler(name, LANRAREL.RoomOperate_Re.COMMAND_TYPE, MessageDispatcher.MediumLimit, OnRoomOperate);
            MessageDispatcher.AddCommandHandler(name, LANRAREL.RoomLeave_Re.COMMAND_TYPE, MessageDispatcher.MediumLimit, OnRoomLeave);
            MessageDispatcher.AddCommandHandler(name, LANRAREL.PlayerMoveNotify.COMMAND_TYPE, MessageDispatcher.MediumLimit, OnPlayerMove);
            MessageDispatcher.AddCommandHandler(name, LANRAREL.PlayerStopMoveNotify.COMMAND_TYPE, MessageDispatcher.MediumLimit, OnPlayerStopMove);
            MessageDispatcher.AddCommandHandler(name, LANRAREL.RoomAction_Re.COMMAND_TYPE, MessageDispatcher.MediumLimit, OnRoomAction);
        }

        /// <summary>
        /// Builds the room's screen, then joins the room's scene, whose player reads the screen's joystick; the
        /// chat window then takes the room's channel.
        /// </summary>
        public override System.Collections.IEnumerator LoadView()
        {
            yield return Game.StartCoroutine(InterfaceBundle.LoadLevel(LevelName, false));
            yield return Game.StartCoroutine(InterfaceBundle.LoadLevel(LevelName));
            yield return Game.StartCoroutine(RoomJoiner.Join(Game.Instance.waitRoom, GameLoop.Current().GetWorldId()));
            if (_scene != null)
            {
                _scene.SetActive(true);
            }
            UIControllerProvider.GetChatController().ShowChatDialog(Chat.Season.Spring);
        }

        /// <summary>
        /// The room as it is now: the session takes its scene, mode and zone, the screen its song's name and
        /// difficulty (the song's template), the roster its members, and the players the ones come in; those
        /// gone leave. The first notice of a room builds its screen; one that comes during the room's dance is
        /// read on the way back.
        /// </summary>
        private bool OnRoomNotify(LANRAREL.Command command)
        {
            LANRAREL.RoomNotify room = (LANRAREL.RoomNotify)command;
            GameSession session = GameSession.Instance();
            if (PlayRoomWorld.Current() != null && room.roomid == session.GetCurrRoomID())
            {
                _noticeAway = room;
                return true;
            }
            if (GameLoop.Current() == null || room.roomid != session.GetCurrRoomID())
            {
                return true;
            }
            session.SetRoom(room.scene, (Metadata.GameMode)room.mode, (Zone)room.type);
            Metadata.MusicTemplate music = (Metadata.MusicTemplate)Metadata.Template.GetValue(room.musicid);
            _musicName = music.name;
            _musicDifficulty = music.difficulty.ToString();
            List<long> members = new List<long>();
            foreach (LANRAREL.Rpcdata.RoomMemberInfo member in room.members)
            {
                members.Add(member.roleid);
                PlayerRecord record = new PlayerRecord { RoleId = member.roleid, Name = member.name.ToString(), Gender = (sbyte)member.gender, Level = member.level, Role = member.role, Ready = member.ready, Team = member.team };
                if (RoleRoster.Instance().AddPlayer(record))
                {
                    RoleRoster.Instance().GetPlayer(member.roleid).Ready = member.ready;
                    RoleRoster.Instance().GetPlayer(member.roleid).Team = member.team;
                }
                else
                {
                    ((PlayerList)RoleRoster.Instance()).AddPlayer(record);
                }
                Vector3 position = new Vector3(member.x, member.y, member.z);
                if (member.roleid == LocalPlayer.GetInstance().GetRoleId())
                {
                    session.SetTeam((Layer)member.team);
                    if (BoundsChecker.IsInvalid(LocalPlayer.GetInstance().GetDestination()))
                    {
                        LocalPlayer.GetInstance().SetDestination(position);
                    }
                }
                else if (PlayerManager.GetInstance().GetPlayer(member.roleid) == null)
                {
                    ElsePlayer player = new ElsePlayer(member.roleid.ToString(), (Metadata.Gender)member.gender);
                    player.SetRoleId(member.roleid);
                    player.SetDestination(position);
                    player.GetCharacter().LoadInventory(member.equipment);
                    player.GetCharacter().StartDownloads();
                    PlayerManager.GetInstance().AddPlayer(player);
                }
            }
            foreach (PlayerRecord record in new List<PlayerRecord>(RoleRoster.Instance().GetPlayers()))
            {
                if (!members.Contains(record.RoleId))
                {
                    RoleRoster.Instance().RemovePlayer(record.RoleId);
                    PlayerManager.GetInstance().RemovePlayer(record.RoleId);
                }
            }
            session.GetRoles().Clear();
            session.GetRoles().AddRange(members);
            Game.StartCoroutine(Load());
            if (_root != null)
            {
                _root.UpdateUI();
            }
            return true;
        }

        /// <summary>
        /// Back from the room's dance: the room is as the last notice that came meanwhile tells.
        /// </summary>
        public void Back()
        {
            if (_noticeAway != null)
            {
                OnRoomNotify(_noticeAway);
                _noticeAway = null;
            }
        }

        /// <summary>
        /// A member got ready (oper 2), cancelled it (3) or took a team (14); a refusal shows the server's error.
        /// </summary>
        private bool OnRoomOperate(LANRAREL.Command command)
        {
            LANRAREL.RoomOperate_Re operate = (LANRAREL.RoomOperate_Re)command;
            if (operate.retcode != 0)
            {
                MessageBoxService.ShowError(operate.retcode);
                return true;
            }
            PlayerRecord record = RoleRoster.Instance().GetPlayer(operate.roleid);
            if (record == null)
            {
                return true;
            }
            if (operate.oper == 14)
            {
                record.Team = (sbyte)operate.argument1;
                if (operate.roleid == LocalPlayer.GetInstance().GetRoleId())
                {
                    GameSession.Instance().SetTeam((Layer)operate.argument1);
                }
            }
            else
            {
                record.Ready = (sbyte)(operate.oper == 2 ? 1 : 0);
            }
            if (_root != null)
            {
                _root.UpdateState();
            }
            return true;
        }

        /// <summary>
        /// The player has left the room: the other players, the room's screen and its scene go, and the hall's
        /// world comes back.
        /// </summary>
        private bool OnRoomLeave(LANRAREL.Command command)
        {
            if (((LANRAREL.RoomLeave_Re)command).retcode != 0 || GameLoop.Current() == null)
            {
                return true;
            }
            foreach (PlayerRecord record in RoleRoster.Instance().GetPlayers())
            {
                PlayerManager.GetInstance().RemovePlayer(record.RoleId);
            }
            if (_root != null)
            {
                Object.Destroy(_root.gameObject);
            }
            if (MBCameraWaiting.Instance != null)
            {
                _scene = MBCameraWaiting.Instance.gameObject;
                _scene.SetActive(false);
            }
            Release();
            GameLoop.Leave();
            return true;
        }

        /// <summary>
        /// Another player walks: he heads for the place the server relays, facing the way he faced.
        /// </summary>
        private bool OnPlayerMove(LANRAREL.Command command)
        {
            LANRAREL.Rpcdata.PlayerMoveInfo info = ((LANRAREL.PlayerMoveNotify)command).info;
            MoveElsePlayer(info.roleid, info.move_mode, new Vector3(info.x, info.y, info.z), info.use_time);
            return true;
        }

        private bool OnPlayerStopMove(LANRAREL.Command command)
        {
            LANRAREL.Rpcdata.PlayerStopMoveInfo info = ((LANRAREL.PlayerStopMoveNotify)command).info;
            MoveElsePlayer(info.roleid, info.move_mode, new Vector3(info.x, info.y, info.z), info.dir);
            return true;
        }

        /// <summary>
        /// A member's action, the local player's too, runs on him (and his target) as the server tells it; a
        /// refusal shows the server's error.
        /// </summary>
        private bool OnRoomAction(LANRAREL.Command command)
        {
            LANRAREL.RoomAction_Re action = (LANRAREL.RoomAction_Re)command;
            if (action.retcode != 0)
            {
                MessageBoxService.ShowError(action.retcode);
                return true;
            }
            NonDanceActionManager.Instance().TryApplyAction(action.actionid, action.actiontype, action.roleid, action.targetroleid, false);
            return true;
        }

        /// <summary>
        /// The facing comes in hundredths of a degree (PlayerMovement.EncodeAngle).
        /// </summary>
        private static void MoveElsePlayer(long roleId, byte moveMode, Vector3 destination, int facing)
        {
            ElsePlayer player = PlayerManager.GetInstance().GetPlayer(roleId) as ElsePlayer;
            if (player == null)
            {
                return;
            }
            player.SetMoveMode(moveMode);
            player.SetDestination(destination);
            player.SetTargetRotation(Quaternion.Euler(0f, facing / 100f, 0f));
            player.SetLastClickTime(Time.time);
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
            foreach (List<LANRAREL.Rpcdata.Buff> buffs in SessionBuffs.GetInstance().BuffsByTempo.Values)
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
            return ModeVisualCatalog.GetInstance().GetName(GameSession.Instance().GetMode());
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
            PlayerRecord record = RoleRoster.Instance().FindPlayer(LocalPlayer.GetInstance().GetRoleId());
            return record != null && record.Role == 3;
        }

        /// <summary>
        /// The local player is ready (ready flag 1 in the roster).
        /// </summary>
        public bool IsReady()
        {
            PlayerRecord record = RoleRoster.Instance().FindPlayer(LocalPlayer.GetInstance().GetRoleId());
            return record != null && record.Ready == 1;
        }

        /// <summary>
        /// Opens the friend picker; each friend chosen is invited to the room.
        /// </summary>
        public void OnClickInvite()
        {
            InviteController invite = UIControllerProvider.GetInviteController();
            invite.Open(Stance.Standing, true);
            invite.onChosen = delegate(long[] ids, string[] names)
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
            chapter.Open(-1, -1, -1);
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
