/*
 * Keeps the single RoleRoster of the room. It merges updates into records already listed, resets
 * every record's Ready to 1, and looks records up by role id.
 */
namespace App.Avatars
{
	public class RoleRoster : PlayerList
	{
		private RoleRoster()
		{
		}

        /// <summary>
        /// As in PlayerRoster.AddPlayer, only the level, status and role values that are not -1 are
        /// copied, and an unknown id returns false. A call through a PlayerList reference reaches
        /// the base append instead.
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
                        // A record given role 3 becomes the only one holding it, because every
                        // other record at 3 drops to 2. For example, with A at 3, updating B to 3
                        // leaves B at 3 and A at 2.
                        if (info.Role == 3)
                        {
                            for (int j = 0; j < this.players.Count; j++)
                            {
                                if (this.players[j].RoleId != info.RoleId && this.players[j].Role == 3)
                                {
                                    this.players[j].Role = 2;
                                }
                            }
                        }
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

		/// <summary>
		/// Ready is set to 1 for every listed record, and OnPlayerUpdated is not fired.
		/// </summary>
		public void ResetReady()
		{
			for (int i = 0; i < this.players.Count; i++)
			{
				this.players[i].Ready = 1;
			}
		}

		private static RoleRoster instance = null;

		public static RoleRoster Instance()
		{
			if (RoleRoster.instance == null)
			{
				RoleRoster.instance = new RoleRoster();
			}
			return RoleRoster.instance;
		}

		/// <summary>
		/// The record of the role in the room, or null.
		/// </summary>
		public PlayerRecord GetPlayer(long pRoleId)
		{
			return this.FindPlayer(pRoleId);
		}
	}
}
