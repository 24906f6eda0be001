/*
 * Drives the waiting-room screen as a front end to the WaitingRoomController. OnPreInit fetches
 * the controller and creates every dialog. OnPostInit looks up widgets inside those dialogs, hooks
 * click handlers and paints the screen once. Only then does it register itself via SetRoot and ask
 * for the logic id of the current room. Clicks are forwarded to the controller, and the UI is
 * redrawn from controller state through UpdateUI and UpdateState. UpdateState switches between the
 * challenge (chapter) dialog and the normal start dialog, and between host and guest controls.
 * Each frame, Update ticks the current GameLoop, scrolls the music name and reapplies the offline
 * rule.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using App;
using App.Avatars;
using Chat;
using Data;
using Inventory;

public class UIWaitingRoomRoot : MBRootBase
{

    private const string START_GAME_STRING = "Start";
    private const string READY_GAME_STRING = "Ready";
    private const string CANCEL_READY_STRING = "Cancel";
    /// <summary>
    /// Width in characters of the window that _UpdateMusicNameLabel cuts from _musicName.
    /// </summary>
    private const int MUSIC_NAME_MAX_LENGTH = 10;

    /// <summary>
    /// Source of every value shown and target of every click; SetRoot(this) is called on it in
    /// OnPostInit and SetRoot(null) in OnDestroy.
    /// </summary>
    WaitingRoomController _controller;

    // UI Components
    MBDlgBase _dlgWaitingRoom;
    MBDlgBase _dlgStartGame;
    MBDlgBase _dlgBack;
    MBDlgBase _dlgStartChapter;
    UIWaitingRoomChapterInfoDlg _dlgSubchapterInfo;
    UIWaitingRoomJoyStick _dlgJoyStick;
    UIWaitingRoomChooseTeam _dlgChooseTeam;
    UIWaitingRoomMeetingDlg _dlgMeet;


    UILabel _labelStart;
    UILabel _labelMusicName;
    UILabel _labelGameMode;
    UILabel _labelRoomType;
    UICtrlGroup _groupChapterStartHost;
    UICtrlGroup _groupChapterStartGuest;
    GameObject _buttonChapterReady;
    GameObject _buttonChapterCancel;
    GameObject _buttonChapterInvite;
    GameObject _buttonChapterStart;
    GameObject _groupEnergy;
    GameObject _buttonChapterAddEnergy;
    UILabel _labelChapterEnergyMax;
    UILabel _labelChapterEnergy;
    SpectateSwitcher _spectateSwitchChapterHost;
    SpectateSwitcher _spectateSwitchChapterGuest;
    UICtrlGroup _groupStartHost;
    UICtrlGroup _groupStartGuest;
    UIImageButton _buttonSelectTeamGuest;



    UIImageButton _buttonReady;

    UIImageButton _buttonCancel;

    UIImageButton _buttonSelectTeamHost;

    UIImageButton _buttonStart;
    UIImageButton _buttonSelectMusic;
    UIImageButton _buttonSelectMusicGuest;
    UIImageButton _buttonSelectScene;
    UIImageButton _buttonInvite;

    UIImageButton _buttonSelectLevel;

    UIImageButton _buttonSpectateHost;

    UIImageButton _buttonSpectateGuest;

    GameObject _goBtnSwitchType = null;
    GameObject _goSwitchToNormal = null;
    GameObject _goSwitchToCareer = null;

    /// <summary>
    /// _InitDlgWaitingRoom replaces this placeholder with one entry per room-ID digit sprite it
    /// finds, so the final length depends on the dialog.
    /// </summary>
    GameObject[] _gosRoomID = new GameObject[3];

    /// <summary>
    /// The fixed length of 6 sets how many "Sprite_starN" items are looked up (N = 1..6) and how
    /// many stars SetMusicDifficulty paints.
    /// </summary>
    UISprite[] _spritesDifficulty = new UISprite[6];

    /// <summary>
    /// Set by ShowUIAtRightSide; UpdateState uses it to show or hide the host, guest and energy
    /// groups.
    /// </summary>
    bool _showRightUI = true;
    /// <summary>
    /// Holds ten leading spaces plus the music name; the spaces give the scroll a blank lead-in.
    /// </summary>
    string _musicName = "          ";
    /// <summary>
    /// Scroll position measured in characters, kept in the range 0 to _musicName.Length.
    /// </summary>
    float _musicNameAnimationCounter = 0.0f;
    /// <summary>
    /// -1 never equals a computed index, so the next frame always rewrites the label.
    /// </summary>
    int _musicNameAnimationIndex = 0;

    /// <summary>
    /// Undoes the SetRoot(this) made in OnPostInit.
    /// </summary>
    void OnDestroy()
    {
        _controller.SetRoot((UIWaitingRoomRoot)null);
    }

    /// <summary>
    /// Must run before OnPostInit: _InitUIComponent looks up items inside the dialogs created here,
    /// and UpdateUI reads from _controller.
    /// </summary>
    protected override void OnPreInit()
    {
        _controller = UIControllerProvider.GetWaitingRoomController();
        _CreateUIDialog();
    }

    /// <summary>
    /// Order matters: widgets must be found before _RegisterEvent null-checks them, and UpdateUI
    /// paints from controller state before the controller is handed this root.
    /// </summary>
    protected override void OnPostInit()
    {
        _InitUIComponent();
        _RegisterEvent();
        UpdateUI();
        _controller.SetRoot(this);
        RequestSender.SendGetLogicIdByRoomId(GameSession.Instance().GetCurrRoomID());
    }

    // Create / Init UI
    void _CreateUIDialog()
    {
        _CreateDlgWaitingRoom();
        _CreateDlgStartGame();
        _CreateDlgJoyStick();
        _CreateDlgStartChapter();
        _CreateDlgMeet();
        // Unlike the dialogs above, the back dialog's creation result is used without a null
        // check, and _InitDlgBack depends on it.
        _dlgBack = CreateDialog<MBDlgBase>("dialog_back").GetComponent<MBDlgBase>();
        // These three dialogs are created but no field here keeps a reference to them.
        CreateDialog<UIWaitingRoomPlayerList>("dialog_playerlist");
        CreateDialog<UIWaitingRoomLookerList>("dialog_spectatorList");
        CreateDialog<UIWaitingRoomBuffDlg>("dialog_buff");
        _CreateDlgChooseTeam();
        _dlgSubchapterInfo = CreateDialog<UIWaitingRoomChapterInfoDlg>("dialog_levelInfo").GetComponent<UIWaitingRoomChapterInfoDlg>();
    }

    void _CreateDlgWaitingRoom()
    {
        GameObject dlgObj = CreateDialog<MBDlgBase>("dialog_title");

        if (dlgObj != null)
        {
            _dlgWaitingRoom = dlgObj.GetComponent<MBDlgBase>();
        }
    }

    void _CreateDlgStartGame()
    {
        GameObject dlgObj = CreateDialog<MBDlgBase>("dialog_start");

        if (dlgObj != null)
        {
            _dlgStartGame = dlgObj.GetComponent<MBDlgBase>();
        }
    }


    void _CreateDlgStartChapter()
    {
        GameObject dlgObj = CreateDialog<MBDlgBase>("dialog_startChallenge");

        if (dlgObj != null)
        {
            _dlgStartChapter = dlgObj.GetComponent<MBDlgBase>();
        }
    }

    void _CreateDlgJoyStick()
    {
        GameObject dlgObj = CreateDialog<UIWaitingRoomJoyStick>("dialog_joystick");

        if (dlgObj != null)
        {
            _dlgJoyStick = dlgObj.GetComponent<UIWaitingRoomJoyStick>();
        }
    }

    void _CreateDlgChooseTeam()
    {
        GameObject dlgObj = CreateDialog<UIWaitingRoomChooseTeam>("dialog_chooseTeam");

        if (dlgObj != null)
        {
            _dlgChooseTeam = dlgObj.GetComponent<UIWaitingRoomChooseTeam>();
        }
    }

    void _CreateDlgMeet()
    {
        GameObject dlgObj = CreateDialog<UIWaitingRoomMeetingDlg>("dialog_meet");
        if (dlgObj != null)
        {
            _dlgMeet = dlgObj.GetComponent<UIWaitingRoomMeetingDlg>();
        }
    }

    void _InitUIComponent()
    {
        _InitDlgWaitingRoom();
        _InitDlgStartGame();
        _InitDlgStartChapter();
        _InitDlgBack();
    }

    /// <summary>
    /// ShowUp receives the HP sprite from the chapter dialog's "ctrlgroup_HP" group.
    /// </summary>
    public void ShowSubchapterBeginCounter(bool show)
    {
        if (show)
        {
            _dlgSubchapterInfo.ShowUp(_dlgStartChapter.GetDlgItem("ctrlgroup_HP/Sprite_hp"));
        }
        else
        {
            _dlgSubchapterInfo.Show(false);
        }
    }

    /// <summary>
    /// Besides showing or hiding the title dialog, the stored flag makes UpdateState hide or
    /// restore the start and energy groups.
    /// </summary>
    public void ShowUIAtRightSide(bool show)
    {
        _dlgWaitingRoom.Show(show);
        _showRightUI = show;
        UpdateState();
    }

    /// <summary>
    /// Caches the title dialog's labels, buttons, room-ID digit sprites and difficulty stars; every
    /// lookup is skipped when the dialog was not created.
    /// </summary>
    void _InitDlgWaitingRoom()
    {
        if (_dlgWaitingRoom != null)
        {
            _labelMusicName = _dlgWaitingRoom.GetDlgItem<UILabel>("Label_songModel");
            _labelGameMode = _dlgWaitingRoom.GetDlgItem<UILabel>("Label_playingModel");
            _labelRoomType = _dlgWaitingRoom.GetDlgItem<UILabel>("Label_roomMode");

            _buttonSelectLevel = _dlgWaitingRoom.GetDlgItem<UIImageButton>("Button_chooseLevel");
            _buttonSelectMusic = _dlgWaitingRoom.GetDlgItem<UIImageButton>("Button_chooseMuisc");
            _buttonSelectMusicGuest = _dlgWaitingRoom.GetDlgItem<UIImageButton>("Button_chooseMuiscGuest");
            _goBtnSwitchType = _dlgWaitingRoom.GetDlgItem("Button_switch");
            _goSwitchToCareer = _goBtnSwitchType.transform.Find("Label_toLevel").gameObject;
            _goSwitchToNormal = _goBtnSwitchType.transform.Find("Label_toNormal").gameObject;
            List<GameObject> listGoRoomID = new List<GameObject>();
            // Probes "Sprite_roomIDGuest0", "Sprite_roomIDGuest1", and so on, stopping at the
            // first name that returns null, so a gap in numbering ends the search early.
            for (int i = 0; ; ++i)
            {
                GameObject goRoomIDBit = _dlgWaitingRoom.GetDlgItem("Sprite_roomIDGuest" + i);
                if (goRoomIDBit == null)
                {
                    break;
                }
                else
                {
                    listGoRoomID.Add(goRoomIDBit);
                }
            }
            // With four digits found, the array becomes [item3, item2, item1, item0], and
            // SetRoomID hands it to SpriteHelper in that order.
            listGoRoomID.Reverse();
            _gosRoomID = listGoRoomID.ToArray();

            // Star names are 1-based, so "Sprite_star1" lands at index 0 and "Sprite_star6" at
            // index 5.
            for (int levelIndex = 1; levelIndex <= _spritesDifficulty.Length; levelIndex++)
            {
                _spritesDifficulty[levelIndex - 1] = _dlgWaitingRoom.GetDlgItem<UISprite>("Sprite_star" + levelIndex);
            }
        }

    }

    /// <summary>
    /// Host controls come from the host group and guest controls from the guest group. Both
    /// spectate buttons share the name "Button_spectate" and are told apart only by their group.
    /// </summary>
    void _InitDlgStartGame()
    {
        if (_dlgStartGame != null)
        {
            _groupStartGuest = _dlgStartGame.GetDlgItem<UICtrlGroup>("ctrlgroup_startGuest");
            _groupStartHost = _dlgStartGame.GetDlgItem<UICtrlGroup>("ctrlgroup_startHost");
            _buttonStart = _groupStartHost.Get<UIImageButton>("Button_start");
            _buttonInvite = _groupStartHost.Get<UIImageButton>("Button_invite");
            _buttonSelectScene = _groupStartHost.Get<UIImageButton>("Button_chooseStage");
            _buttonReady = _groupStartGuest.Get<UIImageButton>("Button_ready");
            _buttonCancel = _groupStartGuest.Get<UIImageButton>("Button_cancel");
            _buttonSelectTeamHost = _groupStartHost.Get<UIImageButton>("Button_chooseTeamHost");
            _buttonSelectTeamGuest = _groupStartGuest.Get<UIImageButton>("Button_chooseTeamGuest");
            _buttonSpectateHost = _groupStartHost.Get<UIImageButton>("Button_spectate");
            _buttonSpectateGuest = _groupStartGuest.Get<UIImageButton>("Button_spectate");
            // _OfflineUIRefresh reads _dlgWaitingRoom, so _InitDlgWaitingRoom has to run before
            // this method.
            _OfflineUIRefresh();
        }
    }

    void _InitDlgStartChapter()
    {
        if (_dlgStartChapter != null)
        {
            _groupChapterStartGuest = _dlgStartChapter.GetDlgItem<UICtrlGroup>("ctrlgroup_challengeGuest");
            _groupChapterStartHost = _dlgStartChapter.GetDlgItem<UICtrlGroup>("ctrlgroup_challengeHost");
            _buttonChapterStart = _dlgStartChapter.GetDlgItem("ctrlgroup_challengeHost/Button_challenge");
            _buttonChapterInvite = _dlgStartChapter.GetDlgItem("ctrlgroup_challengeHost/Button_invite");
            _buttonChapterReady = _dlgStartChapter.GetDlgItem("ctrlgroup_challengeGuest/Button_ready");
            _buttonChapterCancel = _dlgStartChapter.GetDlgItem("ctrlgroup_challengeGuest/Button_cancel");
            _groupEnergy = _dlgStartChapter.GetDlgItem("ctrlgroup_HP");
            _buttonChapterAddEnergy = _dlgStartChapter.GetDlgItem("ctrlgroup_HP/Button_addHP");
            _labelChapterEnergyMax = _dlgStartChapter.GetDlgItem<UILabel>("ctrlgroup_HP/Label_totalHp");
            _labelChapterEnergy = _dlgStartChapter.GetDlgItem<UILabel>("ctrlgroup_HP/Label");
            // Each switcher is built from a spectate button and two child label names; UpdateState
            // calls refresh on the host or guest one.
            _spectateSwitchChapterHost = new SpectateSwitcher(_groupChapterStartHost.Get("Button_spectate"),
                "Label_spectate", "Label_join");
            _spectateSwitchChapterGuest = new SpectateSwitcher(_groupChapterStartGuest.Get("Button_spectate"),
                "Label_spectate", "Label_join");
            _OfflineUIRefresh();
        }
    }

    void _InitDlgBack()
    {
        _dlgBack.GetEventHandler("Button_back").onClick += OnClickBack;
    }

    void _RegisterEvent()
    {
        // Each time the start dialog is shown, UpdateState runs again.
        _dlgStartGame.EventDialogShow += delegate(MBDlgBase dlg) { UpdateState(); };


        // Normal-mode and chapter-mode buttons share the same handlers, and each handler passes
        // the clicked GameObject on to the controller.
        if (_buttonStart != null) UIEventListener.Get(_buttonStart.gameObject).onClick += OnClickStart;
        if (_buttonChapterStart != null) UIEventListener.Get(_buttonChapterStart.gameObject).onClick += OnClickStart;

        if (_buttonChapterInvite != null)
            UIEventListener.Get(_buttonChapterInvite.gameObject).onClick += delegate(GameObject go)
            {
                _controller.OnClickInvite();
            }
        ;
        if (_buttonChapterCancel != null) UIEventListener.Get(_buttonChapterCancel.gameObject).onClick += OnClickCancel;
        if (_buttonChapterReady != null) UIEventListener.Get(_buttonChapterReady.gameObject).onClick += OnClickReady;
        // _buttonChapterAddEnergy is already a GameObject, so it goes to UIEventListener.Get
        // directly.
        if (_buttonChapterAddEnergy != null)
            UIEventListener.Get(_buttonChapterAddEnergy).onClick += delegate(GameObject go)
            {
                _controller.OnClickEnergyAdd();
            }
        ;


        if (_buttonReady != null) UIEventListener.Get(_buttonReady.gameObject).onClick += OnClickReady;
        if (_buttonCancel != null) UIEventListener.Get(_buttonCancel.gameObject).onClick += OnClickCancel;

        if (_buttonSelectMusic != null) UIEventListener.Get(_buttonSelectMusic.gameObject).onClick += OnClickSelectMusic;
        if (_buttonSelectMusicGuest != null) UIEventListener.Get(_buttonSelectMusicGuest.gameObject).onClick += OnClickSelectMusic;
        if (_buttonSelectScene != null) UIEventListener.Get(_buttonSelectScene.gameObject).onClick += OnClickSelectScene;
        if (_buttonSelectTeamHost != null) UIEventListener.Get(_buttonSelectTeamHost.gameObject).onClick += OnClickSelectTeam;
        if (_buttonSelectTeamGuest != null) UIEventListener.Get(_buttonSelectTeamGuest.gameObject).onClick += OnClickSelectTeam;
        if (_buttonInvite != null) UIEventListener.Get(_buttonInvite.gameObject).onClick += delegate (GameObject go) {
            _controller.OnClickInvite();
        };
        if (_buttonSelectLevel != null) UIEventListener.Get(_buttonSelectLevel.gameObject).onClick += OnClickSelectLevel;


        if (_goBtnSwitchType != null) UIEventListener.Get(_goBtnSwitchType.gameObject).onClick += OnClickSwitchType;

        if (_buttonSpectateHost != null) UIEventListener.Get(_buttonSpectateHost.gameObject).onClick += OnClickSpectate;
        if (_buttonSpectateGuest != null) UIEventListener.Get(_buttonSpectateGuest.gameObject).onClick += OnClickSpectate;
    }

    /// <summary>
    /// An identity of Response.Ok sends Response.Retry; any other identity sends Response.Cancel.
    /// UpdateState uses the same test to label the guest button "Label_join" for Ok and
    /// "Label_spectate" otherwise.
    /// </summary>
    void OnClickSpectate(GameObject go)
    {
        _controller.OnClickSpectate(GameSession.Instance().GetIdentity() == Response.Ok ? Response.Retry : Response.Cancel);
    }

    void OnClickSwitchType(GameObject go)
    {
        _controller.OnSelectRoomType();
    }

    void OnClickSelectLevel(GameObject go)
    {
        _controller.OnClickSelectLevel();
    }

    void OnClickStart(GameObject go)
    {
        _controller.OnClickStart(go);
    }

    void OnClickReady(GameObject go)
    {
        _controller.OnClickReady(go);
    }

    void OnClickCancel(GameObject go)
    {
        _controller.OnClickCancel(go);

    }
    void OnClickSelectMusic(GameObject go)
    {
        _controller.OnClickSelectMusic(go);

    }

    void OnClickSelectScene(GameObject go)
    {
        _controller.OnClickSelectScene(go);
    }

    void OnClickSelectTeam(GameObject go)
    {
        _controller.OnClickSelectTeam(go);

    }

    void OnClickBack(GameObject go)
    {
        _controller.OnClickBack(go);

    }

    //UI logic
    public void UpdateUI()
    {
        SetRoomID(_controller.GetRoomID());
        SetMusicName(_controller.GetMusicName());
        SetGameMode(_controller.GetPlayingModeString());
        SetRoomType(_controller.GetPlayingRoomString());

        SetMusicDifficulty(_controller.GetMusicDifficulty());
        UpdateTeamUI();
        UpdateState();
        UpdateChapterEnergy();
        // Each UpdateUI call with this flag set starts one more coroutine.
        if (MBConsole.whetherAutoStart)
        {
            Game.StartCoroutine(_Co_EnterPlayRoom());
        }
    }

    /// <summary>
    /// After two seconds it presses start with a null GameObject, so _controller.OnClickStart
    /// receives null here. The press is skipped if the controller is gone.
    /// </summary>
    IEnumerator _Co_EnterPlayRoom()
    {
        yield return new WaitForSeconds(2f);

        if (_controller != null)
        {
            OnClickStart(null);
        }
    }

    /// <summary>
    /// Does nothing when no digit sprites were found or when the first one is null.
    /// </summary>
    public void SetRoomID(int ID)
    {
        if (_gosRoomID.Length > 0 && _gosRoomID[0] != null)
        {
            SpriteHelper.SpriteSetNumber(ID, _gosRoomID, "common_sprite_numA",
                SpriteHelper.AtlasKind.Right, true);
        }
    }

    public void SetRoomName(string name)
    {
    }


    /// <summary>
    /// Example: "Song" becomes ten spaces plus "Song", 14 characters. The counter restarts at 0,
    /// and the index of -1 makes the next Update redraw the label.
    /// </summary>
    public void SetMusicName(string name)
    {
        if (_labelMusicName != null)
        {
            _musicName = "          " + name;
            _musicNameAnimationCounter = 0.0f;
            _musicNameAnimationIndex = -1;
        }
    }

    /// <summary>
    /// The current GameLoop, when there is one, is ticked from this MonoBehaviour's Update. Every
    /// frame the music name scrolls and the offline rule is reapplied.
    /// </summary>
    void Update()
    {
        if (GameLoop.Current() != null)
        {
            GameLoop.Current().Update();
        }

        _UpdateMusicNameLabel();
        _OfflineUIRefresh();
    }

    public void SetGameMode(string mode)
    {
        if (_labelGameMode != null)
        {
            _labelGameMode.text = mode;
        }
    }
    public void SetRoomType(string type)
    {
        if (_labelRoomType != null)
        {
            _labelRoomType.text = type;
        }
    }



    /// <summary>
    /// The string must be an integer, or int.Parse throws. Example: "3" gives stars 1–3
    /// "common_sprite_a100" and stars 4–6 "common_sprite_a99"; 6 or more fills all six, 0 or less
    /// fills none. Nothing is painted when the first star was not found.
    /// </summary>
    public void SetMusicDifficulty(string difficulty)
    {
        int level = int.Parse(difficulty);

        if (_spritesDifficulty[0] != null)
        {
            for (int index = 0; index < _spritesDifficulty.Length; index++)
            {
                if (index < level)
                {
                    _spritesDifficulty[index].spriteName = "common_sprite_a100";
                }
                else
                {
                    _spritesDifficulty[index].spriteName = "common_sprite_a99";
                }

            }

        }
    }

    /// <summary>
    /// The team dialog receives RequestSender.SendSetTeam as its callback; the state is then
    /// recomputed.
    /// </summary>
    public void OnSelectTeam()
    {
        _dlgChooseTeam.ShowDialog(RequestSender.SendSetTeam);
        UpdateState();
    }

    /// <summary>
    /// The add-energy button is visible only while the controller's IsAdvanceShowHpAddBtnCondition
    /// holds.
    /// </summary>
    public void UpdateChapterEnergy()
    {
        _labelChapterEnergyMax.text = _controller.GetMaxHp().ToString();
        _labelChapterEnergy.text = _controller.GetCurentHp().ToString();
        NGUITools.SetActive(_buttonChapterAddEnergy, _controller.IsAdvanceShowHpAddBtnCondition());
    }

    /// <summary>
    /// Both team buttons, with the child names listed, are shown in challenge or meet mode and
    /// hidden otherwise.
    /// </summary>
    public void UpdateTeamUI()
    {
        if (GameOptions.GetInstance().GetIsChallengeMode() || GameOptions.GetInstance().GetIsMeetMode())
        {
            SpriteHelper.SetActiveDeeply(_buttonSelectTeamGuest.gameObject, true, new string[]
            {
                "SlicedSprite (common_button_a02_normal)",
                "Label_chooseTeam"
            });
            SpriteHelper.SetActiveDeeply(_buttonSelectTeamHost.gameObject, true, new string[]
            {
                "SlicedSprite (common_button_a02_normal)",
                "Label_chooseTeam"
            });
        }
        else
        {
            SpriteHelper.SetActiveDeeply(_buttonSelectTeamGuest.gameObject, false, new string[]
            {
                "SlicedSprite (common_button_a02_normal)",
                "Label_chooseTeam"
            });
            SpriteHelper.SetActiveDeeply(_buttonSelectTeamHost.gameObject, false, new string[]
            {
                "SlicedSprite (common_button_a02_normal)",
                "Label_chooseTeam"
            });
        }
    }

    public void ButtonSwitchShow(bool show)
    {
        if (null != _goBtnSwitchType)
        {
            NGUITools.SetActive(_goBtnSwitchType, show);
        }
    }

    public void UpdateState()
    {
        // 挑战还是联机
        if (!_controller.IsChallengeMode())
        {
            // Challenge mode shows only the chapter dialog; otherwise only the start dialog.
            // Show(true) is called only on a hidden dialog, and the start dialog's EventDialogShow
            // handler calls UpdateState again.
            _dlgStartChapter.Show(false);
            if (!_dlgStartGame.IsShow()) _dlgStartGame.Show(true);
        }
        else
        {
            if (!_dlgStartChapter.IsShow()) _dlgStartChapter.Show(true);
            _dlgStartGame.Show(false);
        }

        // 房主还是访客

        if (_controller.IsRoomOwner())
        {
            // Host: the music button in normal mode, the level button in challenge mode; the guest
            // music button stays hidden either way.
            if (!_controller.IsChallengeMode() && _buttonSelectMusic != null)
            {
                NGUITools.SetActive(_buttonSelectMusic.gameObject, true);
                NGUITools.SetActive(_buttonSelectMusicGuest.gameObject, false);
                NGUITools.SetActive(_buttonSelectLevel.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_buttonSelectMusic.gameObject, false);
                NGUITools.SetActive(_buttonSelectMusicGuest.gameObject, false);
                NGUITools.SetActive(_buttonSelectLevel.gameObject, true);
            }

            // This branch only ever shows the switch button, never hides it; Zone.East and
            // Zone.Center leave its current state alone.
            if (GameSession.Instance().GetMeetingType() != Zone.East &&
                GameSession.Instance().GetMeetingType() != Zone.Center)
            {
                NGUITools.SetActive(_goBtnSwitchType, true);
            }

            // The switch button shows "Label_toNormal" in challenge mode and "Label_toLevel"
            // otherwise.
            if (_controller.IsChallengeMode())
            {
                NGUITools.SetActive(_goSwitchToNormal, true);
                NGUITools.SetActive(_goSwitchToCareer, false);
            }
            else
            {
                NGUITools.SetActive(_goSwitchToNormal, false);
                NGUITools.SetActive(_goSwitchToCareer, true);
            }

            if (_controller.IsChallengeMode())
            {
                // The host chapter group and the energy group follow _showRightUI, while the guest
                // chapter group is always hidden.
                NGUITools.SetActive(_groupChapterStartHost.gameObject, _showRightUI);
                NGUITools.SetActive(_groupEnergy.gameObject, _showRightUI);
                NGUITools.SetActive(_groupChapterStartGuest.gameObject, false);

                NGUITools.SetActive(_buttonChapterInvite, true);
                NGUITools.SetActive(_buttonChapterStart, true);
                _spectateSwitchChapterHost.refresh();
            }
            else
            {
                // This branch runs only outside challenge mode, so the show argument here is
                // always true.
                SpriteHelper.SetActiveDeeply(_buttonSelectScene.gameObject, !_controller.IsChallengeMode(),
                    new string[]
                    {
                        "SlicedSprite (common_button_a02_normal)",
                        "Label_chooseStage"
                    });

                // 无挑战模式的房主显示
                _groupStartGuest.Show(false);
                _groupStartHost.Show(_showRightUI);
                // The host spectate button always shows its "Label_spectate" label, never
                // "Label_join".
                NGUITools.SetActive(_buttonSpectateHost.transform.Find("Label_join").gameObject,
                                  false);
                NGUITools.SetActive(_buttonSpectateHost.transform.Find("Label_spectate").gameObject, true);
                // When the meeting type is Zone.Center, the host's spectate and invite buttons are
                // hidden.
                if (GameSession.Instance().GetMeetingType() == Zone.Center)
                {
                    SpriteHelper.SetActiveDeeply(_buttonSpectateHost.gameObject, false, new string[]
                    {
                        "SlicedSprite (common_button_a02_normal)",
                        "Label_join",
                        "Label_spectate"
                    });
                    SpriteHelper.SetActiveDeeply(_buttonInvite.gameObject, false, new string[]
                    {
                        "SlicedSprite (common_button_a02_normal)",
                        "Label_invite"
                    });
                   
                }
            }
        }
        else
        {
            // Guest: only the guest music button is shown, and the room-type switch is always
            // hidden.
            if (_buttonSelectMusic != null)
            {
                NGUITools.SetActive(_buttonSelectLevel.gameObject, false);
                NGUITools.SetActive(_buttonSelectMusic.gameObject, false);
                NGUITools.SetActive(_buttonSelectMusicGuest.gameObject, true);
            }

            NGUITools.SetActive(_goBtnSwitchType, false);
            if (_controller.IsChallengeMode())
            {
                NGUITools.SetActive(_groupChapterStartHost.gameObject, false);
                NGUITools.SetActive(_groupEnergy.gameObject, _showRightUI);
                NGUITools.SetActive(_groupChapterStartGuest.gameObject, _showRightUI);
                // Ready and cancel swap on IsReady, so exactly one of them is visible.
                NGUITools.SetActive(_buttonChapterCancel, _controller.IsReady());
                NGUITools.SetActive(_buttonChapterReady, !_controller.IsReady());
                _spectateSwitchChapterGuest.refresh();
            }
            else
            {
                // 无挑战模式的访客显示
                _groupStartGuest.Show(_showRightUI);
                _groupStartHost.Show(false);

                // The labels match the value OnClickSpectate sends: identity Ok shows
                // "Label_join", any other identity shows "Label_spectate".
                NGUITools.SetActive(_buttonSpectateGuest.transform.Find("Label_join").gameObject,
                                  GameSession.Instance().GetIdentity() == Response.Ok);
                NGUITools.SetActive(_buttonSpectateGuest.transform.Find("Label_spectate").gameObject,
                                 GameSession.Instance().GetIdentity() != Response.Ok);
                if (_buttonReady != null && _buttonCancel != null)
                {
                    var isready = _controller.IsReady();

                    NGUITools.SetActive(_buttonReady.gameObject, !isready);
                    NGUITools.SetActive(_buttonCancel.gameObject, isready);
                }
            }
        }
    }

    /// <summary>
    /// Advances the counter by 4 characters per second and wraps it by subtracting the text length.
    /// The label is rewritten only when the whole-number index changes. Example with "
    /// Song" (14 chars): counter 11.3 gives index 11 and Substring(11, min(3, 10)), which is "ong".
    /// Counter 14.2 wraps to 0.2, giving index 0 and ten spaces.
    /// </summary>
    void _UpdateMusicNameLabel()
    {
        if (_labelMusicName != null)
        {
            _musicNameAnimationCounter += 4.0f * Time.deltaTime;
            if (_musicNameAnimationCounter >= _musicName.Length)
            {
                _musicNameAnimationCounter -= _musicName.Length;
            }

            int newIndex = (int)System.Math.Floor(_musicNameAnimationCounter);
            if (_musicNameAnimationIndex != newIndex)
            {
                _musicNameAnimationIndex = newIndex;
                int length = System.Math.Min(_musicName.Length - newIndex, MUSIC_NAME_MAX_LENGTH);
                _labelMusicName.text = _musicName.Substring(newIndex, length);
            }
        }
    }

    /// <summary>
    /// Has an effect only when Game.Instance.ClientMode is Fade.Out. Because Update calls it every
    /// frame, it hides the switch button again each frame after UpdateState shows it, once the
    /// title dialog reports IsReady.
    /// </summary>
    void _OfflineUIRefresh()
    {
        if (Game.Instance.ClientMode != Fade.Out)
        {
            return;
        }

        if (_dlgWaitingRoom.IsReady)
        {
            NGUITools.SetActive(_goBtnSwitchType, false);
        }
    }
}
