namespace Data
{
	/// <summary>
	/// The login session: the selected role and whether the account is creating its first role.
	/// </summary>
	public class Session
	{
		private static Session instance;

		private long roleId;

		private bool firstRoleCreate;

		public static Session GetInstance()
		{
			if (Session.instance == null)
			{
				Session.instance = new Session();
			}
			return Session.instance;
		}

		/// <summary>
		/// Starts a new login: no role selected.
		/// </summary>
		public void Init()
		{
			this.roleId = 0L;
			this.firstRoleCreate = false;
		}

		/// <summary>
		/// The selected role's id, 0 before one is selected.
		/// </summary>
		public long GetRoleId()
		{
			return this.roleId;
		}

		/// <summary>
		/// The role the account logged in with, 0 when it has none yet.
		/// </summary>
		public void SetRoleId(long pRoleId)
		{
			this.roleId = pRoleId;
		}

		/// <summary>
		/// True while the account creates its first role.
		/// </summary>
		public bool IsFirstRoleCreate()
		{
			return this.firstRoleCreate;
		}

		public void SetFirstRoleCreate(bool pFirstRoleCreate)
		{
			this.firstRoleCreate = pFirstRoleCreate;
		}
	}
}
