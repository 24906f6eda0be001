/*
 * Makes registered objects follow this transform's bip child on x and z, taking y from this object
 * plus each entry's height offset. Update disables the component when the list is empty, and Add
 * re-enables it.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Avatars;

public class MBPlayerXZFollowerList : MonoBehaviour
{
    private void Start()
    {
        _transform = transform;
        _bipTransform = _transform.Find("bip");
        Logger.Assert(null != _bipTransform);
    }

    private void Update()
    {
        int length = _followers.Count;
        if (length == 0)
        {
            enabled = false;
            return;
        }

        var pPosition = _transform.position;
        var bipPosition = _bipTransform.position;

        int i = 0;
        int k = length - 1;
        int l = k;
        // Compacts in place: a slot whose target is gone is overwritten by the last unchecked
        // entry, and index i is checked again. E.g. with five entries where index 1 is dead, entry
        // 4 moves into slot 1, k drops to 3, and after the loop the one tail slot is removed.
        while (i <= k)
        {
            var info = _followers[i];
            if (info != null && info.Target != null)
            {
                info.Target.position = new Vector3(bipPosition.x, pPosition.y + info.HeightOffset, bipPosition.z);
                i++;
            }
            else
            {
                _followers[i] = _followers[k];
                k--;
            }
        }

        if (k < l)
        {
            _followers.RemoveRange(k + 1, l - k);
        }
    }

    public void Add(GameObject child, float deltaY)
    {
        if (null == child)
        {
            return;
        }
        enabled = true;
        _followers.Add(new FollowerEntry
        {
            Target = child.transform,
            HeightOffset = deltaY
        });
    }

    public void Remove(GameObject child)
    {
        if (null == child)
        {
            return;
        }

        int length = _followers.Count;
        Transform childTransform = child.transform;
        for (int n = 0; n < length; ++n)
        {
            var info = _followers[n];
            if (info != null && info.Target == childTransform)
            {
                // Only the first matching entry is removed.
                _followers.RemoveAt(n);
                break;
            }
        }
    }

    private class FollowerEntry
    {
        public Transform Target;

        public float HeightOffset;
    }

    private Transform _transform;

    private Transform _bipTransform;

    private List<FollowerEntry> _followers = new List<FollowerEntry>();
}
