using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using App.Transforms;

namespace App.Avatars
{
    /// <summary>
    /// World for the play room; built only through the Enter overloads, which pick the scene and
    /// progress source by room kind.
    /// </summary>
    class PlayRoomWorld : GameWorld
    {
        /// <summary>
        /// Order must match the sceneObjects array built in InitSceneRootObjects2, since
        /// SetActiveScene casts the array index to this enum; Ending has no array entry and is
        /// shown through ShowEndingScene.
        /// </summary>
        public enum SceneSlot
        {
            BothEnd,
            Dance,
            Aeration,
            Rest,
            ShowTime,
            Ending,
        }
        private GameObject[] sceneObjects;
        private GameObject endingScene;

        private PlayRoomWorld(int roomId)
        {
            SetRoomId(roomId);
        }

        public enum PlayRoomKind
        {
            Standard,
            Loading,
            Tutorial,
            Special
        }

		private static float GetProgress()
		{
			return Game.CurProgress;
		}

        public static PlayRoomWorld Enter(int roomId)
        {
            return Enter(roomId, PlayRoomWorld.PlayRoomKind.Standard);
        }

        /// <summary>
        /// Room id -1 is used when the caller has no room, as for the loading and tutorial kinds.
        /// </summary>
        public static PlayRoomWorld Enter(PlayRoomWorld.PlayRoomKind kind)
        {
            return Enter(-1, kind);
        }

        public static PlayRoomWorld Enter(int roomId, PlayRoomWorld.PlayRoomKind kind)
        {
            return Enter(roomId, kind, GameSession.Instance().GetMode());
        }

		/// <summary>
		/// Special falls through the switch with no scene set and no progress delegate assigned.
		/// </summary>
		public static PlayRoomWorld Enter(int roomId, PlayRoomWorld.PlayRoomKind kind, Metadata.GameMode mode)
		{
			GlitterManager.GetInstance().Dispatch("EnterWorldPlayRoom");
			LocalPlayer.GetInstance().SetTouchMoving(false);
			PlayRoomWorld world = new PlayRoomWorld(roomId);
			Logger.Info("PlayRoom:Start, id={0}, type={1}", new object[] { roomId.ToString(), kind.ToString() });
			world.SetRoomType(kind);
			TextureCache.ReleaseAll();
			global::Inventory.ConfigRoot.GetInstance().ReleaseClubData();
			
			// Set on every entry to the play room regardless of kind.
			Application.targetFrameRate = 40;
			
			switch (kind)
			{
			case PlayRoomWorld.PlayRoomKind.Standard:
			{
				GameSession session = GameSession.Instance();
				Metadata.Scene scene = session.GetScene();
				// Standard rooms take their scene from the current session rather than from the
				// room id.
				world.JoinScene(scene.id);
				global::App.BackgroundMusic.Instance.SwitchTo((string) null);
				break;
			}
			case PlayRoomWorld.PlayRoomKind.Loading:
			{
				world.JoinScene(0);
				// The flag keeps ChartMarkComparer.LoadDefaultEquips() to one call per run; RoleCreateRoom2.Enter checks the same
				// flag.
				if (!Game.isItemsRequiredLoaded)
				{
					ChartMarkComparer.LoadDefaultEquips();
					Game.isItemsRequiredLoaded = true;
				}
				// The delegate is cached in a static so repeated entries reuse one instance that
				// just reads Game.CurProgress.
				if(progressCallback == null)
				{
					progressCallback = new MBLoadingProgress.ProgressCallback(GetProgress);
				}
				MBLoadingProgress.progressDelegate = progressCallback;
				if (mode == Metadata.GameMode.StarNormal)
				{
					//load default
					global::Inventory.ChartSession.GetInstance().Begin(global::Inventory.Loop.Once, Metadata.GameMode.StarNormal);
				}
				else
				{
					//load difficulty
					global::Inventory.ChartSession.GetInstance().Begin(global::Inventory.Loop.Once, mode);
				}
				break;
			}
			case PlayRoomWorld.PlayRoomKind.Tutorial:
			{
				Metadata.TutorialConfig tutorialConfig = Metadata.Config.Item<Metadata.TutorialConfig>();
				world.JoinScene(tutorialConfig.sceneId);
				WebItem webItem = Game.TryDownloadAssetBundle("notes/notes1.unity3d");
				world.chartDownload = webItem;
                // Progress is the mean over three interface bundles plus the notes download, so
                // each counts a quarter; with two bundles done, one missing and notes at 0.5, the
                // result is 2.5 / 4 = 0.625.
                MBLoadingProgress.progressDelegate = () => {
					System.Collections.Generic.List<string> bundleNames = new System.Collections.Generic.List<string>();
					bundleNames.Add("UITutorials");
					bundleNames.Add("UIPlayRoomBubble");
					bundleNames.Add("UITutorialsBubble");
					
					float progress = 0f;
					foreach (string bundleName in bundleNames)
					{
						InterfaceBundle bundle = InterfaceBundle.GetBundle(bundleName);
						// A bundle not yet present counts as zero and a load is started for it;
						// this runs on every progress poll, so a load can be started more than
						// once before the bundle appears.
						if (bundle == null)
						{
							Game.StartCoroutine(InterfaceBundle.LoadLevel(bundleName, false));
						}
						else
						{
							progress += bundle.Progress();
						}
					}
					progress += webItem.progress;
					return progress / (float)(bundleNames.Count + 1);
				};
				
				//load difficulty
				global::Inventory.ChartSession.GetInstance().Begin(global::Inventory.Loop.Forever, Metadata.GameMode.StarBubble);
				break;
			}
			}
			
			EventCenter.GetInstance().Raise(EventCenter.EventType.b);
			return world;
		}
		/// <summary>
		/// The server starts the room's dance: the session takes its scene, mode and dancers (the user
		/// dances when he is one of them), the game's options follow the mode, and the play room is
		/// entered with the chart of the dance's music (the last dance's play room is left first).
		/// </summary>
		public static bool OnDanceStart(LANRAREL.Command command)
		{
			LANRAREL.DanceStart start = (LANRAREL.DanceStart)command;
			GameSession session = GameSession.Instance();
			Metadata.GameMode mode = (Metadata.GameMode)start.mode;
			List<long> roles = new List<long>();
			foreach (LANRAREL.Rpcdata.DanceRoleInfo player in start.players)
			{
				roles.Add(player.roleid);
			}
			session.SetRoom(start.scene, mode, session.GetZone());
			session.SetDance(Metadata.Template.GetValue(start.scene) as Metadata.Scene, roles, roles.Contains(LocalPlayer.GetInstance().GetRoleId()) ? Response.Retry : Response.Ok);
			global::Inventory.ChartSession.GetInstance().Begin(global::Inventory.Loop.Once, mode);
			countdown = 0;
			// A member still on the last dance's score list leaves its play room for the new one.
			if (Current() != null)
			{
				Current().Leave();
			}
			PlayRoomWorld world = Enter(session.GetCurrRoomID());
			world.chartDownload = Game.TryDownloadAssetBundle("notes/notes" + start.musicid + ".unity3d");
			return true;
		}

