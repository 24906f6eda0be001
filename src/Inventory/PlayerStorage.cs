namespace Inventory
{
    /// <summary>
    /// The main user's data: the account's user name, and the brief info and worn items of its role, made anew for each
    /// login by UserDataGenerator.
    /// </summary>
    public class PlayerStorage
    {
        private static PlayerStorage _instance = new PlayerStorage();

        private string _userName = string.Empty;
        private LANRAREL.Rpcdata.PlayerBriefInfo _briefInfo;
        private LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.GInventory> _equipment;

        public static PlayerStorage GetInstance()
        {
            return _instance;
        }

        internal static void Create()
        {
            _instance = new PlayerStorage();
        }

        public void SetUserName(string userName)
        {
            _userName = userName;
        }

        public void SetBriefInfo(LANRAREL.Rpcdata.PlayerBriefInfo briefInfo)
        {
            _briefInfo = briefInfo;
        }

        /// <summary>
        /// The items the role wears.
        /// </summary>
        public void SetEquipment(LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.GInventory> equipment)
        {
            _equipment = equipment;
        }
    }
}
