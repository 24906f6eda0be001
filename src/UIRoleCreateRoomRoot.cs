using Chat;
using Data;
using Metadata;
using UnityEngine;

/// <summary>
/// Root of the role creation screen: a dialog to pick one of the role patterns, and a dialog to
/// name the chosen role.
/// </summary>
public class UIRoleCreateRoomRoot : MBRootBase
{
    private MBDlgBase _selectDialog;
    private MBDlgBase _confirmDialog;
    private UIInput _inputFirstName;
    private UIInput _inputLastName;
    private RoleCreateController _controller;

    protected override void OnPreInit()
    {
        _selectDialog = CreateDialog<MBDlgBase>("dialog_select").GetComponent<MBDlgBase>();
        _confirmDialog = CreateDialog<MBDlgBase>("dialog_confirm").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _controller = UIControllerProvider.GetRoleCreateRoomController();
        // One button for each role pattern, numbered from 1 as SelectRole takes them.
        int count = Config.Item<RoleCreateConfig>().patterns.Length;
        for (int i = 1; i <= count; i++)
        {
            int index = i;
            _selectDialog.GetEventHandler("Button_role" + index).onClick = delegate(GameObject go) { _controller.SelectRole(index); };
        }
        _selectDialog.GetEventHandler("Button_back").onClick = delegate(GameObject go) { _controller.ToggleSelect(); };
        _inputFirstName = _confirmDialog.GetDlgItem<UIInput>("Input_firstname");
        _inputLastName = _confirmDialog.GetDlgItem<UIInput>("Input_lastname");
        _confirmDialog.GetEventHandler("Input_firstname").onInputChanged = delegate(GameObject go, UIInput input) { _controller.SetFirstName(input.text); };
        _confirmDialog.GetEventHandler("Input_lastname").onInputChanged = delegate(GameObject go, UIInput input) { _controller.SetLastName(input.text); };
        _confirmDialog.GetEventHandler("Button_random").onClick = delegate(GameObject go) { _controller.RequestRandomName(); };
        _confirmDialog.GetEventHandler("Button_back").onClick = delegate(GameObject go) { _controller.ToggleSelect(); };
        _confirmDialog.GetEventHandler("Button_create").onClick = delegate(GameObject go) { _controller.CreateRole(); };
        _controller.SetRoleCreateRoot(this);
    }

    /// <summary>
    /// True while the pattern choice is on screen.
    /// </summary>
    public bool IsSelecting
    {
        get { return _selectDialog.IsShow(); }
    }

    /// <summary>
    /// A random name from the server: its first word goes to the first name, the rest to the last
    /// name.
    /// </summary>
    public void SetNameText(string name)
    {
        string[] parts = name.Split(new char[] { ' ' }, 2);
        _inputFirstName.text = parts[0];
        _inputLastName.text = parts.Length > 1 ? parts[1] : string.Empty;
    }

    public void ShowAll(bool show)
    {
        _selectDialog.Show(show);
        _confirmDialog.Show(show);
    }

    public void ShowSelect()
    {
        NGUITools.SetActive(gameObject, true);
        _confirmDialog.Show(false);
        _selectDialog.Show(true);
    }

    public void ShowConfirm()
    {
        NGUITools.SetActive(gameObject, true);
        _selectDialog.Show(false);
        _confirmDialog.Show(true);
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetRoleCreateRoot(null);
        }
    }
}
