/*
 * Keeps an in-memory list of player records keyed by role id, and tells listeners through
 * delegates when a record is added, updated or removed, or when the list is cleared. PlayerRecord
 * starts every field at -1 and the name empty; the rosters that derive from PlayerList read -1 as
 * "not given" when they merge updates. PlayerList owns the list, finds records by a linear scan on
 * RoleId, and exposes the list for enumeration and directly through GetPlayers.
 */
using System;
using System.Collections.Generic;

namespace App.Avatars
{
	public class PlayerRecord
	{
        public long RoleId;
        public string Name;
        public sbyte Gender;
        public short Level;
        public sbyte Role;
        public sbyte Ready;
        public sbyte Team;
        public sbyte Status;

		public PlayerRecord()
		{
            RoleId = -1;
			Name = string.Empty;
			Gender = -1;
			Level = -1;
			this.Role = -1;
			this.Ready = -1;
			this.Team = -1;
			this.Status = -1;
		}
	}

	public abstract class PlayerList : IEnumerable<PlayerRecord>
	{
		public delegate void PlayerIdHandler(long roleid);

        public PlayerList.PlayerIdHandler OnPlayerAdded;

        public PlayerList.PlayerIdHandler OnPlayerUpdated;

        public PlayerList.PlayerIdHandler OnPlayerRemoved;

        public System.Action OnCleared;

        protected List<PlayerRecord> players = new List<PlayerRecord>();

		public PlayerList()
		{
			this.players.Clear();
		}

        System.Collections.Generic.IEnumerator<PlayerRecord> System.Collections.Generic.IEnumerable<PlayerRecord>.GetEnumerator()
        {
            return this.players.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.players.GetEnumerator();
        }

        /// <summary>
        /// A RoleId already present is rejected: the method returns false, fires no event and
        /// leaves the stored record as it was. Otherwise the same instance is appended, so later
        /// edits to info show up in the list.
        /// </summary>
        public bool AddPlayer(PlayerRecord info)
        {
            for (int i = 0; i < this.players.Count; i++)
            {
                if (info.RoleId == this.players[i].RoleId)
                {
                    return false;
                }
            }
            Logger.Info("AddPlayer roleid = {0}", new object[]
            {
                info.RoleId
            });
            this.players.Add(info);
            if (OnPlayerAdded != null)
            {
                OnPlayerAdded(info.RoleId);
            }
            return true;
        }
        
        /// <summary>
        /// Only the first record with the id is removed. OnPlayerRemoved fires after the removal,
        /// so a handler calling FindPlayer for that id gets null. Returns the removed record, or
        /// null when none matched.
        /// </summary>
        public PlayerRecord RemovePlayer(long roleid)
        {
            PlayerRecord result = null;
            for (int i = 0; i < this.players.Count; i++)
            {
                if (roleid == this.players[i].RoleId)
                {
                    result = this.players[i];
                    this.players.RemoveAt(i);
                    if (OnPlayerRemoved != null)
                    {
                        OnPlayerRemoved(roleid);
                    }
                    Logger.Info("DelPlayer roleid = {0}", new object[]
                    {
                        roleid
                    });
                    break;
                }
            }
            return result;
        }

		public PlayerRecord FindPlayer(long roleId)
		{
			for (int i = 0; i < this.players.Count; i++)
			{
                if (roleId == this.players[i].RoleId)
				{
					return this.players[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the list itself, so changes made through it raise none of the delegates.
		/// </summary>
		public List<PlayerRecord> GetPlayers()
		{
			return this.players;
		}

		/// <summary>
		/// Clearing fires OnCleared once and no OnPlayerRemoved calls.
		/// </summary>
		public void Clear()
		{
			this.players.Clear();
            if (this.OnCleared != null)
            {
                this.OnCleared();
            }
		}
	}
}
