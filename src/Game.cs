using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using App.Transforms;
using UnityEngine;

/// <summary>
/// The game's start: the first scene holds this component. It owns the coroutine runner, the
/// downloads and the connection, and lives across level loads.
/// </summary>
public class Game : MonoBehaviour
{
	public static Game Instance { get; private set; }

	public static float CurProgress { get; set; }

	public static bool isItemsRequiredLoaded;

	/// <summary>
	/// While false, only the downloads asked for outside the loading phase are fetched.
	/// </summary>
	public static bool IsBackgroundDownloadEnabled;

	/// <summary>
	/// The language the interface levels are loaded in.
	/// </summary>
	public Metadata.Language language;

	/// <summary>
	/// The see-through material that hidden skin parts take; set in the first scene.
	/// </summary>
	public Material TranparentMaterial;

	/// <summary>
	/// The levels of the wait room, the play room and the role-creation room; set in the first scene.
	/// </summary>
	public string waitRoom = "WaitingRoom";
	public string playRoom = "PlayRoom";
	public string roleCreateRoom = "RoleCreateRoom";

	/// <summary>
	/// Onine while the game plays against the server, Offline after the player chose to play without it.
	/// </summary>
	public LANRAREL.NetworkState NetworkState;

	public Inventory.Fade ClientMode;

	public bool IsShownGreenGamesHint;

	public int BlKickUser;

	public App.Avatars.Timing HallType;

	public App.Avatars.Timing RoomListHallType;

	/// <summary>
	/// The sub-server the player logged in to.
	/// </summary>
	public int CurServerId
	{
		get { return Chat.ServerManager.GetInstance().GetCurrentServer(); }
	}

	/// <summary>
	/// The server's clock in seconds, from the time the login answer carried.
	/// </summary>
	public int CurrentTimeServer
	{
		get { return (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + _serverTimeOffset); }
	}

	private long _serverTimeOffset;

	private static IWebItemProvider _downloader = new PriorityDownloader();
	private static List<WebItem> _finalized = new List<WebItem>();
	private static MonoBehaviour _worldRunner;

