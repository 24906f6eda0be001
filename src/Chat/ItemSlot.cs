using App.Avatars;

namespace Chat
{
    /// <summary>
    /// One place of a bag row: the inventory position of the item shown there, and the icon
    /// loaded for it while the row is on screen.
    /// </summary>
    public class ItemSlot
    {
        public int Pos;
        public RenewRecord Icon;

        /// <summary>
        /// Gives back the slot's icon; the slot is then empty of pictures.
        /// </summary>
        public void Release()
        {
            if (Icon != null)
            {
                Icon.Delete();
                Icon = null;
            }
        }
    }
}
