/*
 * Shows one group of objects at a time. Each entry in States lists objects, and setting Status
 * activates that entry's objects. It deactivates the objects of every other entry unless they also
 * belong to the chosen one.
 */
using UnityEngine;
using System.Collections.Generic;

public class tp_ObjActiveList : MonoBehaviour
{
    [System.Serializable]
    public class ActiveItem
    {
        public GameObject[] Items;
    }

    int _status;
    public int CurrentState;
    public ActiveItem[] States = new ActiveItem[0];

    List<GameObject> _inactiveItems = new List<GameObject>();

    public int Status
    {
        get { return _status; }
        set
        {
            // Clamped to a valid index, so 7 with three states selects state 2.
            int newStatus = Mathf.Clamp(value, 0, States.Length - 1);
            // Setting the current state again does no work.
            if (_status == newStatus)
                return;

            _status = newStatus;

            GameObject[] activeItems = States[_status].Items;

            // 모든 액티브 아이템이 아니면서 현재 상태가 아닌 스테이트들의 오브젝트 찾기
            for (int i = 0; i < States.Length; i++)
            {
                if (i != _status)
                {
                    foreach (GameObject go in States[i].Items)
                    {
                        // Objects shared with the chosen state are left out so they stay active.
                        if (null != go &&
                            System.Array.FindIndex(activeItems, item => item == go) == -1)
                        {
                            _inactiveItems.Add(go);
                        }
                    }
                }
            }

            foreach (GameObject go in activeItems)
            {
                if (null != go)
                    go.SetActiveDeeply(true);
            }

            // 인액티브 오브젝들을 꺼준다
            foreach (GameObject go in _inactiveItems)
            {
                if (null != go)
                    go.SetActiveDeeply(false);
            }

            _inactiveItems.Clear();
        }
    }

    void Start()
    {
        // -1 matches no state, so the setter below does not return early when CurrentState is 0.
        _status = -1;
        Status = CurrentState;
    }
}
