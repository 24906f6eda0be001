namespace Chat.ii
{
    /// <summary>
    /// The local player's own photo.
    /// </summary>
    public static class OwnPhoto
    {
        /// <summary>
        /// Asks for the selected role's photo: the photo listeners (rank, personal info) get it
        /// once loaded.
        /// </summary>
        public static void Request()
        {
            MessageBus.RequestPhoto(Game.Instance.CurServerId, Data.Session.GetInstance().GetRoleId(), false);
        }
    }
}
