/*
 * Runs one input lane. It registers itself in a static table by index, finds its named child
 * objects, spawns note markers as they become visible, and shows key-press feedback. Notes handed
 * to a lane before its Start has run are queued in _OnStarts and replayed once Start registers the
 * lane. OnKeyDown clones a hit effect, and a long-note effect is kept only while the lane's key
 * stays held.
 */
using System.Diagnostics;
using UnityEngine;

using Inventory;

class MBVosTrackSingleKey : MonoBehaviour
{
    public int index;
    public KeyCode key;
    /// <summary>
    /// Enum.GetNames lists names in value order, so these values index _children directly.
    /// </summary>
    enum ChildName
    {
        GfxHitOnce = 0,
        GfxHitLong = 1,
        MarkHitOnce = 2,
        MarkHitLong = 3,
        Button = 4,
        HitTrack = 5,
    }

    /// <summary>
    /// Seven lanes, indexed 0 to 6 by the index field; _GetTrackByIndex returns null for any index
    /// outside that range.
    /// </summary>
    static readonly MBVosTrackSingleKey[] _tracks = new MBVosTrackSingleKey[7];
    public delegate void TrackStartHandler(MBVosTrackSingleKey beatLine);
    static readonly TrackStartHandler[] _OnStarts = new TrackStartHandler[7];

    MarkHitSpawner _markHitObjectCreator;
    GameObject _goHitLong;
    GameObject[] _children;

    UISprite _button;
    UISprite _hitTrack;


    [Conditional("UNITY_EDITOR")]
    void _Validate()
    {
        if (_tracks[index] != null)
        {
            UnityEngine.Debug.LogError("Invalid index= " + index);
        }
    }

    void Start()
    {
        // The lane must be in the table before the queue is replayed, so that later
        // TryCreateMarkHit calls take the direct path.
        _tracks[index] = this;

        _children = ExtendedGameObject.GetDirectChildren(gameObject, System.Enum.GetNames(typeof (ChildName)));

        if (null != _children)
        {
            {
                GameObject img = _children[(int) ChildName.Button];
                if (null != img)
                {
                    _button = img.GetComponent<UISprite>();
                }
            }

            {
                GameObject img = _children[(int) ChildName.HitTrack];
                if (null != img)
                {
                    _hitTrack = img.GetComponent<UISprite>();
                }
            }

            // Created only when the child lookup succeeds; the spawner asserts that both marker
            // prefabs were found.
            _markHitObjectCreator = new MarkHitSpawner(_children[(int) ChildName.MarkHitOnce],
                _children[(int) ChildName.MarkHitLong]);
        }


        if (_OnStarts[index] != null)
        {
            // Invokes every callback queued for this lane, then clears the delegate so no note is
            // added twice.
            _OnStarts[index](this);
            _OnStarts[index] = null;
        }
    }

    void Update()
    {
        if (_markHitObjectCreator != null)
        {
            _markHitObjectCreator.SpawnVisible();
        }

        bool isPressing = Input.GetKey(key);
        if (null != _button)
        {
            _button.color = isPressing ? Color.gray : Color.white;
        }

        if (null != _hitTrack)
        {
            _hitTrack.enabled = isPressing;
        }

        // The reference is not cleared after Destroy, so this check repeats until Unity makes the
        // destroyed object compare equal to null.
        if ((null != _goHitLong) && !isPressing)
        {
            Object.Destroy(_goHitLong);
        }
    }


    static MBVosTrackSingleKey _GetTrackByIndex(int idxTrack)
    {
        return idxTrack < _tracks.Length && idxTrack >= 0 ? _tracks[idxTrack] : null;
    }

    public static void TryCreateMarkHit(int idxTrack, JudgeNote mark)
    {
        MBVosTrackSingleKey track = _GetTrackByIndex(idxTrack);

        if (null != track)
        {
            track._markHitObjectCreator.AddMark(mark);
        }
        else
        {
            // The note is captured by the lambda and added when the lane's Start runs.
            _OnStarts[idxTrack] += new TrackStartHandler(theTrack => theTrack._markHitObjectCreator.AddMark(mark));
        }
    }

    public static void OnKeyDown(int idxTrack, JudgeNote mark)
    {
        MBVosTrackSingleKey track = _GetTrackByIndex(idxTrack);
        if (null != track)
        {
            track._OnKeyDown(mark);
        }
    }

    void _OnKeyDown(JudgeNote mark)
    {
        if (mark == null)
        {
            return;
        }
        // A long note keeps its clone in _goHitLong so Update can remove it when the key is
        // released; a new long hit replaces the previous reference.
        ChildName childName = ((ChartMark)mark).IsLong() ? ChildName.GfxHitLong : ChildName.GfxHitOnce;

        GameObject prefab = _children[(int)childName];

        if (null != prefab)
        {

            GameObject hit = ExtendedGameObject.Clone(prefab);

            if (((ChartMark)mark).IsLong())
            {
                _goHitLong = hit.gameObject;
            }
        }

    }
}
