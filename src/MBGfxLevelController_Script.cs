/*
 * Enables or disables each MirrorReflection component found on this object and its descendants,
 * following the shared MirroReflection flag for the new level. It is registered with
 * GfxLevelManager while enabled, and registering triggers an immediate pass at the current level.
 * It never gives a visibility verdict.
 */
using System;
using System.Collections;
using UnityEngine;

using Inventory;

public class MBGfxLevelController_Script : MonoBehaviour, ILevelControl
{

    #region Inspector Methods

    void Awake()
    {
        // Awake runs before OnEnable, so the type is set by the time registration calls
        // ChangeToLevel.
        _type = typeof(MirrorReflection);
      

    }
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
        Transform transform = this.transform;
        ArrayList result = new ArrayList();
        // The walk is repeated on every level change, so matching components added later are
        // picked up.
        GetComponentsInChildren(transform, ref result);

        object[] components = result.ToArray();
        if (null != components)
        {
            ExtendedEnumerable.ForEach(components, (object obj) =>
                {
                    MonoBehaviour r = (MonoBehaviour)obj; 
                    // Every collected component gets the same value. GetSetting's arrays have four
                    // entries, so the level must be 0 to 3.
                    r.enabled = GfxLevelManager.GetSetting().MirroReflection[level];
              
                }
            );
        }
       
    }

    public bool GetVisible(GameObject go, int level, out bool visible)
    {
        visible = false;
        return false;
    }
    #endregion

    #region Public Properties
    public Component Script;
    #endregion


    #region Private Methods
    Transform _GetAncestor(Transform trans)
    {
        if (null == trans.parent)
        {
            return trans;
        }

        return _GetAncestor(trans.parent);
    }

    /// <summary>
    /// Depth-first walk that adds at most one component per object, because GetComponent returns
    /// only the first match.
    /// </summary>
    void GetComponentsInChildren(Transform trans, ref ArrayList result)
    {
        Component mbScript = trans.gameObject.GetComponent(_type);
        if (null != mbScript)
        {
            result.Add(mbScript);
        }

        int childCount = trans.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            Transform child = trans.GetChild(i);
            GetComponentsInChildren(child, ref result);
        }
    }
    #endregion

    #region Private Fields
    Type _type;
    #endregion
}