	/// <summary>
	/// Runs the coroutines started for the current world; it goes with the world's level.
	/// </summary>
	private class WorldCoroutineRunner : MonoBehaviour
	{
	}

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		gameObject.AddComponent<SystemMessageReciever>();
	}

	IEnumerator Start()
	{
		LANRAREL.CommandList.RegisterCommands();
		bool updated = false;
		if (DownloadPaths.GetUpdateUrl() != "file://" + DownloadPaths.GetDataFolder())
		{
			BundleDownloader patcher = BundleDownloader.GetInstance();
			yield return StartCoroutine(patcher.DownloadManifest());
			updated = patcher.HasItemDownLoad();
			yield return StartCoroutine(patcher.RunUpdate());
		}
		yield return StartCoroutine(Metadata.Config.DownloadAll());
		yield return StartCoroutine(Metadata.Template.DownloadAll());
		App.Avatars.NonDanceActionManager.Instance().LoadTemplates();
		yield return StartCoroutine(InterfaceBundle.LoadInterfaces());
		if (updated)
		{
			// What the update brought is told before the login.
			yield return StartCoroutine(Data.UIControllerProvider.GetUpdateInfoController().WaitForUpdateInfo());
		}
		CurProgress = 1f;
		App.MessageDispatcher.AddProtocolHandler("Game", LANRAREL.UserLogin_Re.PROTOCOL_TYPE, App.MessageDispatcher.SmallLimit, _OnLoginAnswer);
		App.MessageDispatcher.AddCommandHandler("Game", LANRAREL.DanceStart.COMMAND_TYPE, App.MessageDispatcher.SmallLimit, App.Avatars.PlayRoomWorld.OnDanceStart);
		App.MessageDispatcher.AddCommandHandler("Game", LANRAREL.DanceSync.COMMAND_TYPE, App.MessageDispatcher.SmallLimit, App.Avatars.PlayRoomWorld.OnDanceSync);
		App.MessageDispatcher.AddCommandHandler("Game", LANRAREL.MusicEnd.COMMAND_TYPE, App.MessageDispatcher.SmallLimit, Chat.ScoreListManager.OnMusicEnd);
		App.Avatars.LoginWorld2.Enter(true);
	}

	#region Login
	/// <summary>
	/// Connects to the server and logs in with the user name and password; the answer leads to the next
	/// world. Offline, the next world is entered at once, without a server.
	/// </summary>
	public void Login(string user, string password, string host, int port)
	{
		if (NetworkState == LANRAREL.NetworkState.Offline)
		{
			_PlayOffline(user);
			App.Avatars.RoleCreateRoom2.Enter();
			return;
		}
		LANRAREL.IO.ActiveIO.Connect(host, port);
		StartCoroutine(_lpfnLogin(user, password));
	}

	/// <summary>
	/// Offline no server holds a role: the player plays one of the local session, dressed as the first
	/// role pattern, so that the world is entered as with a role.
	/// </summary>
	private static void _PlayOffline(string user)
	{
		Metadata.RoleCreateConfig.RoleCreatePattern pattern = Metadata.Config.Item<Metadata.RoleCreateConfig>().patterns[0];
		LANRAREL.Rpcdata.PlayerBriefInfo info = new LANRAREL.Rpcdata.PlayerBriefInfo { name = new LANRAREL.Common.Octets(user) };
		foreach (int id in new int[] { pattern.head, pattern.face, pattern.upper, pattern.lower, pattern.foot })
		{
			info.equipment.Add(new LANRAREL.Rpcdata.GInventory { id = id });
		}
		Data.Session.GetInstance().SetRoleId(OfflineRoleId);
		new App.Avatars.LocalPlayer(user, pattern.gender).ApplyBriefInfo(info);
	}

	/// <summary>
	/// The role id of the offline session's one role.
	/// </summary>
	private const long OfflineRoleId = 1;

	private static IEnumerator _lpfnLogin(string user, string password)
	{
		while (!LANRAREL.IO.ActiveIO.ConnectError && !LANRAREL.IO.ActiveIO.ConnectSuccess)
		{
			yield return null;
		}
		if (LANRAREL.IO.ActiveIO.ConnectSuccess)
		{
			LANRAREL.UserLogin request = new LANRAREL.UserLogin();
			request.name = new LANRAREL.Common.Octets(user);
			request.password = new LANRAREL.Common.Octets(password);
			LANRAREL.IO.ActiveIO.Send(request);
		}
	}

	/// <summary>
	/// A refused login shows the server's error and gives the login panel back; an accepted one takes the
	/// role the account has (none yet is 0: the account creates its first role), makes the local player
	/// from it, and leaves the login world.
	/// </summary>
	private bool _OnLoginAnswer(LANRAREL.IO.Protocol proto)
	{
		LANRAREL.UserLogin_Re answer = (LANRAREL.UserLogin_Re)proto;
		Chat.WaitingTip.GetInstance().Hide();
		if (answer.retcode != 0)
		{
			Chat.MessageBoxService.ShowError(answer.retcode);
			Chat.LoginController.EnableLoginInterface();
			return true;
		}
		_serverTimeOffset = answer.servertime - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Data.Session.GetInstance().SetRoleId(answer.roleid);
		Data.Session.GetInstance().SetFirstRoleCreate(answer.roleid == 0);
		if (answer.roleid != 0)
		{
			new App.Avatars.LocalPlayer(answer.roleinfo.name.ToString(), (Metadata.Gender)answer.gender).ApplyBriefInfo(answer.roleinfo);
		}
		App.Avatars.RoleCreateRoom2.Enter();
		return true;
	}
	#endregion

	void Update()
	{
		LANRAREL.IO.ActiveIO.Dispatch();
		// The back button (the Escape key) closes the top dialog, or asks to leave when none is open.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Data.UIControllerProvider.GetMainMenuController().HandleBackButton();
		}
		WebItem[] finalized;
		lock (_finalized)
		{
			finalized = _finalized.ToArray();
			_finalized.Clear();
		}
		foreach (WebItem item in finalized)
		{
			item.Dispose();
		}
	}

	#region Coroutines
	public static new Coroutine StartCoroutine(IEnumerator routine)
	{
		return ((MonoBehaviour)Instance).StartCoroutine(routine);
	}

	/// <summary>
	/// Starts a coroutine that ends with the current world: leaving its level stops it.
	/// </summary>
	public static Coroutine StartCoroutineInWorld(IEnumerator routine)
	{
		if (_worldRunner == null)
		{
			_worldRunner = new GameObject("WorldCoroutines").AddComponent<WorldCoroutineRunner>();
		}
		return _worldRunner.StartCoroutine(routine);
	}

	/// <summary>
	/// Runs the routine until it ends or the time is up, whichever comes first.
	/// </summary>
	public static Coroutine StartCoroutineTimeout(IEnumerator routine, float timeout)
	{
		return StartCoroutine(_lpfnTimeout(routine, Time.time + timeout));
	}

	private static IEnumerator _lpfnTimeout(IEnumerator routine, float deadline)
	{
		while (Time.time < deadline && routine.MoveNext())
		{
			yield return routine.Current;
		}
	}
	#endregion

	#region Downloads
	public static WebItem TryDownload(string fname, Action<WebItem> handler, LoadPhase where = LoadPhase.Idle)
	{
		WebItem item = new WebItemWWW(fname, handler);
		_downloader.Refresh(item, where);
		return item;
	}

	public static WebItem TryDownloadAssetBundle(string fname, Action<WebItem> handler = null, LoadPhase where = LoadPhase.Idle)
	{
		WebItem item = new WebItemAssetBundle(fname, handler);
		_downloader.Refresh(item, where);
		return item;
	}

	/// <summary>
	/// Waits until every queued download is handled or given up.
	/// </summary>
	public static Coroutine WaitForDownload()
	{
		return StartCoroutine(_lpfnWaitForDownload());
	}

	private static IEnumerator _lpfnWaitForDownload()
	{
		while (_downloader.GetItems().Exists(item => !item.isHandled && !item.isCancelDownload))
		{
			yield return null;
		}
	}

	/// <summary>
	/// The URL of the local copy of a file in the player's data folder.
	/// </summary>
	public static string MakeUrl(string fname, bool isFnameMD5)
	{
		return "file://" + DownloadPaths.GetDataFolder() + "/" + _FileName(fname, isFnameMD5);
	}

	/// <summary>
	/// The URL of the file in the update folder, used when the local copy is missing or too old.
	/// </summary>
	public static string MakeBackupUrl(string fname, bool isFnameMD5)
	{
		return DownloadPaths.GetUpdateUrl() + "/" + _FileName(fname, isFnameMD5);
	}

	private static string _FileName(string fname, bool isFnameMD5)
	{
		if (!isFnameMD5)
		{
			return fname;
		}
		using (MD5 md5 = MD5.Create())
		{
			return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(fname))).Replace("-", string.Empty).ToLowerInvariant();
		}
	}

	/// <summary>
	/// Queues a download again after its data was found bad.
	/// </summary>
	public static void Reconnect(WebItem item)
	{
		_downloader.Refresh(item, LoadPhase.Idle);
	}

	/// <summary>
	/// Called from a WebItem's finalizer, off the main thread: the item is disposed on the next frame.
	/// </summary>
	public static void FinalizeObject(WebItem item)
	{
		lock (_finalized)
		{
			_finalized.Add(item);
		}
	}
	#endregion
}
