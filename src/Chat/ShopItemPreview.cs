/*
 * Previews a shop item's picture inside a refreshable group. RefreshAll creates or reuses a
 * PictureItem for the item's ID, starts its download, and registers with AsyncLoader so that the
 * base group refreshes once the picture IsDone. GetItems and ReleaseResources destroy the picture
 * and cancel the loader. ShopItemRangeBehavior calls RefreshAll when the preview enters range and
 * GetItems when it leaves.
 */
using App;
using App.Avatars;

namespace Chat
{
    public class ShopItemPreview : RefreshableGroup
    {
        public ShopItem shopItem;
        public ItemDisplay itemDisplay;
        private AsyncLoader loader;

        public ShopItemPreview(ShopItem item)
        {
            shopItem = item;
            itemDisplay = null;
        }

        protected override void ReleaseResources(bool disposing)
        {
            if (!IsDisposed())
            {
                if (disposing)
                {
                    base.ReleaseResources(true);
                }
                AsyncLoader.Cancel(loader);
                loader = null;
                if (itemDisplay != null)
                {
                    itemDisplay.DestroyObject();
                }
                itemDisplay = null;
            }
        }

        public new void RefreshAll()
        {
            if (shopItem != null)
            {
                // The picture is rebuilt only when there is none or the item ID changed.
                if (itemDisplay == null || itemDisplay.ID != shopItem.ItemID)
                {
                    if (itemDisplay != null)
                    {
                        itemDisplay.DestroyObject();
                    }
                    itemDisplay = new PictureItem(shopItem.ItemID);
                }
                if (!itemDisplay.IsDone)
                {
                    itemDisplay.StartDownload();
                }
                // The previous loader is passed in and the returned one is kept for cancelling.
                loader = AsyncLoader.Load(loader, itemDisplay, IsDisplayReady, OnDisplayReady);
            }
            else
            {
                if (itemDisplay != null)
                {
                    itemDisplay.DestroyObject();
                }
                itemDisplay = null;
            }
        }

        /// <summary>
        /// Because RefreshAll and GetItems are declared with new, calls made through a
        /// RefreshableGroup reference reach the base versions; ShopItemRangeBehavior casts to
        /// ShopItemPreview so that its calls reach these.
        /// </summary>
        public new void GetItems()
        {
            // With no picture, the loader is left as it is.
            if (itemDisplay != null)
            {
                itemDisplay.DestroyObject();
                itemDisplay = null;
                AsyncLoader.Cancel(loader);
                loader = null;
            }
        }

        private static bool IsDisplayReady(object display)
        {
            return (display as ItemDisplay).IsDone;
        }

        private bool OnDisplayReady(object display)
        {
            // The group refreshes only after the picture is done.
            base.RefreshAll();
            return true;
        }
    }
}
