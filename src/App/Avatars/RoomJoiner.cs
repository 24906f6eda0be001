using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// Downloads a room's scene bundle and builds the scene into the world once it arrives. A room
	/// is named by its scene and a scene id (0 for a room with one scene); each is joined once, and
	/// later joins of a built room only run their callback, until the room is left.
	/// </summary>
	public class RoomJoiner
	{
		public delegate void JoinedHandler();

		private static Dictionary<string, RoomJoiner> joiners = new Dictionary<string, RoomJoiner>();

		private string levelName;

		private WebItem download;

		private bool built;

		private JoinedHandler onBuilt;

		/// <summary>
		/// The root objects that the room's level built.
		/// </summary>
		private List<GameObject> objects = new List<GameObject>();

		private RoomJoiner(string pLevelName)
		{
			this.levelName = pLevelName;
		}

		private static string LevelName(string pRoom, int pSceneId)
		{
			return (pSceneId > 0) ? (pRoom + "_" + pSceneId) : pRoom;
		}

		/// <summary>
		/// The join of the room, or null when it was never started.
		/// </summary>
		public static RoomJoiner Find(string pRoom, int pSceneId)
		{
			RoomJoiner joiner = null;
			RoomJoiner.joiners.TryGetValue(RoomJoiner.LevelName(pRoom, pSceneId), out joiner);
			return joiner;
		}

		public static void StartJoin(string pRoom, int pSceneId)
		{
			RoomJoiner.StartJoin(pRoom, pSceneId, null);
		}

		/// <summary>
		/// Joins the room; pOnJoined runs once its scene is built.
		/// </summary>
		public static void StartJoin(string pRoom, int pSceneId, JoinedHandler pOnJoined)
		{
			RoomJoiner joiner = RoomJoiner.Find(pRoom, pSceneId);
			if (joiner == null)
			{
				joiner = new RoomJoiner(RoomJoiner.LevelName(pRoom, pSceneId));
				RoomJoiner.joiners[joiner.levelName] = joiner;
				joiner.onBuilt = pOnJoined;
				joiner.download = Game.TryDownloadAssetBundle("scenes/" + joiner.levelName.ToLower() + ".unity3d");
				Game.StartCoroutine(joiner.Build());
			}
			else if (joiner.built)
			{
				if (pOnJoined != null)
				{
					pOnJoined();
				}
			}
			else
			{
				joiner.onBuilt += pOnJoined;
			}
		}

		private IEnumerator Build()
		{
			yield return this.download.WaitForDownload();
			if (this.download.noerror)
			{
				// A scene bundle's level can be loaded only once the bundle is read.
				AssetBundle scene = this.download.assetBundle;
				List<GameObject> before = RoomJoiner.Roots();
				Application.LoadLevelAdditive(this.levelName.ToLower());
				foreach (GameObject root in RoomJoiner.Roots())
				{
					if (!before.Contains(root))
					{
						this.objects.Add(root);
					}
				}
			}
			this.built = true;
			if (this.onBuilt != null)
			{
				JoinedHandler callback = this.onBuilt;
				this.onBuilt = null;
				callback();
			}
		}

		private static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
			{
				if (go.transform.parent == null)
				{
					roots.Add(go);
				}
			}
			return roots;
		}

		/// <summary>
		/// Leaves the room: the objects its level built go, and a later join builds it again.
		/// </summary>
		public static void Leave(string pRoom, int pSceneId)
		{
			RoomJoiner joiner = RoomJoiner.Find(pRoom, pSceneId);
			foreach (GameObject root in joiner.objects)
			{
				Object.Destroy(root);
			}
			RoomJoiner.joiners.Remove(joiner.levelName);
		}

		/// <summary>
		/// Progress from 0 to 1; 1 once the scene is built.
		/// </summary>
		public float GetProgress()
		{
			if (this.built)
			{
				return 1f;
			}
			return (this.download == null) ? 0f : this.download.progress;
		}

		/// <summary>
		/// Joins the room and runs until its scene is built.
		/// </summary>
		public static IEnumerator Join(string pRoom, int pSceneId)
		{
			RoomJoiner.StartJoin(pRoom, pSceneId);
			RoomJoiner joiner = RoomJoiner.Find(pRoom, pSceneId);
			while (!joiner.built)
			{
				yield return null;
			}
		}
	}
}
