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

		private int roomId;

		private Response identity = Response.Cancel;

		private GameMode mode;

		private Scene scene;

		private Layer team;

		public static GameSession Instance()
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
		public void Reset()
		{
			this.sceneId = 0;
			this.isStage = false;
			this.result = Response.Ok;
			this.zone = Zone.North;
			this.roles.Clear();
			this.roomId = 0;
			this.identity = Response.Cancel;
			this.mode = default(GameMode);
			this.scene = null;
			this.team = default(Layer);
		}

		/// <summary>
		/// True for a stage session.
		/// </summary>
		public bool IsStage()
		{
			return this.isStage;
		}

		/// <summary>
		/// The session's result.
		/// </summary>
		public Response GetResult()
		{
			return this.result;
		}

		/// <summary>
		/// The stage zone of the session.
		/// </summary>
		public Zone GetZone()
		{
			return this.zone;
		}

		/// <summary>
		/// The roles taking part.
		/// </summary>
		public List<long> GetRoles()
		{
			return this.roles;
		}

		/// <summary>
		/// The scene id of the session's room.
		/// </summary>
		public int GetSceneId()
		{
			return this.sceneId;
		}



		/// <summary>
		/// The id of the room the user is in.
		/// </summary>
		public int GetCurrRoomID()
		{
			return this.roomId;
		}

		public void SetCurrRoomID(int pRoomId)
		{
			this.roomId = pRoomId;
		}

		/// <summary>
		/// The room as the server tells it: its scene, game mode and the zone it was made for; the career
		/// stages' zones (South single, West multi) make a stage session.
		/// </summary>
		public void SetRoom(int pSceneId, GameMode pMode, Zone pZone)
		{
			this.sceneId = pSceneId;
			this.mode = pMode;
			this.zone = pZone;
			this.isStage = pZone == Zone.South || pZone == Zone.West;
		}

		public void SetTeam(Layer pTeam)
		{
			this.team = pTeam;
		}

		/// <summary>
		/// The dance the server starts: its scene, the roles that dance, and the result: Ok while the
		/// user only watches, the local player's kind (Retry) when he dances.
		/// </summary>
		public void SetDance(Scene pScene, List<long> pRoles, Response pResult)
		{
			this.scene = pScene;
			this.roles = pRoles;
			this.result = pResult;
		}

		/// <summary>
		/// The user's part in the room: Ok for a spectator, Cancel for a player.
		/// </summary>
		public Response GetIdentity()
		{
			return this.identity;
		}

		/// <summary>
		/// The zone of the meeting the room belongs to.
		/// </summary>
		public Zone GetMeetingType()
		{
			return this.zone;
		}

		/// <summary>
		/// How the dance is shown, which is the session's result.
		/// </summary>
		public Response GetDisplayStyle()
		{
			return this.result;
		}

		/// <summary>
		/// The game mode of the session.
		/// </summary>
		public GameMode GetMode()
		{
			return this.mode;
		}

		/// <summary>
		/// The scene of the session's room.
		/// </summary>
		public Scene GetScene()
		{
			return this.scene;
		}

		/// <summary>
		/// The user's team in the session.
		/// </summary>
		public Layer GetTeam()
		{
			return this.team;
		}
	}
}
