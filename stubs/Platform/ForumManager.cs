// Stand-in for the platform sign-in and community service. It offers no platform account: the login type
// is none and the state stays offline, so the game's own user name and password login is the one that runs.
using System;

public class ForumManager
{
	public delegate void PlatformLoginHandler();

	public event PlatformLoginHandler UserInfoChanged;

	public event PlatformLoginHandler LoginFinished;

	public event PlatformLoginHandler StateChanged;

	/// <summary>
	/// The platform account: empty, as no one is signed in.
	/// </summary>
	public class UserInfo
	{
		public string UserId = string.Empty;
		public string UserName = string.Empty;
		public string DisplayName = string.Empty;
		public string Password = string.Empty;
	}

	private static ForumManager _instance = new ForumManager();

	private UserInfo _userInfo = new UserInfo();

	public static ForumManager GetInstance()
	{
		return _instance;
	}

	public static bool IsPlatformLoggedIn()
	{
		return false;
	}

	public ELogin GetLoginType()
	{
		return ELogin.None;
	}

	public LANRAREL.StateLogic GetState()
	{
		return LANRAREL.StateLogic.Offline;
	}

	public bool IsLoggingIn()
	{
		return false;
	}

	public bool IsMarkerReady(App.Avatars.Marker marker)
	{
		return false;
	}

	public UserInfo GetUserInfo()
	{
		return _userInfo;
	}

	/// <summary>
	/// There is no platform to sign in to: the state stays offline.
	/// </summary>
	public void Login()
	{
		UnityEngine.Debug.Log("ForumManager: no platform sign-in here");
	}

	public void Logoff()
	{
	}

	/// <summary>
	/// Opens the platform's community page; there is none here.
	/// </summary>
	public void m()
	{
		UnityEngine.Debug.Log("ForumManager: no community page here");
	}
}
