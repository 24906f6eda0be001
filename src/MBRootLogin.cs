/*
 * Builds the login screen root: OnPreInit stores this object as the static Instance and creates
 * three dialogs. Only the login dialog is kept, so that ShowPanelLogin can show or hide it later.
 * OnDestroy clears Instance again.
 */
using UnityEngine;
using GM.UI;

class MBRootLogin : MBRootBase
{
	GameObject          _panelLogin;

	public static MBRootLogin Instance
	{
		get;
		private set;
	}

	public MBRootLogin()
	{

	}

	protected override void OnPreInit()
	{
		Instance    = this;

		_FindGameObjects();
	}

	protected override void OnPostInit()
	{
		
	}

    public static void Initialise(GameObject root)
    {
		UnityEngine.Debug.Log( "**************************************** add  MBRootLogin " + root );
        root.AddComponent<MBRootLogin>();
    }

    private void _FindGameObjects()
    {
		_panelLogin = CreateDialog( "dialog_login", typeof(MBLogin) );
		CreateDialog( "dialog_modeselect" , typeof(MBDialogLoginMenu));
        CreateDialog("dialog_serverselect", typeof(MBDialogServerSelList));
    }

	void OnDestroy()
	{
		Instance	= null;
	}

	public void ShowPanelLogin( bool isShow )
	{
		// If no login dialog object was stored, the call does nothing.
		if( null != _panelLogin )
		{
			_panelLogin.SetActiveDeeply( isShow );
		}
	}
}
