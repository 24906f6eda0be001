using UnityEngine;
using Data;

/// <summary>
/// The countdown shown before each section of a star dance. It has one child per Gender2 value,
/// named after it ("Male", "Female"); CountDownType shows the child of that voice and hides the other.
/// </summary>
public class MBStarCountdown1New : MonoBehaviour
{
    public static MBStarCountdown1New Instance { get; private set; }

    private Gender2 _countDownType;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public Gender2 CountDownType
    {
        get
        {
            return _countDownType;
        }
        set
        {
            _countDownType = value;
            foreach (Transform child in transform)
            {
                NGUITools.SetActive(child.gameObject, child.name == value.ToString());
            }
        }
    }
}
