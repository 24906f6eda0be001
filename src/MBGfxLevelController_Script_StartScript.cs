using UnityEngine;

/// <summary>
/// At Awake, adds MBGfxLevelController_Script to this object by type name and makes sure it is
/// enabled.
/// </summary>
public class MBGfxLevelController_Script_StartScript : MonoBehaviour
{
    #region Inspector Methods
    void Awake()
    {

       
        MonoBehaviour script = gameObject.AddComponent("MBGfxLevelController_Script") as MonoBehaviour;
        if (script)
        {
            script.enabled = true;
        }

    }
    #endregion
}
