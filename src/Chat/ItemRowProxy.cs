using App;

namespace Chat
{
    /// <summary>
    /// A bag row's entry: its row is flashed when a new item arrives in it (isNew).
    /// </summary>
    public class ItemRowProxy : IRefreshable
    {
        public bool isNew;

        private bool flashPending;

        /// <summary>
        /// Flashes the row now, or as soon as the list has made it.
        /// </summary>
        public void PlayFlash()
        {
            ItemBagListItemUI row = GetListItem() as ItemBagListItemUI;
            if (row != null)
            {
                row.Flash();
                flashPending = false;
            }
            else
            {
                flashPending = true;
            }
        }

        public override void OnShow()
        {
            if (flashPending)
            {
                PlayFlash();
            }
        }
    }
}
