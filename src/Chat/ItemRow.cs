using App;

namespace Chat
{
    /// <summary>
    /// The data of one bag row: three item slots, null where the row has no item.
    /// </summary>
    public class ItemRow : RefreshableGroup
    {
        public ItemSlot[] Slots = new ItemSlot[3];

        /// <summary>
        /// Disposing the row releases the icons of its slots.
        /// </summary>
        protected override void ReleaseResources(bool disposing)
        {
            if (disposing)
            {
                foreach (ItemSlot slot in Slots)
                {
                    if (slot != null)
                    {
                        slot.Release();
                    }
                }
            }
            base.ReleaseResources(disposing);
        }
    }
}
