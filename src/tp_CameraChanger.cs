/*
 * After changeTime seconds, moves the MainCamera tag and active state from the current main camera
 * to getCamera's object. It then removes this component so the switch happens once.
 */
using UnityEngine;

[AddComponentMenu("ArtCode/Camera Changer")]
public class tp_CameraChanger : MonoBehaviour
{
    public Camera getCamera;
    public float changeTime = 5.0f;
    private GameObject currentCameraGO;
    private Camera mainCamera;
    private GameObject changeCamera;

    void Start()
    {
        changeCamera = getCamera.gameObject;
    }

    void Update()
    {
        changeTime -= Time.deltaTime;

        mainCamera = Camera.main;
        // If Camera.main finds no camera, the check repeats each frame while changeTime stays at
        // or below zero.
        if (changeTime <= 0.0f && null != mainCamera && null != changeCamera)
        {
            mainCamera.tag = "Untagged";
            mainCamera.gameObject.SetActive(false);

            changeCamera.tag = "MainCamera";
            changeCamera.gameObject.SetActive(true);
            Destroy(this);
            return;
        }
    }
}
