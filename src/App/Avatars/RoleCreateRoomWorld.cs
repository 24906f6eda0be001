/*
 * Enters the world where a role is created or, when the account already has one, the waiting hall,
 * and drives its loading screen. Enter resets the session and both rosters, asks the server for
 * social data when a role exists, and starts EnterRoutine. EnterRoutine waits for downloads and
 * joins the role-create level; once the level is joined, WorldDataRoutine loads the hall prefabs,
 * the effects, the message boxes and each world controller, raising Game.CurProgress from 0 to 1.
 * After its waits, the routine checks that the world host is still of this world type and stops if
 * it is not.
 */
using System.Collections;
using System.Collections.Generic;

using Metadata;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using LANRAREL.Marshal;
using UI;
using Chat;
using Data;
using App.Transforms;

namespace App.Avatars
{
	/// <summary>
	/// 简历角色界面的World
	/// </summary>
    class RoleCreateRoom2 : GameWorld
    {
		/// <summary>
		/// The role-creation view is shown when no role exists yet, the waiting hall otherwise; the main
		/// menu and the navigation page go with the hall.
		/// </summary>
		private static void ShowRoleCreateOrHall(bool showRoleCreate)
		{
			RoleCreateController roleCreate = global::Data.UIControllerProvider.GetRoleCreateRoomController();
			WaitHallController waitHall = global::Data.UIControllerProvider.GetWaitHallController();
			roleCreate.SetVisible(showRoleCreate);
			MainMenuController mainMenu = global::Data.UIControllerProvider.GetMainMenuController();
			mainMenu.SetActionState(!showRoleCreate);
			mainMenu.SetMenuVisible(!showRoleCreate);
			global::Data.UIControllerProvider.GetNavigationPageController().ShowDialog(!showRoleCreate);
			if (showRoleCreate)
			{
				waitHall.Show(false);
			}
			else
			{
				waitHall.ShowWithRole();
			}
		}
		
		public static RoleCreateRoom2 Enter()
		{
			RoleCreateRoom2 result = new RoleCreateRoom2();

			global::Data.WaitingRoomController waitingRoom = UIControllerManager.GetUIController<global::Data.WaitingRoomController>("UIWaitingRoomController");
			if (waitingRoom != null)
			{
				waitingRoom.G();
			}

			global::Data.UIControllerProvider.GetActivityAdBoardController();
			
			MBLoadingUIRoot.Instance.Open();
			Game.CurProgress = 0f;
			
			// The callback is built once and cached in a static field, so every entry hands the
			// loading bar the same delegate, which reports Game.CurProgress.
			if(progressCallback == null)
			{
				progressCallback = new MBLoadingProgress.ProgressCallback(GetProgress);
			}
			
			MBLoadingProgress.progressDelegate = progressCallback;
		
			//Download items if you creat role again.
			if (global::Data.Session.GetInstance().IsFirstRoleCreate())
			{
				if(!Game.isItemsRequiredLoaded)
				{
					ChartMarkComparer.LoadDefaultEquips();
					Game.isItemsRequiredLoaded = true;
				}
			}
			else
			{
				// Only entries after the first start the character's downloads and fill the shop
				// from the shop item templates. Both paths load the default equipment at most once
				// per run, guarded by the shared flag.
				LocalPlayer.GetInstance().GetCharacter().StartDownloads();
				
				if (!Game.isItemsRequiredLoaded)
				{
					ChartMarkComparer.LoadDefaultEquips();
					Game.isItemsRequiredLoaded = true;
				}
				
				Shop.Init(Metadata.Template.Items<ShopItemTemplate>());
			}
			// The first-time value is read before it is cleared, so only the first entry passes
			// true to the routines and later entries see false.
			bool isFirstRoleCreate = global::Data.Session.GetInstance().IsFirstRoleCreate();
			global::Data.Session.GetInstance().SetFirstRoleCreate(false);

			GameSession.Instance().Reset();
			RoleRoster.Instance().Clear();
			PlayerRoster.Instance().Clear();
			
			
			// Without a positive role id these requests are skipped, and WorldDataRoutine later
			// shows the role-create view instead of the hall.
			if (global::Data.Session.GetInstance().GetRoleId() > 0L)
			{
				// 请求好友信息
                global::Data.SocialListRequests.RequestFriends();
				// 请求邮件信息
                global::Data.SocialListRequests.RequestMails();
				// 请求黑名单
                global::Data.SocialListRequests.RequestBlacklist(); 
				// 请求申请者信息
				global::Chat.LocalMailboxes.GetInstance().RequestFriendApplications();
				// The role's tasks, which the main menu's task guide shows.
				TaskRegistry.GetInstance().Request();
				
				// 请求富文本系统消息
                global::Inventory.RefreshEvents.RefreshAll();
				LocalPlayer.GetInstance().SetTouchMoving(false);
				GlitterManager.GetInstance().Dispatch("EnterWorldRoleCreateWorld");
			}

			// Enter returns before loading finishes; the rest runs in the coroutine.
			Game.StartCoroutine(RoleCreateRoom2.EnterRoutine(isFirstRoleCreate));
			global::Chat.ii.OwnPhoto.Request();
			return result;
		}
		
