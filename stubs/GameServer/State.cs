// Stand-in for the game server's data: the accounts, the roles with their money and inventory, and the rooms,
// kept in memory.
using System.Collections.Generic;
using Inventory;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
    public class State
    {
        public readonly Dictionary<long, Role> Roles = new Dictionary<long, Role>();
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        /// <summary>Who made whom a friend, by role name: (the role, its friend).</summary>
        public readonly List<KeyValuePair<string, string>> Friends = new List<KeyValuePair<string, string>>();
        /// <summary>Who put whom on a blacklist, by role name: (the role, the one it shuns).</summary>
        public readonly List<KeyValuePair<string, string>> Blacklist = new List<KeyValuePair<string, string>>();
        public readonly List<Room> Rooms = new List<Room>();
        public int NextRoomId = 1;

        public Account AddAccount(string name, string password)
        {
            Account account = new Account { Name = name, Password = password };
            Accounts[name] = account;
            return account;
        }

        public Account FindAccount(string name)
        {
            Account account;
            return Accounts.TryGetValue(name, out account) ? account : null;
        }

        /// <summary>The items every new role starts with (the server's --items option).</summary>
        public readonly List<Item> StartItems = new List<Item>();

        public Role AddRole(long id, string name)
        {
            Role role = new Role { Id = id, Name = name };
            foreach (Item item in StartItems)
            {
                role.Put(new Item { Id = item.Id, Count = item.Count });
            }
            Roles[id] = role;
            return role;
        }

        public Role FindRole(string name)
        {
            foreach (Role role in Roles.Values)
            {
                if (role.Name == name)
                {
                    return role;
                }
            }
            return null;
        }
    }

    public class Account
    {
        public string Name;
        public string Password;
        /// <summary>The account's role, 0 while it has none.</summary>
        public long RoleId;
    }

    public class Role
    {
        public long Id;
        public string Name;
        /// <summary>1: female, 0: male.</summary>
        public sbyte Gender;
        /// <summary>The template ids of the pieces the role wears.</summary>
        public readonly List<int> Equipment = new List<int>();
        /// <summary>Backpack slots; they are the client's positions from InventoryManager.BackpackOffset on.</summary>
        public int Capacity = 48;
        /// <summary>Items by their position in the inventory.</summary>
        public readonly SortedDictionary<int, Item> Items = new SortedDictionary<int, Item>();
        /// <summary>Amounts by currency type (MoneyType: 0 game coins, 1 cash, 2 bound cash).</summary>
        public readonly Dictionary<int, int> Money = new Dictionary<int, int>();
        /// <summary>The names the role had before a rename, oldest first.</summary>
        public readonly List<string> FormerNames = new List<string>();
        /// <summary>The activities whose award the role took.</summary>
        public readonly HashSet<int> ClaimedActivities = new HashSet<int>();
        /// <summary>The level-up awards taken: bit n for the level at index n of the level-up activity.</summary>
        public long LevelAwards;
        public int Level = 1;
        public int VipLevel;
        /// <summary>The VIP awards taken: bit n for the award of VIP level n.</summary>
        public int VipAwards;
        /// <summary>The tasks held, by id, with their state (Server.TaskNew...); null until first asked for.</summary>
        public SortedDictionary<int, int> Tasks;
        /// <summary>The mails of the system and of the players.</summary>
        public readonly List<LANRAREL.Rpcdata.Mail> SystemMails = new List<LANRAREL.Rpcdata.Mail>(), UserMails = new List<LANRAREL.Rpcdata.Mail>();
        /// <summary>The room the role is in, or null; its ready flag, team and place there.</summary>
        public Room Room;
        public sbyte Ready;
        public sbyte Team;
        public float[] Position;
        /// <summary>The score of the dance being danced, and whether its music ended.</summary>
        public int Score;
        public bool MusicEnded;

        /// <summary>The role as the client's PlayerBriefInfo carries it.</summary>
        public PlayerBriefInfo BriefInfo()
        {
            PlayerBriefInfo info = new PlayerBriefInfo { name = new Octets(Name) };
            foreach (int id in Equipment)
            {
                info.equipment.Add(new GInventory { id = id });
            }
            return info;
        }

        /// <summary>
        /// Puts the item onto a stack of the same item and expire date, else at the first free backpack
        /// position; that position, or -1 when the backpack is full.
        /// </summary>
        public int Put(Item item)
        {
            foreach (KeyValuePair<int, Item> held in Items)
            {
                if (held.Key >= InventoryManager.BackpackOffset && held.Value.Id == item.Id && held.Value.ExpireDate == item.ExpireDate)
                {
                    held.Value.Count += item.Count;
                    return held.Key;
                }
            }
            for (int pos = InventoryManager.BackpackOffset; pos < InventoryManager.BackpackOffset + Capacity; pos++)
            {
                if (!Items.ContainsKey(pos))
                {
                    Items[pos] = item;
                    return pos;
                }
            }
            return -1;
        }

        public int GetMoney(int type)
        {
            int money;
            Money.TryGetValue(type, out money);
            return money;
        }

        public void Earn(int type, int amount)
        {
            Money[type] = GetMoney(type) + amount;
        }
    }

    public class Item
    {
        /// <summary>Template id.</summary>
        public int Id;
        public int Count = 1;
        /// <summary>The currency a sale pays in (its worth is the template's server_sell_price).</summary>
        public sbyte CurrencyType;
        /// <summary>Seconds of server time; an expire date of -1 never expires.</summary>
        public int CreateDate;
        public int ExpireDate = -1;
    }

    public class Room
    {
        public int Id;
        public int Hall;
        /// <summary>What the room was created for (RoomCreate's roomtype).</summary>
        public int Type;
        public string Password;
        public int Scene;
        public int Mode;
        public int MusicId;
        public int PlayerLimit = 6;
        public Role Owner;
        public readonly List<Role> Members = new List<Role>();
        /// <summary>The dancers of the room's last start.</summary>
        public readonly List<Role> Dancers = new List<Role>();
    }
}
