/*
 * In its pre-init step, creates the single career score dialog named dialog_levelScoreSingle.
 */
using UnityEngine;

public class UIScoreListCareerSingleRoot : MBRootBase
{
    protected override void OnPreInit()
    {
        CreateDialog<UIScoreListCareerSingle>("dialog_levelScoreSingle");
    }
}