		private static IEnumerator EnterRoutine(bool firstTime)
		{
			yield return Game.WaitForDownload();
			Game.CurProgress = 0.1f;
			// If another world took over during the wait, the level is not joined and nothing
			// further loads.
			if (GameWorld.GetWorldHost().GetWorldType() == WorldType.RoleCreateRoom)
			{
				// LoadWorldData runs only once the level is joined, and the lambda carries
				// firstTime through to it.
				RoomJoiner.StartJoin(Game.Instance.roleCreateRoom, 0, new RoomJoiner.JoinedHandler(() => LoadWorldData(firstTime)));
				if (!global::Data.InventorySync.GetInstance().WasRequested())
				{
					global::Data.InventorySync.GetInstance().Request();
				}
			}
		}
		
		private static void LoadWorldData(bool firstTime)
		{
			Game.StartCoroutine(RoleCreateRoom2.WorldDataRoutine(firstTime));
		}
		
		private static List<UIControllerBase> GetWorldControllers()
		{
			List<UIControllerBase> list = new List<UIControllerBase>();
			list.Add(global::Data.UIControllerProvider.GetWaitHallController());
			list.Add(global::Data.UIControllerProvider.GetMainMenuController());
			list.Add(global::Data.UIControllerProvider.GetRoleCreateRoomController());
			list.Add(global::Data.UIControllerProvider.GetChatController());
			list.Add(global::Data.UIControllerProvider.GetNavigationPageController());
			return list;
		}
		
