using Chat;
using Data;
using UnityEngine;

/// <summary>
/// The login menu: the account and the chosen server, and the ways in: the login panel, the server
/// list, offline play and the platform's sign-in.
/// </summary>
public class MBDialogLoginMenu : MBDlgBase
{
	private UILabel _userName;
	private UILabel _server;
	private UISprite _platformLogo;
	private UIButton _enter;
	private UIButton[] _buttons;

	protected override void OnPostInit()
	{
		_userName = GetDlgItem<UILabel>("Label_username");
		_server = GetDlgItem<UILabel>("Label_server");
		_platformLogo = GetDlgItem<UISprite>("Sprite_platform");
		_enter = GetDlgItem<UIButton>("Button_enter");
		_buttons = new UIButton[] { _enter, GetDlgItem<UIButton>("Button_server"), GetDlgItem<UIButton>("Button_offline"), GetDlgItem<UIButton>("Button_platform") };
		GetEventHandler("Button_enter").onClick = delegate(GameObject go) { UIControllerProvider.GetLoginController().SetLoginState(LoginController.LoginState.Login); };
		GetEventHandler("Button_server").onClick = delegate(GameObject go) { UIControllerProvider.GetLoginController().SetServerSelectVisible(true); };
		GetEventHandler("Button_offline").onClick = delegate(GameObject go) { UIControllerProvider.GetLoginController().InitOfflineDialog(); };
		GetEventHandler("Button_platform").onClick = delegate(GameObject go) { UIControllerProvider.GetLoginController().HandlePlatformButton(); };
		UIControllerProvider.GetLoginController().SetLoginMenu(this);
	}

	/// <summary>
	/// Shows the platform's logo; none hides it.
	/// </summary>
	public void SetPlatformLogo(string logo)
	{
		_platformLogo.spriteName = logo;
		NGUITools.SetActive(_platformLogo.gameObject, !string.IsNullOrEmpty(logo));
	}

	public void SetUserName(string userName, Color color)
	{
		_userName.text = userName;
		_userName.color = color;
	}

	public void RefreshServer()
	{
		_server.text = MBLogin.ServerName(UIControllerProvider.GetLoginController());
	}

	public void EnableInterface(bool enable)
	{
		foreach (UIButton button in _buttons)
		{
			button.isEnabled = enable;
		}
	}

	/// <summary>
	/// Whether the menu lets the player go on to the login panel.
	/// </summary>
	public void SetLoginEnable(bool enable)
	{
		_enter.isEnabled = enable;
	}
}
