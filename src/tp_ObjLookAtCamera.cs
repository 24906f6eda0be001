/*
 * Turns this object toward the main camera each LateUpdate, or toward the current camera when
 * there is no main one. With _2D set it uses LookAt; otherwise it takes the camera's yaw plus 180
 * degrees and keeps its own pitch and roll. It disables itself if no camera is found at enable.
 */
using UnityEngine;

[AddComponentMenu("ArtCode/Object Look At Camera")]
public class tp_ObjLookAtCamera : MonoBehaviour
{
    public bool _2D = false;

	Transform _cameraTransform;
	Transform _transform;

    void OnEnable()
    {
        _transform = transform;

        if (null != Camera.main)
            _cameraTransform = Camera.main.transform;
        else if (null != Camera.current)
            _cameraTransform = Camera.current.transform;

        if (null == _cameraTransform)
            enabled = false;
    }

    void LateUpdate()
    {
        if (_2D)
            _transform.LookAt(_cameraTransform);
        else
        {
            float x = _transform.eulerAngles.x;
            float y = _cameraTransform.eulerAngles.y;
            float Z = _transform.eulerAngles.z;

            _transform.eulerAngles = new Vector3(x, y + 180f, Z);
        }
    }
}