		private static IEnumerator WorldDataRoutine(bool firstTime)
		{
			// The hall data bundle loads only when the VolumeSettings mode is 0 and this run has
			// not loaded it yet. The flag is set only after both loads finish.
			if ((int)global::Inventory.VolumeSettings.GetMode() == 0 && !DownloadPaths.waitHallDataLoaded)
			{
				//japanese scene takes longer time to load,so download it before waiting hall.(NOTICE:scene is depandent by this waiting prefab)
				yield return Game.StartCoroutine(InterfaceBundle.LoadLevel("UIPrefabs_WaitHallData", false));
				yield return Game.StartCoroutine(InterfaceBundle.LoadLevel("UIPrefabs_WaitHallData"));
				MBCollector.Instace.StartOnce();
				DownloadPaths.waitHallDataLoaded = true;
			}
			if(!DownloadPaths.hallEffectsLoaded)
			{
				yield return Game.StartCoroutine(global::Chat.HallEffects.LoadEffects());
			}
			List<UIControllerBase> controllers = RoleCreateRoom2.GetWorldControllers();
			Game.CurProgress = 0.2f;
			if (GameWorld.GetWorldHost().GetWorldType() != WorldType.RoleCreateRoom)
			{
			    yield break;
			}
			yield return Game.StartCoroutine(global::Chat.MessageBoxService.Load());
			global::Data.UIControllerProvider.GetCoveredSelectController();
			AvatarPreview.CreateDemos();
			for (int index = 0; index < controllers.Count; index++)
			{
				// Leaving the world between controller loads stops the routine before the next
				// controller loads.
				if (GameWorld.GetWorldHost().GetWorldType() != WorldType.RoleCreateRoom)
				{
				    yield break;
				}
				yield return Game.StartCoroutine(controllers[index].Load());
				// Progress climbs from 0.2 toward 0.9 without reaching it. With 5 controllers it
				// is 0.2 + 0.7 × 1/6 ≈ 0.317 after the first and 0.2 + 0.7 × 5/6 ≈ 0.783 after the
				// last, and then it is set to 1.
				Game.CurProgress = 0.2f + 0.7f * ((float)index + 1f) / ((float)controllers.Count + 1f);
			}
			Game.CurProgress = 1f;
			if (global::Data.Session.GetInstance().GetRoleId() > 0L)
			{
				RoleCreateRoom2.ShowRoleCreateOrHall(false);
				// On the first entry only, one icon message is pushed if any friend is online, and
				// another if either mail box holds an unread mail.
				if (firstTime)
				{
					if(global::Data.SocialListRequests.CountFriendsOnline() > 0)
					{
						LeftMessageIconController.PushMessage(new LeftMessage.FriendMessage());
					}
					if(ExtendedEnumerable.Any<Mail>(global::Chat.LocalMailboxes.GetInstance().GetSystemBox().Values, ms => !global::Chat.LocalMailboxes.IsRead(ms)) || ExtendedEnumerable.Any<Mail>(global::Chat.LocalMailboxes.GetInstance().GetUserBox().Values, mu => !global::Chat.LocalMailboxes.IsRead(mu)))
					{
						LeftMessageIconController.PushMessage(new LeftMessage.MailMessage());
					}
				}
			}
			else
			{
				RoleCreateRoom2.ShowRoleCreateOrHall(true);
			}
			// The host may be null at this point, so it is tested before its type. The loading
			// screen closes only while this world is still current.
			if (GameWorld.GetWorldHost() == null || GameWorld.GetWorldHost().GetWorldType() != WorldType.RoleCreateRoom)
			{
			    yield break;
			}
			global::Data.UIControllerProvider.GetLoginController().SetVisible(false);
			MBLoadingUIRoot.Instance.Close();
			EventCenter.GetInstance().Raise(EventCenter.EventType.b);
		}
		
		/// <summary>
		/// Appends without checking for an existing id, so the same id can be listed more than
		/// once.
		/// </summary>
		public void AddRecord(long id, int number, string text, byte flag, short value)
		{
			List<RoomRecord> list = records;
			RoomRecord record = new RoomRecord();
			record.Id = id;
			record.Number = number;
			record.Text = text;
			record.Flag = flag;
			record.Value = value;
			list.Add(record);
		}

		public void ClearRecords()
		{
			records.Clear();
		}
		
		public void SetStage(int value)
		{
			stage = value;
		}
		
		public int GetStage()
		{
			return stage;
		}
		
		public void SetMode(int value)
		{
			mode = value;
		}
		
		public int GetMode()
		{
			return mode;
		}
		
		public static RoleCreateRoom2 Current()
		{
			return GameWorld.GetWorldHost() as RoleCreateRoom2;
		}
		
		public override WorldType GetWorldType()
		{
			return WorldType.RoleCreateRoom;
		}
		
		public List<RoomRecord> GetRecords()
		{
			return records;
		}
		
		private List<RoomRecord> records = new List<RoomRecord>();
		
		
		private int stage;
		
		private int mode;
		private static MBLoadingProgress.ProgressCallback progressCallback;
		private static float GetProgress()
		{
			return Game.CurProgress;
		}
		private RoleCreateRoom2()
		{			
		}
	}

	class RoomRecord
	{
        public long Id;

		public int Number;

		public string Text;

		public byte Flag;

		public short Value;
	}
}
