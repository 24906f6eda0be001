/*
 * Drives an on-screen joystick. Each LateUpdate scans the touches and claims a finger that lands
 * in a fixed square around the button's screen position. It turns that finger's offset into a
 * Position vector inside the unit circle and moves the button to match. Post-init must run
 * _FindGameObjects before Init, because Init reads the button's position; it also publishes the
 * static Instance, which OnDestroy clears.
 */
using UnityEngine;
using Chat;
using Data;

public class UIWaitingRoomJoyStick : MBDlgBase
{
    /// <summary>
    /// -1 means no finger is being tracked.
    /// </summary>
    private int _lastFingerId = -1;
    private float _tapTimeWindow;
    private Vector3 _orgPos = Vector3.zero;

    private Rect _defaultRect;
    private Vector2 _touchOffset;
    private Vector2 _defaultCenter;
    private Vector2 _defaultSize;

    private GameObject _joyStickButton;

    public static UIWaitingRoomJoyStick Instance { get; set; }
    public Vector2 Position;
    /// <summary>
    /// Returns -1 whenever the stick is not down.
    /// </summary>
    public int CurrentFingerID
    {
        get
        {
            if (_isJoystickDown)
                return _lastFingerId;
            else
                return -1;
        }
    }
    private bool _isJoystickDown;
    private Camera uiCamera;

    public bool IsJoystickDown()
    {
        return _isJoystickDown;
    }

    private void _FindGameObjects()
    {
        _joyStickButton = transform.Find("subdialog_joyStick/Button_joyStick").gameObject;
        SpriteHelper.Apply(_joyStickButton);
        UIButtonColor[] btnColorComp = _joyStickButton.GetComponents<UIButtonColor>();
        foreach (UIButtonColor uiBtnComp in btnColorComp)
        {
            uiBtnComp.enabled = true;
        }
    }

    protected override void OnPostInit()
    {
        _FindGameObjects();
        Init();
        Instance = this;

        WaitingRoomController controller = UIControllerProvider.GetWaitingRoomController();
        controller.Register(this);
    }

    void OnDrag(GameObject go, Vector2 v)
    {
    }

    private void Init()
    {
        if (uiCamera == null)
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

        Vector3 point = uiCamera.WorldToScreenPoint(_joyStickButton.gameObject.transform.position);
        _orgPos = _joyStickButton.gameObject.transform.localPosition;//原来的位置
        // Defines a 150 by 150 screen-pixel hit square centered on the button. For example, a
        // center of (200,100) gives x from 125 to 275 and y from 25 to 175.
        _defaultSize = new Vector2(150, 150);//摇杆区域
        _defaultCenter = new Vector2(point.x, point.y);
        _defaultRect = new Rect(_defaultCenter.x - _defaultSize.x * 0.5f, _defaultCenter.y - _defaultSize.y * 0.5f, _defaultSize.x, _defaultSize.y);
        // Half the size, so a full deflection of 1 moves the button 75 pixels from center.
        _touchOffset = _defaultSize * 0.5f;
    }

    private void ResetJoyStick()
    {
        _lastFingerId = -1;
        Position = Vector2.zero;
        _joyStickButton.gameObject.transform.localPosition = _orgPos;
        _isJoystickDown = false;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// True when bc is null or when the joystick collider's near z face (center minus half depth)
    /// is lower than bc's; false when the button has no BoxCollider.
    /// </summary>
    private bool Cover(BoxCollider bc)
    {
        BoxCollider joyStickBC = this._joyStickButton.collider as BoxCollider;
        if (joyStickBC == null)
            return false;

        return (bc == null || joyStickBC.center.z - joyStickBC.size.z / 2 < bc.center.z - bc.size.z / 2);
    }

    void LateUpdate()
    {
        // handle the touch
        int inputCount = Input.touchCount;
        for (int i = 0; i < inputCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            Vector2 touchPos = touch.position;
            bool _isHitTest = _defaultRect.Contains(touchPos); // whether touched the joystick
            if (_isHitTest)
            {
                // A finger in the square other than the tracked one can take over only when NGUI
                // has no target for it, targets the generic handler or the button, or when Cover
                // finds its collider behind the joystick.
                if (_lastFingerId == -1 || _lastFingerId != touch.fingerId)
                {
                    if (UICamera.GetTouch(touch.fingerId) == null || UICamera.GetTouch(touch.fingerId).current == null || UICamera.GetTouch(touch.fingerId).current == UICamera.genericEventHandler
                    || UICamera.GetTouch(touch.fingerId).current == _joyStickButton || Cover(UICamera.GetTouch(touch.fingerId).current.collider as BoxCollider))
                    {
                        _lastFingerId = touch.fingerId;
                    }


                }
            }

            if (_lastFingerId == touch.fingerId)
            {
                _isJoystickDown = true;

                // The offset is divided by half the width and clamped to [-1,1] on each axis, then
                // normalized if it falls outside the unit circle. For example, an offset of
                // (75,75) gives (1,1), with magnitude 1.41, which is normalized to about
                // (0.71,0.71).
                Position.x = Mathf.Clamp((touchPos.x - _defaultCenter.x) / (_defaultRect.width * 0.5f), -1, 1);
                Position.y = Mathf.Clamp((touchPos.y - _defaultCenter.y) / (_defaultRect.height * 0.5f), -1, 1);
                if (Position.magnitude > 1.0f)
                    Position.Normalize();

                float _touchX = _defaultCenter.x + Position.x * _touchOffset.x;//_defaultCenter是传过来的屏幕里的点
                float _touchY = _defaultCenter.y + Position.y * _touchOffset.y;
                // The button's world z serves as the conversion depth and is then forced back, so
                // the button stays on its UI plane.
                float uiLayerOffsetZ = _joyStickButton.gameObject.transform.position.z;
                Vector3 newWorldPos = uiCamera.ScreenToWorldPoint(new Vector3(_touchX, _touchY, uiLayerOffsetZ));
                newWorldPos.z = uiLayerOffsetZ;//设置界面的z坐标
                _joyStickButton.gameObject.transform.position = newWorldPos;//把变化后的点写到joy上

                // The reset comes after the move, so on release the button returns to its original
                // local position and Position to zero in the same frame.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    ResetJoyStick();

                }
            }
        }
    }
}
