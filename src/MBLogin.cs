using Chat;
using Data;
using UnityEngine;

/// <summary>
/// The login panel: the user name and password, the boxes that remember them, the chosen server, and
/// the buttons to log in, to choose a server and to go back to the menu.
/// </summary>
public class MBLogin : MBDlgBase
{
	private UIInput _userName;
	private UIInput _password;
	private UICheckbox _rememberUser;
	private UICheckbox _rememberPassword;
	private UILabel _server;
	private UIButton[] _buttons;

	/// <summary>
	/// The account shown in the inputs, as the platform or the login hint gives it.
	/// </summary>
	public string UserName
	{
		get { return _userName.text; }
		set { _userName.text = value; }
	}

	public string Password
	{
		get { return _password.text; }
		set { _password.text = value; }
	}

	protected override void OnPostInit()
	{
		_userName = GetDlgItem<UIInput>("Input_username");
		_password = GetDlgItem<UIInput>("Input_password");
		_rememberUser = GetDlgItem<UICheckbox>("Checkbox_rememberuser");
		_rememberPassword = GetDlgItem<UICheckbox>("Checkbox_rememberpassword");
		_server = GetDlgItem<UILabel>("Label_server");
		_buttons = new UIButton[] { GetDlgItem<UIButton>("Button_login"), GetDlgItem<UIButton>("Button_server"), GetDlgItem<UIButton>("Button_back") };
		GetEventHandler("Button_login").onClick = delegate(GameObject go) { UIControllerProvider.GetLoginController().SubmitLogin(); };
		GetEventHandler("Button_server").onClick = delegate(GameObject go) { UIControllerProvider.GetLoginController().SetServerSelectVisible(true); };
		GetEventHandler("Button_back").onClick = delegate(GameObject go) { UIControllerProvider.GetLoginController().SetLoginState(LoginController.LoginState.Menu); };
		UIControllerProvider.GetLoginController().SetLoginPanel(this);
	}

	/// <summary>
	/// Fills the inputs with the saved account; a box is ticked when its part was saved.
	/// </summary>
	public void ShowLogin()
	{
		string userName = ServerManager.GetInstance().GetUserName();
		string password = ServerManager.GetInstance().GetPassword();
		_rememberUser.isChecked = !string.IsNullOrEmpty(userName);
		_rememberPassword.isChecked = !string.IsNullOrEmpty(password);
		_userName.text = userName;
		_password.text = password;
		RefreshServer();
	}

	public string GetUserName()
	{
		return _userName.text;
	}

	public string GetPassword()
	{
		return _password.text;
	}

	public bool GetRememberUser()
	{
		return _rememberUser.isChecked;
	}

	public bool GetRememberPassword()
	{
		return _rememberPassword.isChecked;
	}

	public void SetInputFieldReadOnly(bool readOnly)
	{
		_userName.enabled = !readOnly;
		_password.enabled = !readOnly;
	}

	public void SetInterfaceEnable(bool enable)
	{
		foreach (UIButton button in _buttons)
		{
			button.isEnabled = enable;
		}
	}

	public void RefreshServer()
	{
		_server.text = ServerName(UIControllerProvider.GetLoginController());
	}

	/// <summary>
	/// The chosen server as the login screens show it: its zone's host and the sub-server.
	/// </summary>
	public static string ServerName(LoginController controller)
	{
		int zone = controller.GetSelectedServer();
		if (zone < 0)
		{
			return string.Empty;
		}
		return ServerName(ServerList.GetAddresses()[zone], controller.GetDefaultSubServer());
	}

	public static string ServerName(Metadata.ServerAddress zone, int subServer)
	{
		return zone.hostName + " #" + subServer;
	}
}
