/*
 * Loads a ShopItemPreview's picture when it comes into range and frees it when it leaves. The
 * constructor registers both handlers through SetRangeArriveHandle, and each handler casts
 * GetData() to ShopItemPreview and returns true.
 */
using App;

namespace Chat
{
    public class ShopItemRangeBehavior : IRefreshable
    {
        private const float RangeLimit = 4f;

        public ShopItemRangeBehavior()
        {
            SetRangeArriveHandle(1f, 2f, 1f, 1f, OnEnterRange, OnLeaveRange);
        }

        private bool OnEnterRange(IRefreshable target)
        {
            ShopItemPreview preview = GetData() as ShopItemPreview;
            preview.RefreshAll();
            return true;
        }

        private bool OnLeaveRange(IRefreshable target)
        {
            ShopItemPreview preview = GetData() as ShopItemPreview;
            preview.GetItems();
            return true;
        }
    }
}
