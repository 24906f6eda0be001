/*
 * On Awake, adds the lottery root component to this same object.
 */
using UnityEngine;

///抽奖界面初始化脚本
public class UILotteryStartScript : MonoBehaviour
{

    void Awake()
    {
        {
            gameObject.AddComponent<UITigerLotteryRoot>();
        }
    }
}
