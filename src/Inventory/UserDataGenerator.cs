namespace Inventory
{
    public static class UserDataGenerator
    {
        /// <summary>
        /// Makes the main user's data anew for a login, so that nothing of the last account is kept.
        /// </summary>
        public static void GenerateMainUserData()
        {
            PlayerStorage.Create();
        }
    }
}
