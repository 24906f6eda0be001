using UnityEngine;

/// <summary>
/// Turns this object toward the target every frame; when no target is set, it does nothing.
/// </summary>
[AddComponentMenu("ArtCode/Camera Look At")]
public class tp_CameraLookAt : MonoBehaviour
{
    public Transform lookAtTransform;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (lookAtTransform != null)
            transform.LookAt(lookAtTransform);
	}
}
