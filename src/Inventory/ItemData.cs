using Metadata;
using UnityEngine;

/// <summary>
/// One award of an activity: its config, whether it can be claimed, and the count shown.
/// </summary>
public class ItemData
{
    /// <summary>
    /// a: not reached, b: claimed, c: can be claimed.
    /// </summary>
    public enum AwardStatus
    {
        a,
        b,
        c
    }

    public ActivityAwardConfig config;

    public ItemData.AwardStatus status;

    public int shownCount = 1;

    public static ItemData Create(ActivityAwardConfig config)
    {
        return new ItemData
        {
            config = config
        };
    }

    /// <summary>
    /// Puts the activity's and the award's names into a reward hint.
    /// </summary>
    public static string FormatHint(string hint, string activityName, string awardName)
    {
        if (hint == null)
        {
            return null;
        }
        return hint.Replace("%activityname%", activityName).Replace("%awardname%", awardName);
    }

    public static string GetName(ActivityAwardConfig config)
    {
        return config.name;
    }

    /// <summary>
    /// The award's colour, from its config's 0xRRGGBB value.
    /// </summary>
    public Color GetColor()
    {
        int rgb = this.config.color;
        return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
    }

    public int GetItemCount()
    {
        return this.config.count;
    }

    /// <summary>
    /// The path of the award's icon bundle, from its config.
    /// </summary>
    public static string GetImage(ActivityAwardConfig config)
    {
        return config.icon;
    }
}
