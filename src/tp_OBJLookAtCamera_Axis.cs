/*
 * Keeps this object facing the camera each LateUpdate, using the main camera or else the current
 * one, and disables itself if neither exists. With _2D set it looks straight at the camera, then
 * turns so that forwardAxis is the axis facing it. Otherwise it only copies the camera's yaw.
 */
using UnityEngine;

[AddComponentMenu("ArtCode/Object Look At Camera(Axis)")]
public class tp_ObjLookAtCamera_Axis : MonoBehaviour
{
    public bool _2D = false;
    public Vector3 forwardAxis = Vector3.forward;

    Transform _cameraTransform;
    Transform _transform;
    Quaternion _forwardDif;

    void OnEnable()
    {
        _transform = transform;

        if (null != Camera.main)
            _cameraTransform = Camera.main.transform;
        else if (null != Camera.current)
            _cameraTransform = Camera.current.transform;

        if (null == _cameraTransform)
            enabled = false;

        forwardAxis.Normalize();
        // This rotation maps forwardAxis onto the local forward, so after LookAt the chosen axis
        // points at the camera.
        _forwardDif = Quaternion.FromToRotation(forwardAxis, Vector3.forward);
    }

    void LateUpdate()
    {
        if (_2D)
        {
            _transform.LookAt(_cameraTransform);
            _transform.rotation *= _forwardDif;
        }
        else
        {
            float x = _transform.eulerAngles.x;
            float y = _cameraTransform.eulerAngles.y;
            float Z = _transform.eulerAngles.z;

            // Adding 180 degrees turns the object back toward the camera, while its own pitch and
            // roll stay as they are.
            _transform.eulerAngles = new Vector3(x, y + 180f, Z);
        }
    }
}
