using System.Collections;
using System.Collections.Generic;

namespace App.Avatars
{
	/// <summary>
	/// The players of the current room by role id: the local player and the others in it.
	/// </summary>
	public class PlayerManager : IEnumerable<Player>
	{
		private static PlayerManager instance;

		private Dictionary<long, Player> others = new Dictionary<long, Player>();

		public static PlayerManager GetInstance()
		{
			if (PlayerManager.instance == null)
			{
				PlayerManager.instance = new PlayerManager();
			}
			return PlayerManager.instance;
		}

		/// <summary>
		/// The player with role id pRoleId, or null when he is not in the room.
		/// </summary>
		public Player GetPlayer(long pRoleId)
		{
			LocalPlayer local = LocalPlayer.GetInstance();
			if (local != null && local.GetRoleId() == pRoleId)
			{
				return local;
			}
			Player player = null;
			this.others.TryGetValue(pRoleId, out player);
			return player;
		}

		/// <summary>
		/// Another player comes into the room.
		/// </summary>
		public void AddPlayer(Player pPlayer)
		{
			this.others[pPlayer.GetRoleId()] = pPlayer;
		}

		/// <summary>
		/// The other player leaves the room: his avatar is taken down.
		/// </summary>
		public void RemovePlayer(long pRoleId)
		{
			Player player;
			if (this.others.TryGetValue(pRoleId, out player))
			{
				this.others.Remove(pRoleId);
				player.GetCharacter().DestroyModel();
			}
		}

		/// <summary>
		/// Forgets the other players; the local player stays.
		/// </summary>
		public void Clear()
		{
			this.others.Clear();
		}

		public IEnumerator<Player> GetEnumerator()
		{
			LocalPlayer local = LocalPlayer.GetInstance();
			if (local != null)
			{
				yield return local;
			}
			foreach (Player player in this.others.Values)
			{
				yield return player;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}


		internal LocalPlayer GetLocalPlayer()
		{
			return LocalPlayer.GetInstance();
		}
	}
}
