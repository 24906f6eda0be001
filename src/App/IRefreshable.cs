using UnityEngine;

namespace App
{
    /// <summary>
    /// An entry of a UIListView: ties the entry's data (a RefreshableGroup) to the row that shows it and
    /// keeps the entry's selection. After SetRangeArriveHandle, the list loads and unloads the entry as it
    /// comes into and goes out of range.
    /// </summary>
    public class IRefreshable
    {
        /// <summary>
        /// When an entry loads and unloads. Distances are in view heights beyond the list's visible area,
        /// so 0 is visible: the entry arrives once it has stayed within arriveRange for arriveDelay
        /// seconds, and leaves once it has stayed beyond leaveRange for leaveDelay seconds. A handler that
        /// returns false is called again the next frame.
        /// </summary>
        public class ItemRangeEvents
        {
            public delegate bool RangeArriveDelegate(IRefreshable item);

            public float arriveRange;
            public float leaveRange;
            public float arriveDelay;
            public float leaveDelay;
            public RangeArriveDelegate onArrive;
            public RangeArriveDelegate onLeave;
            public RangeArriveDelegate isReady;
            private bool arrived;
            private float waited;

            public void Update(IRefreshable item, float distance, float deltaTime)
            {
                bool change = arrived ? distance > leaveRange : distance <= arriveRange;
                waited = change ? waited + deltaTime : 0f;
                if (!change || waited < (arrived ? leaveDelay : arriveDelay))
                {
                    return;
                }
                if (arrived)
                {
                    Unload(item);
                }
                // An entry whose ready check says no stays unloaded until it says yes.
                else if ((isReady == null || isReady(item)) && onArrive(item))
                {
                    arrived = true;
                    waited = 0f;
                }
            }

            public void Unload(IRefreshable item)
            {
                if (arrived && onLeave(item))
                {
                    arrived = false;
                    waited = 0f;
                }
            }
        }

        private UIListView listView;
        private RefreshableGroup data;
        private UIListItemBase listItem;
        private bool selected;
        private bool visualBusy;
        private ItemRangeEvents rangeEvents;

        public void SetRangeArriveHandle(float arriveRange, float leaveRange, float arriveDelay, float leaveDelay, ItemRangeEvents.RangeArriveDelegate onArrive, ItemRangeEvents.RangeArriveDelegate onLeave, ItemRangeEvents.RangeArriveDelegate isReady = null)
        {
            rangeEvents = new ItemRangeEvents
            {
                arriveRange = arriveRange,
                leaveRange = leaveRange,
                arriveDelay = arriveDelay,
                leaveDelay = leaveDelay,
                onArrive = onArrive,
                onLeave = onLeave,
                isReady = isReady
            };
        }

        public RefreshableGroup GetData()
        {
            return data;
        }

        public UIListView GetListView()
        {
            return listView;
        }

        /// <summary>
        /// The row showing the entry; null until the list has made it.
        /// </summary>
        public UIListItemBase GetListItem()
        {
            return listItem;
        }

        /// <summary>
        /// The entry's position in its list.
        /// </summary>
        public int GetId()
        {
            for (int i = 0; i < listView.Length; i++)
            {
                if (listView[i] == this)
                {
                    return i;
                }
            }
            return -1;
        }

        public void SetSelected(bool value)
        {
            selected = value;
        }

        public bool IsSelected()
        {
            return selected;
        }

        /// <summary>
        /// Draws the entry's data again on its row.
        /// </summary>
        public void Refresh()
        {
            if (listItem != null)
            {
                listItem.UpdateItem();
            }
        }

        /// <summary>
        /// Clicks the entry's row as NGUI delivers a click; false when the entry has no row yet.
        /// </summary>
        public bool ClickRow()
        {
            if (listItem == null)
            {
                return false;
            }
            listItem.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return true;
        }

        /// <summary>
        /// Marks the entry as drawn busy; the row's art shows it.
        /// </summary>
        public void SetVisualBusy(bool busy)
        {
            visualBusy = busy;
        }

        /// <summary>
        /// Called when the entry gets its row.
        /// </summary>
        public virtual void OnShow()
        {
        }

        /// <summary>
        /// Called when the entry's row goes away.
        /// </summary>
        public virtual void OnHide()
        {
        }

        internal void Attach(UIListView list, RefreshableGroup group)
        {
            listView = list;
            data = group;
            data.AddItem(this);
        }

        internal void Show(UIListItemBase row)
        {
            listItem = row;
            row.Bind(this);
            OnShow();
            Refresh();
        }

        internal void Detach()
        {
            if (listItem != null)
            {
                OnHide();
                Object.Destroy(listItem.gameObject);
                listItem = null;
            }
            data.RemoveItem(this);
        }

        internal void UpdateRange(float distance, float deltaTime)
        {
            if (rangeEvents != null)
            {
                rangeEvents.Update(this, distance, deltaTime);
            }
        }

        internal void Unload()
        {
            if (rangeEvents != null)
            {
                rangeEvents.Unload(this);
            }
        }
    }
}
