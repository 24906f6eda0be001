/*
 * Creates the stage award dialog during pre-init, without keeping a reference to it.
 */
using UnityEngine;

public class UIScoreListStageAwardRoot : MBRootBase
{
    protected override void OnPreInit()
    {
        CreateDialog<UIScoreListStageAward>("dialog_stageAward");
    }
}
