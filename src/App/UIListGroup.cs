using UnityEngine;

/// <summary>
/// A control that CtrlFinder registers by its name.
/// </summary>
public class UIListGroup : MonoBehaviour
{
}
