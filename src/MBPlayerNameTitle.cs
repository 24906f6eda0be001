/*
 * Keeps a name title placed over a character's neck bone in normalized screen coordinates, running
 * only while its renderer is visible. Each late update finds the main camera if needed, projects a
 * point 4.8 units above the neck and divides the rounded pixel position by the screen size. If the
 * neck bone isn't found yet, it retries once per frame for about 30 frames and then disables
 * itself.
 */
using UnityEngine;

internal class MBPlayerNameTitle : MonoBehaviour
{
    private void Start()
    {
        _transform = transform;
        _neckTransform = ExtendedTransform.GetChildByName(_transform.root, "bip_Neck");
    }

    private void OnBecameVisible()
    {
        enabled = true;
    }

    private void OnBecameInvisible()
    {
        enabled = false;
    }

    private void LateUpdate()
    {
        if (null == _camera)
        {
            _camera = Camera.main;
            if (null == _camera)
            {
                return;
            }
            _cameraTransform = _camera.gameObject.transform;
        }

        if (null != _neckTransform)
        {
            // 标签在相机背后时（与相机视角的夹角大于90度），不显示标签
            Vector3 pos3DBottom = _neckTransform.position;
            var pos3DTop = new Vector3(pos3DBottom.x, pos3DBottom.y + _deltaHeight, pos3DBottom.z);
            // A negative dot product means the point is behind the camera, so the title is moved
            // far off screen instead of being projected.
            float dirdot = Vector3.Dot(pos3DTop - _cameraTransform.position, _cameraTransform.forward);
            if (dirdot < 0f)
            {
                _transform.position = new Vector3(9.999999E+06f, 9.999999E+06f, 9.999999E+06f);
            }
            else
            {
                // Points within 0.1 units of the world origin are skipped, and the title keeps its
                // last position.
                if (pos3DTop.sqrMagnitude > _threshold)
                {
                    Vector3 pos2D = _camera.WorldToScreenPoint(pos3DTop);
                    _transform.position = new Vector3(Mathf.Round(pos2D.x) / Screen.width, Mathf.Round(pos2D.y) / Screen.height, 0f);
                }
            }
        }
        else if (countDown < 0)
        {
            enabled = false;
        }
        else
        {
            _neckTransform = ExtendedTransform.GetChildByName(_transform.root, "bip_Neck");
            // 获取脖子节点可能需要一段时间
            countDown--;
        }
    }

    private const float _deltaHeight = 4.8f;

    private const float _threshold = 0.01f;

    private Transform _transform;

    private Transform _neckTransform;

    private Transform _cameraTransform;

    private Camera _camera;

    private int countDown = 30;
}
