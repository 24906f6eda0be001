// Stand-in for the game server's data: the accounts, the roles with their money and inventory, and the rooms,
// kept in memory.
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
    public class State
    {
        public readonly Dictionary<long, Role> Roles = new Dictionary<long, Role>();
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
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

        public Role AddRole(long id, string name)
        {
            Role role = new Role { Id = id, Name = name };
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
        public int Capacity = 48;
        /// <summary>Items by their position in the inventory.</summary>
        public readonly SortedDictionary<int, Item> Items = new SortedDictionary<int, Item>();
        /// <summary>Amounts by currency type.</summary>
        public readonly Dictionary<int, int> Money = new Dictionary<int, int>();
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

        /// <summary>Puts the item at the first free position; -1 when the inventory is full.</summary>
        public int Put(Item item)
        {
            for (int pos = 0; pos < Capacity; pos++)
            {
                if (!Items.ContainsKey(pos))
                {
                    Items[pos] = item;
                    return pos;
                }
            }
            return -1;
        }
    }

    public class Item
    {
        /// <summary>Template id.</summary>
        public int Id;
        public int Count = 1;
        /// <summary>What one unit sells for, and in which currency.</summary>
        public int Price;
        public sbyte CurrencyType;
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
    }
}
