/*
 * Shows the activities held by ActivityManager as one text label and lets the player request every
 * award at once. Setup wires the claim and close buttons and subscribes to the manager's status,
 * reward and list-change notices, each of which rebuilds the whole text. OnDestroy drops the same
 * subscriptions, so the manager no longer calls a destroyed dialog.
 */
using System.Collections.Generic;
using System.Text;
using Data;
using Inventory;
using UnityEngine;

/// <summary>
/// The activities screen: what ActivityManager holds, one activity a line with its status and its awards, and
/// a claim of every award that can be claimed.
/// </summary>
public class UIActivityMainDlg : MBDlgBase
{
    private UILabel _labelList;

    protected override void OnPostInit()
    {
        // Refresh writes into this label, so it is looked up before any of the listeners added
        // below can fire.
        _labelList = GetDlgItem<UILabel>("Label_list");
        GetEventHandler("Button_claim").onClick = delegate(GameObject go)
        {
            foreach (IActivityStatus activity in ActivityManager.GetInstance().GetActivities())
            {
                List<ItemData> awards = activity.GetAwards();
                // The visibility and time checks sit in the loop condition, so a hidden or ended
                // activity requests nothing. The index passed on is the award's position in the
                // GetAwards list.
                for (int i = 0; activity.IsVisible() && activity.IsInTimeRange() && i < awards.Count; i++)
                {
                    if (awards[i].status == ItemData.AwardStatus.c)
                    {
                        activity.RequestReward(i);
                    }
                }
            }
        };
        GetEventHandler("Button_close").onClick = delegate(GameObject go)
        {
            UIControllerProvider.GetActivityMainController().Toggle();
        };
        ActivityManager.GetInstance().AddStatusListener(Refresh);
        ActivityManager.GetInstance().AddRewardListener(OnActivityChanged);
        ActivityManager.GetInstance().AddListChangeListener(OnActivityChanged);
    }

    void OnDestroy()
    {
        ActivityManager.GetInstance().RemoveStatusListener(Refresh);
        ActivityManager.GetInstance().RemoveRewardListener(OnActivityChanged);
        ActivityManager.GetInstance().RemoveListChangeListener(OnActivityChanged);
    }

    /// <summary>
    /// Adapts the reward and list-change notices, which pass an activity id, to Refresh. The id is
    /// ignored because the whole list is rebuilt.
    /// </summary>
    private void OnActivityChanged(int activityId)
    {
        Refresh();
    }

    /// <summary>
    /// Each visible activity: its name, whether it runs, its status and each award with its own.
    /// </summary>
    public void Refresh()
    {
        StringBuilder text = new StringBuilder();
        foreach (IActivityStatus activity in ActivityManager.GetInstance().GetActivities())
        {
            if (!activity.IsVisible())
            {
                continue;
            }
            // For example, an ended activity named Spring with status c and one award Gem x5 with
            // status b gives the line "Spring (over): claimable, Gem x5 claimed".
            text.Append(activity.Template.name).Append(activity.IsInTimeRange() ? "" : " (over)").Append(": ").Append(StatusText(activity.GetStatus()));
            foreach (ItemData award in activity.GetAwards())
            {
                if (award != null && award.config != null)
                {
                    text.Append(", ").Append(award.config.name).Append(" x").Append(award.config.count).Append(' ').Append(StatusText(award.status));
                }
            }
            text.Append('\n');
        }
        // When no activity is visible, the label is set to an empty string.
        _labelList.text = text.ToString();
    }

    private static string StatusText(ItemData.AwardStatus status)
    {
        return status == ItemData.AwardStatus.c ? "claimable" : status == ItemData.AwardStatus.b ? "claimed" : "not yet";
    }
}
