/*
 * In its pre-init step, creates the multi career score dialog named dialog_levelScoreMulti.
 */
using UnityEngine;

public class UIScoreListCareerMultiRoot : MBRootBase
{
    protected override void OnPreInit()
    {
        CreateDialog<UIScoreListCareerMulti>("dialog_levelScoreMulti");
    }
}
