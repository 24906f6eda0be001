using System.Collections.Generic;
using Metadata;

namespace App.Avatars
{
	/// <summary>
	/// The dance session of the room the player is in: its scene, its stage zone, whether it is a
	/// stage session, its result and the roles taking part.
	/// </summary>
	public class GameSession
	{
		private static GameSession instance;

		private int sceneId;

		private bool isStage;

		private Response result = Response.Ok;

		private Zone zone = Zone.North;

		private List<long> roles = new List<long>();

		public static GameSession b()
		{
			if (GameSession.instance == null)
			{
				GameSession.instance = new GameSession();
			}
			return GameSession.instance;
		}

		/// <summary>
		/// Forgets the last session.
		/// </summary>
		public void d()
		{
			this.sceneId = 0;
			this.isStage = false;
			this.result = Response.Ok;
			this.zone = Zone.North;
			this.roles.Clear();
		}

		/// <summary>
		/// True for a stage session.
		/// </summary>
		public bool e()
		{
			return this.isStage;
		}

		/// <summary>
		/// The session's result.
		/// </summary>
		public Response g()
		{
			return this.result;
		}

		/// <summary>
		/// The stage zone of the session.
		/// </summary>
		public Zone i()
		{
			return this.zone;
		}

		/// <summary>
		/// The roles taking part.
		/// </summary>
		public List<long> E()
		{
			return this.roles;
		}

		/// <summary>
		/// The scene id of the session's room.
		/// </summary>
		public int u()
		{
			return this.sceneId;
		}
	}
}