		/// <summary>
		/// The seconds left before the dance's music starts.
		/// </summary>
		public static bool OnDanceSync(LANRAREL.Command command)
		{
			countdown = ((LANRAREL.DanceSync)command).sec;
			return true;
		}

		/// <summary>
		/// Once the scene is set up: the room's HUD and the chart are loaded, the plays of the last round
		/// are forgotten, the mode's rules (the key lanes' for VOS, the stars' for the others) begin, the song ends at the chart's end, and
		/// the clock runs the countdown before the chart's start.
		/// </summary>
		public IEnumerator BeginRound()
		{
			yield return Game.StartCoroutine(Data.UIControllerProvider.GetPlayRoomController().Load());
			yield return chartDownload.WaitForDownload();
			// The new rules end the last round's (its chart and its clock) before the new chart is read.
			AutoPlayRules rules;
			if (GameSession.Instance().GetMode() == Metadata.GameMode.VOSNormal4Key && roomType == PlayRoomKind.Standard)
			{
				rules = new global::Inventory.JudgeSystem();
			}
			else
			{
				rules = new global::Inventory.StarDanceProcessor();
			}
			global::Inventory.ChartConfig chart = global::Inventory.ChartConfig.GetCurrent();
			chart.Load(new BinaryReader(new MemoryStream(((TextAsset)chartDownload.assetBundle.mainAsset).bytes)));
			DanceDataManager.Instance().Clear();
			// The chart holds no tempo: the clock keeps its own.
			GameClock clock = GameClock.GetInstance();
			clock.Play(clock.GetBpm(), 0);
			AutoPlayRules.Begin(rules, GameSession.Instance().GetResult() == Response.Ok && roomType == PlayRoomKind.Standard);
			HitCurve curve = HitCurve.GetInstance();
			curve.SetEndPosition(chart.GetEndPosition());
			curve.SetStopAtEnd(true);
			rules.Tick(-countdown * 1000L);
		}

