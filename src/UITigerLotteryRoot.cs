/*
 * Lottery root that creates the lottery dialog during pre-initialisation.
 */
using UnityEngine;

///抽奖界面根对象

public class UITigerLotteryRoot : MBRootBase {

    protected override void OnPreInit()
    {
            this.CreateDialog<UITigerLotteryDlg>("dialog_lottery");
    }
}
