using UnityEngine;

/// <summary>
/// Base of the dialogs: a named part of a screen whose controls are found by name, shown and hidden
/// as a whole, optionally modal over a backdrop.
/// </summary>
public class MBDlgBase : MonoBehaviour
{
	public delegate void DialogEvent(MBDlgBase dlg);

	public delegate bool BackButtonEvent(MBDlgBase dlg, object param);

	public DialogEvent EventDialogShow;

	public DialogEvent EventDialogHide;

	/// <summary>
	/// Answers the back button while the dialog is shown; without it, the back button hides the dialog.
	/// </summary>
	public BackButtonEvent EventBackButton;

	/// <summary>
	/// When set, a click on the modal backdrop hides the dialog.
	/// </summary>
	public bool ClickModalPanelToClose { get; set; }

	/// <summary>
	/// The screen root that created the dialog.
	/// </summary>
	public MBRootBase Root { get; set; }

	private UICtrlGroup _ctrlGroup;

	/// <summary>
	/// Called by the root that creates the dialog: builds the control table, then the dialog's own
	/// setup runs.
	/// </summary>
	public void Init()
	{
		_ctrlGroup = GetComponent<UICtrlGroup>();
		if (_ctrlGroup == null)
		{
			_ctrlGroup = gameObject.AddComponent<UICtrlGroup>();
		}
		_ctrlGroup.Init(name);
		Transform backdrop = transform.Find("ModelPanel");
		if (backdrop != null)
		{
			UIEventListener.Get(backdrop.gameObject).onClick = delegate(GameObject go)
			{
				if (ClickModalPanelToClose)
				{
					Show(false);
				}
			};
		}
		OnPreInit();
		OnPostInit();
		IsReady = true;
	}

	protected virtual void OnPreInit()
	{
	}

	protected virtual void OnPostInit()
	{
	}

	public GameObject GetDlgItem(string name)
	{
		return _ctrlGroup.Get(name);
	}

	public T GetDlgItem<T>(string name) where T : Component
	{
		GameObject item = GetDlgItem(name);
		return item == null ? null : item.GetComponent<T>();
	}

	public UIEventListener GetEventHandler(string name)
	{
		return UIEventListener.Get(GetDlgItem(name));
	}

	public bool IsShow()
	{
		return gameObject.activeInHierarchy;
	}

	public void Show(bool show)
	{
		NGUITools.SetActive(gameObject, show);
		DialogEvent handler = show ? EventDialogShow : EventDialogHide;
		if (handler != null)
		{
			handler(this);
		}
	}

	/// <summary>
	/// Shows the dialog over its backdrop, the child named "ModelPanel" (Popup.ModelPanelName), whose
	/// click Init joined to ClickModalPanelToClose.
	/// </summary>
	public void DoModal()
	{
		Show(true);
	}

	/// <summary>
	/// Gives the back button to a shown dialog; true when the dialog used it.
	/// </summary>
	public bool BackButtonHandler()
	{
		if (!IsShow())
		{
			return false;
		}
		if (EventBackButton != null)
		{
			return EventBackButton(this, null);
		}
		Show(false);
		return true;
	}

	/// <summary>
	/// Set once Init has built the control table and the dialog's own setup has run.
	/// </summary>
	public bool IsReady { get; private set; }
}