		/// <summary>
		/// One frame of the round; the chart's end ends it: the rules stop and release what they built.
		/// The round's scores (the score lists) follow from here.
		/// </summary>
		public void UpdateRound()
		{
			AutoPlayRules rules = AutoPlayRules.GetCurrent();
			if (rules == null)
			{
				return;
			}
			Quality state = HitCurve.GetInstance().GetState();
			rules.Update(state);
			if (state == Quality.High)
			{
				rules.End();
				if (roomType == PlayRoomKind.Standard && GameSession.Instance().GetResult() != Response.Ok)
				{
					CommandSender.Send(new LANRAREL.MusicEnd());
				}
			}
		}

        /// <summary>
        /// Returns false when the scene root or its MBPlayRoomObjects is absent so the caller can
        /// retry; returns true at once when the HideScene setting is on, leaving sceneObjects null.
        /// </summary>
        public bool InitSceneRootObjects2()
        {
            if (global::Inventory.VolumeSettings.HideScene)
            {
                return true;
            }
            GameObject go = GameObject.FindWithTag("SceneRoot");
            if (null == go)
            {
                return false;
            }
            MBPlayRoomObjects mbp = go.GetComponent<MBPlayRoomObjects>();
            if (null == mbp)
            {
                Logger.Error("MBPlayRoomObjects is null", new object[0]);
                return false;
            }
            // Index order is BothEnd, Dance, Aeration, Rest, ShowTime, matching SceneSlot.
            sceneObjects = new GameObject[]
            {
                mbp.SceneBothEnd, mbp.SceneDance, mbp.SceneAeration, mbp.SceneRest, mbp.SceneShowTime
            };
            
            endingScene = mbp.SceneEnding;
            
            // Default scene
            if(mbp.Default!=null)
            {
                NGUITools.SetActiveChildren(go, false);
                NGUITools.SetActive(mbp.Default, true);
            }
            else
            {
                Logger.Error("Default Object is null!!", new object[0]);
            }
            // Aeration is the slot shown first after setup.
            SetActiveScene(PlayRoomWorld.SceneSlot.Aeration);
            
            Logger.Info("PlayRoom:InitSceneRootObjects() done", new object[0]);
            return true;
        }
        /// <summary>
        /// Enables only the object at the given slot and disables the others; null entries are
        /// skipped and the call does nothing before setup.
        /// </summary>
        public void SetActiveScene(PlayRoomWorld.SceneSlot slot)
        {
            if (sceneObjects == null)
            {
                return;
            }
            for (int j = 0; j < sceneObjects.Length; j++)
            {
                GameObject go = sceneObjects[j];
                if (null == go)
                {
                    continue;
                }
                PlayRoomWorld.SceneSlot current = (PlayRoomWorld.SceneSlot)j;
                bool active = current == slot;
                global::Inventory.SceneParts.SetActive(go, active);
            }
        }
        public void ShowEndingScene()
        {
            if (null != endingScene)
            {
                global::Inventory.SceneParts.SetActive(endingScene, true);
            }
        }
        
        /// <summary>
        /// Null when the current world is not a play room.
        /// </summary>
        public static PlayRoomWorld Current()
        {
            return GameWorld.GetWorldHost() as PlayRoomWorld;
        }
        public override Metadata.WorldType GetWorldType()
        {
            return Metadata.WorldType.PlayRoom;
        }
        
        public int RoomId()
        {
            return roomId;
        }

		private void SetRoomId(int id)
		{
			roomId = id;
		}

		public PlayRoomWorld.PlayRoomKind RoomType()
		{
			return roomType;
		}

		private void SetRoomType(PlayRoomWorld.PlayRoomKind kind)
		{
			roomType = kind;
		}

		/// <summary>
		/// Joins the play room level of the scene; MBPlayRoom sets its parts up once it is built.
		/// </summary>
		private void JoinScene(int sceneId)
		{
			this.sceneId = sceneId;
			RoomJoiner.StartJoin(Game.Instance.playRoom, sceneId);
		}

		/// <summary>
		/// Leaves the play room: its level and its HUD go, so that the next round joins them again and begins
		/// as the first did.
		/// </summary>
		public void Leave()
		{
			RoomJoiner.Leave(Game.Instance.playRoom, sceneId);
			Data.UIControllerProvider.GetPlayRoomController().Unload();
		}

        private int roomId;

        private int sceneId;
        
        private PlayRoomWorld.PlayRoomKind roomType;

        private static MBLoadingProgress.ProgressCallback progressCallback;

        /// <summary>
        /// The chart of the round, downloaded as the room is entered.
        /// </summary>
        private WebItem chartDownload;

        private static int countdown;
    }

}
