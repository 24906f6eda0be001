/*
 * Moves NGUI keyboard selection between objects: one flagged to start selected claims it at
 * startup unless an active object holds it, and Tab hands it to the linked object.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class UITabKey : MonoBehaviour {
    public bool startsSelected = false;
    public UITabKey selectOnTab;

	void Start () {
	    if (startsSelected)
	    {
	        if (UICamera.selectedObject == null || !UICamera.selectedObject.active)
	        {
	            UICamera.selectedObject = gameObject;
	        }
	    }
	}

    void OnKey(KeyCode key)
    {
        if (enabled && gameObject.active)
        {
            switch (key)
            {
                case KeyCode.Tab:
                    // Without a link, Tab leaves the selection where it is.
                    if (selectOnTab != null)
                    {
                        UICamera.selectedObject = selectOnTab.gameObject;
                    }
                    break;
            }
        }
    }
}
