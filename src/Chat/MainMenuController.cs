/*
 * Runs the main menu's two slide-out panels: a left list of menu entries built from config and a
 * right list of non-dance actions built from the action manager's templates. Setup wires the
 * dialogs, lists, tweens and task-guide widgets and must run before anything that reads them. The
 * panel state functions read the tweens and positions, and the click helpers toggle panels by
 * sending a click to the expand buttons. Static caches of menu items and command handlers are
 * shared by every instance. Event subscriptions made in the constructor are removed in
 * UnregisterEvents, and inventory refreshes update the task-guide badge.
 */
namespace Chat
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using App;
  using App.Avatars;
  using Data;
  using Metadata;
  using UnityEngine;

  public partial class MainMenuController : UIControllerBase
  {
      /// <summary>
      /// Standard items are left-menu entries keyed by a MainMenu.ItemType; Template items are
      /// right-list actions keyed by their template object.
      /// </summary>
      public enum MenuItemKind
      {
          Standard,
          Template
      }

      /// <summary>
      /// One row in either list; the guide matchers read Kind and ItemKey to find a row.
      /// </summary>
      public class MenuItem
      {
          public delegate void OnCommand(object Context);

          public OnCommand Command;

          public string IconPath;

          /// <summary>
          /// Holds a MainMenu.ItemType for Standard rows and the action template for Template rows.
          /// </summary>
          public object ItemKey;

          public string Label;
          /// <summary>
          /// Defaults to Standard when not set, because Standard is the enum's first member.
          /// </summary>
          public MenuItemKind Kind;
      }

    public static string[] platformChannels = new string[] { string.Empty, "laohu", "lt", "91", "360", "uc", "xiaomi", "wdj", "dangle", "bddk" };

    /// <summary>
    /// Left panel dialog holding the menu list and the task-guide button; assigned in Setup.
    /// </summary>
    private MBDlgBase leftDialog;

    /// <summary>
    /// Right panel dialog holding the action list; hidden while the shared action menu is open.
    /// </summary>
    private MBDlgBase rightDialog;

    private MBDlgBase modeDialog;

    private UIButton taskGuideButton;

    private GameObject taskCompletedGroup;

    private GameObject taskNewGroup;

    private GameObject taskInProgressGroup;

    private UIListView leftList;

    private UIListView rightList;

    /// <summary>
    /// Drives the left list's slide; IsLeftPanelOpen reads its direction and enabled flag.
    /// </summary>
    private TweenPosition leftTween;

    /// <summary>
    /// Sits on the right list's parent, not on the list itself, so IsRightPanelOpen checks the
    /// parent's position.
    /// </summary>
    private TweenPosition rightTween;

    /// <summary>
    /// Maps each menu item type to its static handler; static, so it is shared by all instances and
    /// rebuilt with the menu.
    /// </summary>
    private static Dictionary<MainMenu.ItemType, MenuItem.OnCommand> commandHandlers = new Dictionary<MainMenu.ItemType, MenuItem.OnCommand>();

    /// <summary>
    /// Cached left-menu entries shared by all instances; null means RefreshMenuList must rebuild
    /// them from config.
    /// </summary>
    private static MenuItem[] menuItems = null;

    /// <summary>
    /// When false the right list is left empty; changed through SetNonDanceMode.
    /// </summary>
    private bool showActions = true;

    /// <summary>
    /// Last state passed to SetActionState, applied again whenever the root becomes available or
    /// the action menu is shown.
    /// </summary>
    private bool actionState;

    private UIMainMenuRoot menuRoot;

    /// <summary>
    /// Static, so every new controller wipes earlier entries and starts with only the chat dialog
    /// marked true.
    /// </summary>
    private static Dictionary<string, bool> dialogStates = new Dictionary<string, bool>();

    public List<UIComponentLoader.ActionItem> actionItems = new List<UIComponentLoader.ActionItem>();

    public MainMenuController() : base("UIMainMenuController")
    {
      // Resetting the static caches here makes a new controller rebuild the menu from current
      // config and network state.
      dialogStates.Clear();
      dialogStates.Add("dialog_chat", true);
      menuItems = null;
      FocusHelper.onFocusTypeChanged += OnFocusTypeChanged;
      showActions = true;
      NonDanceActionManager.Instance().onCleared += RefreshActionList;
      // The action item checks the loader's IsDialogShown; the list is later handed to the loader
      // with the action menu.
      actionItems.Add(new UIComponentLoader.ActionItem(UIComponentLoader.GetInstance().IsDialogShown));
      Inventory.RefreshEvents.AddListener(new Action<int>(OnTaskChanged));
      Inventory.RefreshEvents.AddListener(new Action(RefreshTaskGuideButtons));
    }

    /// <summary>
    /// Undoes exactly the subscriptions made in the constructor.
    /// </summary>
    public override void UnregisterEvents()
    {
      FocusHelper.onFocusTypeChanged -= OnFocusTypeChanged;
      NonDanceActionManager.Instance().onCleared -= RefreshActionList;
      Inventory.RefreshEvents.RemoveListener(new Action<int>(OnTaskChanged));
      Inventory.RefreshEvents.RemoveListener(new Action(RefreshTaskGuideButtons));
    }

    private void OnTaskChanged(int id)
    {
      RefreshTaskGuideButtons();
    }

    /// <summary>
    /// The task guide's button, which the player guide points at; null before the menu is loaded.
    /// </summary>
    public UIButton GetTaskGuideButton()
    {
      return taskGuideButton;
    }

    /// <summary>
    /// While the shared action menu is open the right panel is hidden; on close it comes back and
    /// is collapsed if it was left expanded.
    /// </summary>
    private void OnActionMenuToggled(bool opened)
    {
      if (opened)
      {
        rightDialog.Show(false);
      }
      else
      {
        rightDialog.Show(true);
        if (IsRightPanelOpen())
        {
          ClickRightBack();
        }
      }
    }

    /// <summary>
    /// Outside the play room, a switch to focus kind b collapses both panels; each collapse only
    /// clicks when that panel is open.
    /// </summary>
    private void OnFocusTypeChanged()
    {
      if (GameWorld.GetWorldHost().GetWorldType() != WorldType.PlayRoom && FocusHelper.FocusType == FocusHelper.FocusKind.b)
      {
        ClickLeftBack();
        ClickRightBack();
      }
    }

    public override IEnumerator LoadView()
    {
      return UIComponentLoader.GetInstance().Load(typeof(UIMainMenuRoot));
    }

    /// <summary>
    /// Does nothing until Setup has stored a menu root.
    /// </summary>
    public void SetMenuVisible(bool visible)
    {
      if (null != menuRoot)
      {
        SetLeftDialogVisible(visible);
        SetActionMenuVisible(visible);
        SetInfoDialogVisible(visible);
      }
    }

    public void SetInfoDialogVisible(bool visible)
    {
      if (null != modeDialog)
      {
        modeDialog.Show(visible);
      }
    }

    /// <summary>
    /// After showing or hiding, the task-guide badge is refreshed; that refresh only acts while the
    /// left dialog is visible.
    /// </summary>
    public void SetLeftDialogVisible(bool visible)
    {
      if (null != leftDialog)
      {
        leftDialog.Show(visible);
        RefreshTaskGuideButtons();
      }
    }

    /// <summary>
    /// Picks one badge by priority over all tasks: any Air entry shows the completed group, else
    /// any Water entry the new group, else any Earth entry the in-progress group. With none of
    /// these the button and all groups are hidden. Example: one Water and one Earth task gives the
    /// new-task group only.
    /// </summary>
    public void RefreshTaskGuideButtons()
    {
      if (leftDialog != null && leftDialog.IsShow())
      {
        var allStars = TaskRegistry.GetInstance().GetTasks().Values;
        if (ExtendedEnumerable.Any(allStars, IsAirEntry))
        {
          NGUITools.SetActive(taskGuideButton.gameObject, true);
          NGUITools.SetActive(taskCompletedGroup, true);
          NGUITools.SetActive(taskNewGroup, false);
          NGUITools.SetActive(taskInProgressGroup, false);
        }
        else if (ExtendedEnumerable.Any(allStars, IsWaterEntry))
        {
          NGUITools.SetActive(taskGuideButton.gameObject, true);
          NGUITools.SetActive(taskCompletedGroup, false);
          NGUITools.SetActive(taskNewGroup, true);
          NGUITools.SetActive(taskInProgressGroup, false);
        }
        else if (ExtendedEnumerable.Any(allStars, IsEarthEntry))
        {
          NGUITools.SetActive(taskGuideButton.gameObject, true);
          NGUITools.SetActive(taskCompletedGroup, false);
          NGUITools.SetActive(taskNewGroup, false);
          NGUITools.SetActive(taskInProgressGroup, true);
        }
        else
        {
          NGUITools.SetActive(taskGuideButton.gameObject, false);
          NGUITools.SetActive(taskCompletedGroup, false);
          NGUITools.SetActive(taskNewGroup, false);
          NGUITools.SetActive(taskInProgressGroup, false);
        }
      }
    }

    /// <summary>
    /// Showing registers the action list with the loader under a fixed key, hiding removes that
    /// key; both paths then push the stored action state and type to the root.
    /// </summary>
    public void SetActionMenuVisible(bool visible)
    {
      if (null != rightDialog)
      {
        rightDialog.Show(visible);

        if (visible)
        {
          UIComponentLoader.GetInstance().AddActionMenu("MainMenu.ActionMenu", actionItems, OnActionMenuToggled);
        }
        else
        {
          UIComponentLoader.GetInstance().RemoveActionMenu("MainMenu.ActionMenu");
        }

        ApplyActionState();

        menuRoot.SetActionType(showActions);
      }
    }

    /// <summary>
    /// Order matters: both lists must be assigned before the two refresh calls, which skip their
    /// work while a list is null, and menuRoot must be set before RefreshActionList uses it.
    /// </summary>
    public void Setup(MBDlgBase limitGameTypesBar, MBDlgBase noticePanel, MBDlgBase switchEnviromentMode, UIMainMenuRoot rroot)
    {
      // A lifetime of -1 is given to the left dialog's root only.
      limitGameTypesBar.Root.LifeTime = -1;
      leftDialog = limitGameTypesBar;
      leftList = leftDialog.GetDlgItem<UIListView>("listDynamic_left");
      leftList.SetPrefabType<UIMenuListItem>("item_left");
      leftList.DefaultItemType = "item_left";
      leftTween = leftList.GetComponent<TweenPosition>();
      rightDialog = noticePanel;
      rightList = rightDialog.GetDlgItem<UIListView>("listDynamic_right");
      rightList.SetPrefabType<UIMenuListItem>("item_right");
      rightList.DefaultItemType = "item_right";
      // The right tween is taken from the list's parent, matching the position check in
      // IsRightPanelOpen.
      rightTween = rightList.transform.parent.GetComponent<TweenPosition>();
      menuRoot = rroot;

      // hasView follows whether a root was supplied.
      if (this.menuRoot == null)
      {
        this.hasView = false;
      }
      else
      {
        this.hasView = true;
      }

      RefreshActionList();
      RefreshMenuList();
      modeDialog = switchEnviromentMode;
      leftDialog.GetEventHandler("ImageButton_left").onClick = OnLeftExpandClick;
      rightDialog.GetEventHandler("ImageButton_right").onClick = OnRightExpandClick;
      taskGuideButton = leftDialog.GetDlgItem<UIButton>("ctrlgroup_taskGuide/Button_taskGuide");
      UIEventListener.Get(taskGuideButton.gameObject).onClick = OnOpenLellowStarList;
      taskCompletedGroup = leftDialog.GetDlgItem("ctrlgroup_taskGuide/ctrlgroup_completed");
      taskNewGroup = leftDialog.GetDlgItem("ctrlgroup_taskGuide/ctrlgroup_newTask");
      taskInProgressGroup = leftDialog.GetDlgItem("ctrlgroup_taskGuide/ctrlgroup_inProgress");
      // Registers the match functions under keys the guide's list glitter uses to locate a row by
      // a target command.
      ListItemBinder.GetInstance().Bind("MainMenu", leftList, MatchLeftListItem, null, null);
      ListItemBinder.GetInstance().Bind("ActionMenu", rightList, MatchRightListItem, null, null);
    }

    /// <summary>
    /// Back handling runs in stages and stops at the first that consumes it: shown dialogs on layer
    /// c, then those on layer b, then collapsing open panels, and only if nothing else applies a
    /// quit request.
    /// </summary>
    public void HandleBackButton()
    {
      bool handled = false;
      var allShowLeft = UIComponentLoader.GetInstance().GetShownDialogs(MBDialog.ScreenLayer.c);
      foreach (var MBDlg in allShowLeft)
      {
        if (MBDlg.BackButtonHandler())
        {
          handled = true;
          break;
        }
      }

      if (!handled)
      {
        var allShowRight = UIComponentLoader.GetInstance().GetShownDialogs(MBDialog.ScreenLayer.b);
        foreach (var MBDlg in allShowRight)
        {
          if (MBDlg.BackButtonHandler())
          {
            handled = true;
            break;
          }
        }
      }

      // Both panels may be collapsed by the same back press.
      if (!handled)
      {
        if (IsLeftPanelOpen())
        {
          ClickLeftButton();
          handled = true;
        }

        if (IsRightPanelOpen())
        {
          ClickRightButton();
          handled = true;
        }
      }

      if (!handled)
      {
        OnQuitRequested();
      }
    }

    /// <summary>
    /// Rebuilds the right list only when the mode actually changes.
    /// </summary>
    public void SetNonDanceMode(bool enabled)
    {
      if (enabled != showActions)
      {
        showActions = enabled;
        RefreshActionList();
      }
    }

    public void LeaveCurrentMode()
    {
      LocalPlayer.GetInstance().StopAction(false, true);
    }

    public void SetActionState(bool state)
    {
      actionState = state;
      ApplyActionState();
    }

    private void ApplyActionState()
    {
      if (null != menuRoot)
      {
        menuRoot.SetActionState(actionState);
      }
    }

    /// <summary>
    /// The switch action is attached to the popup's cancel callback; with a null action the popup
    /// only shows the text.
    /// </summary>
    private void ConfirmSwitch(string text, SwitchAction onSwitch)
    {
      Popup popup = MessageBoxService.Show(text, Popup.PopupStyle.Info);
      if (null != onSwitch)
      {
        popup.onCancel = (CallbackUserdata userdata) =>
        {
          onSwitch();
        };
      }
    }

    /// <summary>
    /// Chooses the quit flow by network state; the two flows differ only when no game loop is
    /// running.
    /// </summary>
    public void OnQuitRequested()
    {
      if (Game.Instance.NetworkState == LANRAREL.NetworkState.Offline)
      {
        RequestQuitOffline();
      }
      else
      {
        RequestQuitOnline();
      }
    }

    /// <summary>
    /// Inside a game loop the confirmation leaves it and shows the wait hall; in the role-creation
    /// room it closes the session and returns to login. In neither place nothing happens.
    /// </summary>
    private void RequestQuitOnline()
    {
      if (GameLoop.Current() != null)
      {
        string text = ConfigProvider.GetInstance().GetCommonString().switch_to_waithall;
        ConfirmSwitch(text, () =>
                 {
                   GameLoop.Leave();
                   WaitHallController wd = UIControllerProvider.GetWaitHallController();
                   wd.Show(true);
                 });
      }
      else if (RoleCreateRoom2.Current() != null)
      {
        string text = ConfigProvider.GetInstance().GetCommonString().switch_to_login;
        ConfirmSwitch(text, () =>
                 {
                   SessionManager.GetInstance().Close();
                   LoginWorld2.Enter(true);
                   // Clearing the cache makes the next menu rebuild from config for the new
                   // session.
                   menuItems = null;
                 });
      }
    }

    /// <summary>
    /// Same as the online flow, except that in the role-creation room the confirmation quits the
    /// application.
    /// </summary>
    private void RequestQuitOffline()
    {
      if (GameLoop.Current() != null)
      {
        string text = ConfigProvider.GetInstance().GetCommonString().switch_to_waithall;
        ConfirmSwitch(text, () =>
                 {
                   GameLoop.Leave();
                   WaitHallController wd = UIControllerProvider.GetWaitHallController();
                   wd.Show(true);
                 });
      }
      else if (RoleCreateRoom2.Current() != null)
      {
        string text = ConfigProvider.GetInstance().GetCommonString().quit_game;
        ConfirmSwitch(text, () =>
                 {
                   Application.Quit();
                 });
      }
    }

    /// <summary>
    /// Always empties the list first, so with showActions false it stays empty; each single
    /// template becomes a Template row whose command starts that template.
    /// </summary>
    private void RefreshActionList()
    {
      if (null != rightList)
      {
        rightList.RemoveAll();
        if (showActions == true)
        {
          foreach (NonDanceActionSingleTemplate template in NonDanceActionManager.Instance().SingleTemplates())
          {
            rightList.AddItem<ApproachActionState>(new ActionItemData
            {
              Info = new MenuItem
              {
                Label = template.command,
                ItemKey = template,
                Command = OnActionCommand,
                IconPath = template.icon_path,
                Kind = MenuItemKind.Template
              }
            });
          }

          // Runs after the rows are re-added so guide highlights do not point at removed rows.
          ListItemBinder.GetInstance().ClearGlitter(rightList);
        }

        menuRoot.SetActionType(this.showActions);
      }
    }

    /// <summary>
    /// Builds handlers before items because BuildMenuItems looks each type up in the handler map.
    /// </summary>
    private void RefreshMenuList()
    {
      if (null == menuItems)
      {
        BuildCommandHandlers();
        BuildMenuItems();
      }

      if (null != leftList)
      {
        leftList.RemoveAll();
        for (int i = 0; i < menuItems.Length; i++)
        {
          ActionItemData itemData = new ActionItemData { Info = menuItems[i] };
          leftList.AddItem(itemData);
        }

        ListItemBinder.GetInstance().ClearGlitter(leftList);
      }
    }

    /// <summary>
    /// Like most handlers below, toggles the target view by passing the negation of its current
    /// visibility.
    /// </summary>
    private static void OnItemBag(object context)
    {
      ItemBagController itemBag = UIControllerProvider.GetItemBagController();
      itemBag.SetVisible(!itemBag.IsShown());
    }

    private static void OnShop(object context)
    {
      ShopController shop = UIControllerProvider.GetShopController();
      shop.SetVisible(!shop.IsShowing());
    }

    private static void OnRank(object context)
    {
      RankController rank = UIControllerProvider.GetRankController();
      rank.ShowRank(!rank.IsRankVisible(), RankTables.RankKind.g);
    }

    private static void OnSocial(object context)
    {
      SocialController social = UIControllerProvider.GetSocialController();
      social.ShowSocialView(!social.IsSocialVisible());
    }

    /// <summary>
    /// When the list is shown it is hidden; otherwise the time in milliseconds is logged and
    /// PlatformApi.a is called with 1 and 10.
    /// </summary>
    private static void OnLineFriend(object context)
    {
      SocialController social = UIControllerProvider.GetSocialController();
      if (!social.IsLineFriendListShown())
      {
        App.Avatars.Logger.Info("UIMainMenuController：OnLineFriendOpen---start FetchPlatformFriendList time:{0}",
              (DateTime.Now - DateTime.Parse("1970-1-1")).TotalMilliseconds.ToString());
        ApiManager.PlatformApi.a(1, 10);
      }
      else
      {
        social.HideLineFriendList();
      }
    }

    private static void OnTask(object context)
    {
      TaskController task = UIControllerProvider.GetTaskController();
      task.Show(!task.IsShown(), 0);
    }

    private static void OnPersonalInfo(object context)
    {
      PersonalInfoController info = UIControllerProvider.GetPersonalInfoController();
      if (!info.SelfInfoVisible())
      {
        info.SetPendingPlayer(LocalPlayer.GetInstance().GetRoleId());
      }
      else
      {
        info.HideInfo();
      }
    }

    /// <summary>
    /// Three branches: a server time of 0 shows the no-lover hint; a marriage state of 0 opens the
    /// couple view for the local role; any other state registers the personal info view.
    /// </summary>
    private static void OnMarry(object context)
    {
      if (LocalPlayer.GetInstance().GetServerTime() == 0)
      {
        PersonalInfoString s = Config.Item<PersonalInfoString>();
        MessageBoxService.Show(s.textNoLoverHint);
      }
      else if (LocalPlayer.GetInstance().GetMarriageState() == 0)
      {
        CoupleController couple = UIControllerProvider.GetCoupleController();
        if (couple != null)
        {
          couple.Open(LocalPlayer.GetInstance().GetRoleId(), false);
        }
      }
      else
      {
        PersonalInfoController info = UIControllerProvider.GetPersonalInfoController();
        if (info != null)
        {
          info.RegisterPersonalInfoView();
        }
      }
    }

    private static void OnOption(object context)
    {
      SystemSettingController setting = UIControllerProvider.GetSystemSettingController();
      setting.Show(!setting.IsShown());
    }

    private static void OnMail(object context)
    {
      MailController mail = UIControllerProvider.GetMailController();
      mail.SetVisible(!mail.IsVisible);
    }

    private static void OnVip(object context)
    {
      VipController vip = UIControllerProvider.GetVipController();
      vip.ShowVip(!vip.IsVipVisible());
    }

    private static void OnActivity(object context)
    {
      ActivityMainController activity = UIControllerProvider.GetActivityMainController();
      activity.Toggle();
    }

    /// <summary>
    /// Always shows the helper and never hides it.
    /// </summary>
    private static void OnGameHelper(object context)
    {
      GameHelperController helper = UIControllerProvider.GetGameHelperController();
      helper.Show(true);
    }

    public static void ShareGame()
    {
      OnShare(null);
    }

    /// <summary>
    /// Context is tested as a single template, then as an interactive one; anything else keeps the
    /// default message. Any non-empty text, from the start attempt or that default, is shown in a
    /// popup.
    /// </summary>
    private static void OnActionCommand(object context)
    {
      var singleTemplate = context as NonDanceActionSingleTemplate;
      var interactiveTemplate = context as NonDanceActionInteractiveTemplate;
      string text = "Not a Action";
      if (singleTemplate != null)
      {
        NonDanceActionManager.Instance().TryStartAction(singleTemplate, out text);
      }
      else if (interactiveTemplate != null)
      {
        NonDanceActionManager.Instance().TryStartAction(interactiveTemplate, out text);
      }

      if (string.IsNullOrEmpty(text) == false)
      {
        MessageBoxService.Show(text, Popup.PopupStyle.Normal);
      }
    }

    private static void OnClub(object context)
    {
      ClubMainController club = UIControllerProvider.GetClubMainController();
      club.Show(true);
    }

    private static void OnFriendCenter(object context)
    {
      FriendCenterController friendCenter = UIControllerProvider.GetFriendCenterController();
      if (friendCenter != null)
      {
        friendCenter.ToggleMeeting();
      }
    }

    private static void OnForum(object context)
    {
      ForumManager.GetInstance().m();
    }

    private static void OnErrorFeedback(object context)
    {
      UIBugFeedBackRoot.ShowUp();
    }

    /// <summary>
    /// Closes when either the chapter list or a chapter is shown; otherwise opens with -1 for all
    /// three arguments.
    /// </summary>
    private static void OnCareer(object context)
    {
      ChapterController chapter = UIControllerProvider.GetChapterController();
      if (chapter.IsChapterListShown() || chapter.IsChapterShown())
      {
        chapter.Close();
      }
      else
      {
        chapter.Open(-1, -1, -1);
      }
    }

    /// <summary>
    /// Used for menu types without a registered handler, so clicking them does nothing.
    /// </summary>
    private static void OnNone(object context)
    {
    }

    /// <summary>
    /// Clearing first keeps Dictionary.Add from throwing on duplicate keys when the map is rebuilt.
    /// </summary>
    private static void BuildCommandHandlers()
    {
      commandHandlers.Clear();
      commandHandlers.Add(MainMenu.ItemType.Activity, OnActivity);
      commandHandlers.Add(MainMenu.ItemType.Career, OnCareer);
      commandHandlers.Add(MainMenu.ItemType.ErrorFeedback, OnErrorFeedback);
      commandHandlers.Add(MainMenu.ItemType.Forum, OnForum);
      commandHandlers.Add(MainMenu.ItemType.ItemBag, OnItemBag);
      commandHandlers.Add(MainMenu.ItemType.Mail, OnMail);
      commandHandlers.Add(MainMenu.ItemType.Option, OnOption);
      commandHandlers.Add(MainMenu.ItemType.PersonalInfo, OnPersonalInfo);
      commandHandlers.Add(MainMenu.ItemType.Marry, OnMarry);
      commandHandlers.Add(MainMenu.ItemType.Rank, OnRank);
      commandHandlers.Add(MainMenu.ItemType.Shop, OnShop);
      commandHandlers.Add(MainMenu.ItemType.Social, OnSocial);
      commandHandlers.Add(MainMenu.ItemType.LineFriend, OnLineFriend);
      commandHandlers.Add(MainMenu.ItemType.Task, OnTask);
      commandHandlers.Add(MainMenu.ItemType.VIP, OnVip);
      commandHandlers.Add(MainMenu.ItemType.Share, OnShare);
      commandHandlers.Add(MainMenu.ItemType.Club, OnClub);
      commandHandlers.Add(MainMenu.ItemType.FriendCenter, OnFriendCenter);
      commandHandlers.Add(MainMenu.ItemType.GameHelper, OnGameHelper);
    }

    /// <summary>
    /// Online, LineFriend is dropped when PlatformApi.b returns 0 and there are no line friends,
    /// and VIP is dropped when VIP is not open. Offline uses itemsOffline with no filtering. With
    /// any other network state the array ends up empty.
    /// </summary>
    private static void BuildMenuItems()
    {
      List<MenuItem> temp = new List<MenuItem>();
      MainMenu m = Config.Item<MainMenu>();
      int i;
      if (Game.Instance.NetworkState == LANRAREL.NetworkState.Onine)
      {
        for (i = 0; i < m.items.Length; i++)
        {
          if (m.items[i].type == MainMenu.ItemType.LineFriend)
          {
            if (ApiManager.PlatformApi.b() == 0 && false == FriendManager.HasLineFriends())
            {
              continue;
            }
          }

          if (m.items[i].type == MainMenu.ItemType.VIP && LocalPlayer.IsVipOpen() == false)
          {
            continue;
          }

          // Kind is left at Standard, which MatchLeftListItem relies on to compare the item type.
          temp.Add(new MenuItem
          {
            Command = commandHandlers.ContainsKey(m.items[i].type) ? commandHandlers[m.items[i].type] : OnNone,
            IconPath = m.items[i].sprite,
            Label = m.items[i].name,
            ItemKey = m.items[i].type
          });
        }
      }
      else if (Game.Instance.NetworkState == LANRAREL.NetworkState.Offline)
      {
        for (i = 0; i != m.itemsOffline.Length; ++i)
        {
          temp.Add(new MenuItem
          {
            Command = commandHandlers.ContainsKey(m.itemsOffline[i].type) ? commandHandlers[m.itemsOffline[i].type] : OnNone,
            IconPath = m.itemsOffline[i].sprite,
            Label = m.itemsOffline[i].name,
            ItemKey = m.itemsOffline[i].type
          });
        }
      }

      menuItems = temp.ToArray();
    }

    /// <summary>
    /// The Back variants click only when the panel is open, so they collapse but never expand.
    /// </summary>
    public void ClickLeftBack()
    {
      if (IsLeftPanelOpen())
      {
        ClickLeftButton();
      }
    }

    public void ClickRightBack()
    {
      if (IsRightPanelOpen())
      {
        ClickRightButton();
      }
    }

    /// <summary>
    /// Simulates a click on the expand button so the same handler and tween path runs as for a real
    /// tap; a missing receiver is tolerated.
    /// </summary>
    public void ClickLeftButton()
    {
      if (leftDialog != null)
      {
        leftDialog.GetDlgItem("ImageButton_left")
           .SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
      }
    }

    public void ClickRightButton()
    {
      if (rightDialog != null)
      {
        rightDialog.GetDlgItem("ImageButton_right").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
      }
    }

    /// <summary>
    /// Open if the tween is playing forward, or if it is idle and the list sits past x 400.
    /// Example: idle at x 450 is open, idle at x 0 is closed, and a tween playing backward is
    /// closed whatever the position.
    /// </summary>
    public bool IsLeftPanelOpen()
    {
      if (this.menuRoot == null)
      {
        return false;
      }

      return
        (this.leftTween.enabled && this.leftTween.direction == Direction.Forward) ||
        (!this.leftTween.enabled && this.leftList.transform.localPosition.x > 400);
    }

    /// <summary>
    /// Requires the list to be active in the hierarchy; then open if the parent's tween plays
    /// forward, or if it is idle with the parent at x -300 or less.
    /// </summary>
    public bool IsRightPanelOpen()
    {
      if (this.menuRoot == null)
      {
        return false;
      }

      return
        (this.rightList.gameObject.activeInHierarchy && this.rightTween.enabled && this.rightTween.direction == Direction.Forward) ||
        (this.rightList.gameObject.activeInHierarchy && (!this.rightTween.enabled && this.rightList.transform.parent.localPosition.x <= -300));
    }

    /// <summary>
    /// These predicates test each task's element state; the Pair forms serve FirstOrDefault over
    /// the key/value map.
    /// </summary>
    private static bool IsAirEntry(TaskEntry entry)
    {
      return entry.GetState() == Element.Air;
    }

    private static bool IsWaterEntry(TaskEntry entry)
    {
      return entry.GetState() == Element.Water;
    }

    private static bool IsEarthEntry(TaskEntry entry)
    {
      return entry.GetState() == Element.Earth;
    }

    private static bool IsAirPair(KeyValuePair<int, TaskEntry> pair)
    {
      return pair.Value.GetState() == Element.Air;
    }

    private static bool IsWaterPair(KeyValuePair<int, TaskEntry> pair)
    {
      return pair.Value.GetState() == Element.Water;
    }

    /// <summary>
    /// Dispatches the guide event, then reverses the panel's current state.
    /// </summary>
    private void OnLeftExpandClick(GameObject sender)
    {
      GlitterManager.GetInstance().Dispatch("SpandMenu");
      PlayPanelTween(leftTween, !IsLeftPanelOpen());
    }

    private void OnRightExpandClick(GameObject sender)
    {
      GlitterManager.GetInstance().Dispatch("SpandActionMenu");
      PlayPanelTween(rightTween, !IsRightPanelOpen());
    }

    /// <summary>
    /// Slides a panel open (its tween forward) or closed (backward), from where it stands.
    /// </summary>
    private static void PlayPanelTween(TweenPosition tween, bool open)
    {
      tween.direction = open ? Direction.Forward : Direction.Backward;
      tween.enabled = true;
    }

    /// <summary>
    /// Opens the task view at the key of the first Air task, else the first Water task, else at 0,
    /// which is also used when only Earth tasks exist.
    /// </summary>
    private static void OnOpenLellowStarList(GameObject sender)
    {
      TaskController taskController = UIControllerProvider.GetTaskController();
      if (ExtendedEnumerable.Any(TaskRegistry.GetInstance().GetTasks().Values, IsAirEntry))
      {
        taskController.Show(true, ExtendedEnumerable.FirstOrDefault(TaskRegistry.GetInstance().GetTasks(), IsAirPair, default(KeyValuePair<int, TaskEntry>)).Key);
      }
      else if (ExtendedEnumerable.Any(TaskRegistry.GetInstance().GetTasks().Values, IsWaterEntry))
      {
        taskController.Show(true,
              ExtendedEnumerable.FirstOrDefault(TaskRegistry.GetInstance().GetTasks(), IsWaterPair, default(KeyValuePair<int, TaskEntry>)).Key);
      }
      else
      {
        taskController.Show(true, 0);
      }
    }

    /// <summary>
    /// Standard rows with a key compare the item type cast to int with the target; any other row
    /// compares the target with its first child's id.
    /// </summary>
    private static bool MatchLeftListItem(RefreshableGroup ritem, Metadata.PlayerGuideStep.ListItemGlitter.SeachType glitterSeachType, int targetCommand)
    {
      ActionItemData menuItem = ritem as ActionItemData;
      if (menuItem != null && menuItem.Info.Kind == MenuItemKind.Standard && menuItem.Info.ItemKey != null)
      {
        return targetCommand == (int) menuItem.Info.ItemKey;
      }
      else
      {
        return targetCommand == ritem.GetItems()[0].GetId();
      }
    }

    /// <summary>
    /// Template rows compare the target with the template's id; other rows fall back to their first
    /// child's id.
    /// </summary>
    private static bool MatchRightListItem(RefreshableGroup ritem, Metadata.PlayerGuideStep.ListItemGlitter.SeachType glitterSeachType, int targetCommand)
    {
      ActionItemData menuItem = ritem as ActionItemData;
      if ((menuItem != null && menuItem.Info.Kind == MenuItemKind.Template) && (menuItem.Info.ItemKey != null))
      {
        return targetCommand == (menuItem.Info.ItemKey as Metadata.Template).id;
      }
      else
      {
        return targetCommand == ritem.GetItems()[0].GetId();
      }
    }

    private delegate void SwitchAction();
  }
}
