using System.Collections.Generic;
using Chat;
using UnityEngine;

/// <summary>
/// The side panel of message icons: one button per button group, showing how many message groups
/// it holds; a click hands the group to the controller.
/// </summary>
public class UILeftMessageIconDlg : MBDlgBase
{
    /// <summary>
    /// Whether the back button may close the panel.
    /// </summary>
    public bool RecieveBackButtonMessage = true;

    private LeftMessageIconController _controller;

    void Start()
    {
        EventBackButton = delegate(MBDlgBase dlg, object param)
        {
            if (!RecieveBackButtonMessage)
            {
                return false;
            }
            Show(false);
            return true;
        };
        _controller = UIControllerManager.GetUIController<LeftMessageIconController>("UILeftMessageIconController");
        if (_controller != null)
        {
            _controller.BindIconDialog(this);
        }
    }

    /// <summary>
    /// One button per group, in order, named Button_message0, Button_message1...; the buttons
    /// beyond the groups are hidden.
    /// </summary>
    public void DisplayButton(List<LeftMessageIconController.LeftMessageButtonGroup> groups)
    {
        for (int index = 0; ; index++)
        {
            GameObject button = GetDlgItem("Button_message" + index);
            if (button == null)
            {
                break;
            }
            bool used = index < groups.Count;
            NGUITools.SetActive(button, used);
            if (used)
            {
                LeftMessageIconController.LeftMessageButtonGroup group = groups[index];
                UILabel label = button.GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    label.text = group.GroupCount.ToString();
                }
                UIEventListener.Get(button).onClick = delegate(GameObject go)
                {
                    if (_controller != null)
                    {
                        _controller.PushButtonGroup(group);
                    }
                };
            }
        }
    }
}
