using UnityEngine;
using Inventory;

/// <summary>
/// Switches a set of GameObjects, together with their descendants, on or off by graphics level,
/// using the Enable flag at the level's index. It is registered with GfxLevelManager while enabled
/// and never gives a visibility verdict.
/// </summary>
public class MBGfxLevelController_GameObject : MonoBehaviour, ILevelControl
{

    #region Inspector Methods
    void OnEnable()
    {
        GfxLevelManager.Instance.Register(this);
    }
    void OnDisable()
    {
        GfxLevelManager.Instance.Unregister(this);
    }
    #endregion

    #region ILevelControl Methods
    public void ChangeToLevel(int level)
    {
        ExtendedEnumerable.ForEach(GameObjects, (GameObject obj) =>
        {
            // Enable needs an entry for every level that is passed in.
            ExtendedGameObject.SetActiveDeeply(obj, Enable[level]);
        }
            );

    }
    public bool GetVisible(GameObject go, int level, out bool visible)
    {
        visible = false;
        return false;
    }
    #endregion

    #region Public Properties
    public GameObject[] GameObjects;
    public bool[] Enable;
    #endregion
}
