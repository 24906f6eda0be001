/*
 * Keeps one lazily created PlayerRoster, whose AddPlayer merges level, status and role into a
 * record already listed rather than adding a new one.
 */
namespace App.Avatars
{
	public class PlayerRoster : PlayerList
	{
		private PlayerRoster()
		{
		}
        
		/// <summary>
		/// Hides the base method, so a call through a PlayerList reference still appends. Here an
		/// unknown RoleId returns false and adds nothing.
		/// </summary>
		public new bool AddPlayer(PlayerRecord info)
		{
			for (int i = 0; i < this.players.Count; i++)
			{
                if (info.RoleId == this.players[i].RoleId)
				{
					if (info.Level != -1)
					{
						this.players[i].Level = info.Level;
					}
					if (info.Status != -1)
					{
						this.players[i].Status = info.Status;
					}
					if (info.Role != -1)
					{
						this.players[i].Role = info.Role;
					}
					if (this.OnPlayerUpdated != null)
					{
						this.OnPlayerUpdated(info.RoleId);
					}
					return true;
				}
			}
			return false;
		}

		private static PlayerRoster instance = null;
		public static PlayerRoster Instance()
		{
			if (PlayerRoster.instance == null)
			{
				PlayerRoster.instance = new PlayerRoster();
			}
			return PlayerRoster.instance;
		}
    }
}
