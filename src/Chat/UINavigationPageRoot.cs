/*
 * Builds the navigation dialog, hands it to the NavigationPageController and binds each button to
 * one controller call. Meeting and recharge go to the friend-center and recharge controllers
 * instead.
 */
using Chat;
using Data;
using UnityEngine;

/// <summary>
/// Root of the navigation page: its one dialog goes to the navigation page controller, and each of its
/// buttons opens the screen the controller names for it.
/// </summary>
public class UINavigationPageRoot : MBRootBase
{
    private MBDlgBase _dialog;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_navigationPage").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        // Kept in a local that every button delegate captures, so clicks reach this controller
        // without a field.
        NavigationPageController controller = UIControllerProvider.GetNavigationPageController();
        controller.SetDialog(_dialog);
        // Button paths include their ctrlgroup parent, so renaming or moving a group in the dialog
        // changes the path that must be looked up.
        _dialog.GetEventHandler("ctrlgroup_level/Button_level").onClick = delegate(GameObject go) { controller.OpenChapterController(); };
        _dialog.GetEventHandler("ctrlgroup_new/Button_roomList").onClick = delegate(GameObject go) { controller.OpenWaitHall(); };
        _dialog.GetEventHandler("ctrlgroup_shop/Button_shop").onClick = delegate(GameObject go) { controller.OpenShop(); };
        _dialog.GetEventHandler("ctrlgroup_rank/Button_rank").onClick = delegate(GameObject go) { controller.OpenRank(); };
        _dialog.GetEventHandler("ctrlgroup_activity/Button_activity").onClick = delegate(GameObject go) { controller.OpenActivity(); };
        _dialog.GetEventHandler("Button_liveness").onClick = delegate(GameObject go) { controller.ShowLiveness(); };
        // The meeting and recharge controllers are looked up at click time, not stored.
        _dialog.GetEventHandler("Button_meet").onClick = delegate(GameObject go) { UIControllerProvider.GetFriendCenterController().ToggleMeeting(); };
        _dialog.GetEventHandler("Button_recharge").onClick = delegate(GameObject go) { UIControllerProvider.GetRechargeController().Open(); };
    }
}
