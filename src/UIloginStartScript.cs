/*
 * On Awake, adds the login root component to this same object.
 */
using UnityEngine;

///登录界面初始化脚本
public class UIloginStartScript : MonoBehaviour {

    void Awake()
    {
        gameObject.AddComponent<MBRootLogin>();
    }
}
