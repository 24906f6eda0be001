/*
 * Each frame turns this object's forward axis toward the main camera, or toward the current camera
 * when no main camera exists.
 */
using UnityEngine;

public class tp_ObjectLookAtCamera : MonoBehaviour 
{	
	void Start() 
	{

	}
	
	void Update() 
	{
			Camera cam = Camera.main;
			if (cam != null)
			{
                Transform camTransform = cam.GetComponent<Transform>();
                if (null != camTransform)
                {
                    transform.LookAt(camTransform);
                }
			}
            else
            {
                cam = Camera.current;
                if (cam != null)
                    transform.LookAt(cam.transform);
            }
	}
}
