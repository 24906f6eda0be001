/*
 * Plays a two-phase note animation on named children: blue1 first travels to white's starting
 * pose, then white and blue2 travel together to the endTrans pose. Awake snapshots the starting
 * local positions and scales, and OnEnable restores them and restarts the first phase. Update only
 * reads FirstTime and SecondTime as interpolation factors, so other code must advance them from 0
 * to 1.
 */
using UnityEngine;

public class mstarUI_LoopNote_effect : MonoBehaviour
{
    /** 后半程播放时间 */
    public float SecondSpeed = 1f;
    /** 前半程播放时间 */
    public float FirstSpeed = 1f;

    /// <summary>
    /// This starts false, so when the first OnEnable sets it true, the setter sees a change and
    /// applies the phase-one visibility.
    /// </summary>
    private bool _isFirstTime;

    private class TransformState
    {
        public Vector3 Position;
        public Vector3 Scale;
    }

    private TransformState _trans1 = new TransformState();
    private TransformState _trans2 = new TransformState();
    private TransformState _trans3 = new TransformState();
    private TransformState _endTrans = new TransformState();

    public float FirstTime;
    public float SecondTime;

    private Transform _transBlue1;
    private Transform _transBlue2;
    private Transform _transBlue3;
    private Transform _transWhite;

    private void Awake()
    {
        Transform end = null;
        foreach (Transform trans in this.transform)
        {
            switch (trans.name)
            {
                case "LoopNote_blue1": _transBlue1 = trans; break;
                case "LoopNote_blue2": _transBlue2 = trans; break;
                case "LoopNote_blue3": _transBlue3 = trans; break;
                case "LoopNote_white": _transWhite = trans; break;
                case "endTrans": end = trans; break;
            }
        }
        // Each named child must be a direct child; if one is missing its field stays null and
        // _CopyData throws.
        _CopyData(_transBlue1, _trans1);
        _CopyData(_transBlue2, _trans2);
        _CopyData(_transWhite, _trans3);
        _CopyData(end, _endTrans);
    }

    private void OnEnable()
    {
        this.FirstTime = 0;
        this.SecondTime = 0;
        IsFirstTime = true;
        _CopyData(_trans1, _transBlue1);
        _CopyData(_trans2, _transBlue2);
        _CopyData(_trans3, _transWhite);
    }

    public bool IsFirstTime
    {
        get
        {
            return _isFirstTime;
        }
        private set
        {
            // Visibility changes only on an actual switch. Phase one passes true to blue3 and
            // false to white and blue2, and phase two reverses all three.
            if (_isFirstTime != value)
            {
                _isFirstTime = value;

                _transWhite.gameObject.SetActiveDeeply(!_isFirstTime);
                _transBlue2.gameObject.SetActiveDeeply(!_isFirstTime);
                _transBlue3.gameObject.SetActiveDeeply(_isFirstTime);
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {

        if (IsFirstTime)
        {
            // Vector3.Lerp clamps its factor to 0..1, so a FirstTime of 0.5 places blue1 halfway
            // between its own start and white's start pose.
            _transBlue1.localPosition = Vector3.Lerp(_trans1.Position, _trans3.Position, FirstTime);
            _transBlue1.localScale = Vector3.Lerp(_trans1.Scale, _trans3.Scale, FirstTime);
            if (FirstTime >= 1)
            {
                // Leaving phase one here makes the next frame run the second branch.
                IsFirstTime = false;
                return;
            }
        }
        else
        {
            // A SecondTime of 0.25 moves white a quarter of the way from its start toward
            // endTrans; blue2 uses the same factor from its own start.
            _transWhite.localPosition = Vector3.Lerp(_trans3.Position, _endTrans.Position, SecondTime);
            _transWhite.localScale = Vector3.Lerp(_trans3.Scale, _endTrans.Scale, SecondTime);

            _transBlue2.localPosition = Vector3.Lerp(_trans2.Position, _endTrans.Position, SecondTime);
            _transBlue2.localScale = Vector3.Lerp(_trans2.Scale, _endTrans.Scale, SecondTime);
        }
    }

    private void _CopyData(Transform from, TransformState to)
    {
        to.Position = from.localPosition;
        to.Scale = from.localScale;
    }

    private void _CopyData(TransformState from, Transform to)
    {
        to.localPosition = from.Position;
        to.localScale = from.Scale;
    }
}
