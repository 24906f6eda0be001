/*
 * Keeps a list of IRefreshable items without duplicates and refreshes them all in insertion order
 * on request. Disposal only sets a flag; items stay in the list and nothing is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    public class RefreshableGroup :IDisposable
    {
        private bool __disposed;

        public RefreshableGroup()
        {
            SetDisposed(false);
        }

        private List<IRefreshable> items = new List<IRefreshable>();

        public void AddItem(IRefreshable item)
        {
            if(!items.Contains(item))
                items.Add(item);
        }

        public void RemoveItem(IRefreshable item)
        {
            items.Remove(item);
        }

        public void RefreshAll()
        {
            // Items must not be added or removed from inside Refresh, since changing a List during
            // foreach throws.
            foreach (var i in items)
            {
                i.Refresh();
            }
        }

        #region IDisposable 成员

        public void Dispose()
        {
            ReleaseResources(true);
            GC.SuppressFinalize(this);
        }

        ~RefreshableGroup()
        {
        	ReleaseResources(false);
        }

        protected virtual void ReleaseResources(bool disposing)
        {
            if (!IsDisposed())
                SetDisposed(true);
        }

        /// <summary>
        /// Returns the live list, so changes made by callers bypass the duplicate check in AddItem.
        /// </summary>
        public List<IRefreshable> GetItems() { return items; }

        private void SetDisposed(bool value)
        {
            __disposed = value;
        }

        public bool IsDisposed()
        {
            return __disposed;
        }

        #endregion
    }

    public class EmptyScope
    {
    }
}
