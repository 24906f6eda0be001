/*
 * Holds per-player game-mode state, a question-round state, a shared lookup of mode display data,
 * and fixed groupings of modes. ModeActorBase keeps one player's session values behind getters and
 * setters; ChangeMode records the new mode, then either calls an overridable hook for star
 * normal/touch or attaches a pooled character model to the networked player for star lovers.
 * ModeSessionState keeps the counters of a question round, and ResetState puts them back to their
 * starting values. ModeVisualCatalog fills four static sorted tables from configuration the first
 * time GetInstance is called, and its lookups fall back to empty strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

#region DEPENDENCIES

using App.Avatars;

#endregion

namespace App 
{ 
	/// <summary>
	/// Subclasses must answer the four state queries and may override OnStarStarted and
	/// LinkModelToPlayer to change what happens when a mode starts.
	/// </summary>
	public abstract class ModeActorBase
	{
		private long sessionId;
		private Metadata.Gender gender;	// player gender
		/// <summary>
		/// Taken from the prefab pool in LinkModelToPlayer and handed back to the pool in
		/// ReleaseModel.
		/// </summary>
		protected GameObject modelObject;	// character model gameobject

		private int[] primaryIndices;
		private int[] secondaryIndices;
		private float hitWindow;
		private float speedFactor;
		private float comboDecay;
		private int currentLane;

		private Offset primaryCue;
		private Offset secondaryCue;
		private int stageIndex;
		private int hitCount;
		private int missCount;

		private Metadata.GameMode gameMode;

		private int phase;
		private int tick;

		private short flags;

		/// <summary>
		/// The mode is stored before the dispatch, so the hooks already see the new value through
		/// GetGameMode. Any mode other than StarNormal, StarTouch or StarLovers (for example
		/// StarBubble) is only stored. The result is always true.
		/// </summary>
		public virtual bool ChangeMode(Metadata.GameMode ar)
		{
			SetGameMode(ar);

			if (GetGameMode() == Metadata.GameMode.StarNormal ||
				GetGameMode() == Metadata.GameMode.StarTouch)
			{
				StartStar();
			}
			else if (GetGameMode() == Metadata.GameMode.StarLovers)
			{
				StartLovers();
			}
			return true;
		}

		public abstract bool IsPlayable();

		public abstract bool IsComplete();

		public abstract bool IsFailed();

		public abstract bool IsPaused();

		/// <summary>
		/// Leaves sessionId at 0 and currentLane at 0, whereas the other constructor sets the lane
		/// to -1.
		/// </summary>
		public ModeActorBase()
		{
			InitDefaults();
		}

		/// <summary>
		/// The session id is later used as the key for both the player lookup and the roster lookup
		/// in LinkModelToPlayer.
		/// </summary>
		public ModeActorBase(long ar, Metadata.Gender @as)
		{
			InitDefaults();
			sessionId = ar;
			gender = @as;
			SetCurrentLane(-1);
		}

		/// <summary>
		/// Clears the bone linker's target before the object goes back to the pool, so the pooled
		/// object no longer refers to this player. Nulling the field makes a second call do
		/// nothing.
		/// </summary>
		public void ReleaseModel()
		{
			if (modelObject != null)
			{
				modelObject.GetComponent<tp_BoneLinker>().TargetPlayer = null;
				global::Inventory.PrefabPool.Release(modelObject);
				modelObject = null;
			}
		}

		/// <summary>
		/// Both constructors run this, so tick and phase start at 1 in every instance.
		/// </summary>
		private void InitDefaults()
		{
			this.SetTick(1);
			this.SetPhase(1);
		}

		private void StartStar()
		{
			OnStarStarted();
		}

		protected virtual void OnStarStarted()
		{
		}

		private void StartLovers()
		{
			LinkModelToPlayer();
		}

		/// <summary>
		/// Runs only when the session result is neither Ok nor Ignore, and only if the player
		/// manager knows this session id. A pooled model is fetched only when the roster also holds
		/// a record for the id. The chat character view's model is pointed at the same player even
		/// if no roster record exists.
		/// </summary>
		protected virtual void LinkModelToPlayer()
		{
			if (global::App.Avatars.GameSession.Instance().GetResult() != global::App.Avatars.Response.Ok && global::App.Avatars.GameSession.Instance().GetResult() != global::App.Avatars.Response.Ignore)
			{
				Player full = global::App.Avatars.PlayerManager.GetInstance().GetPlayer(GetSessionId());
				if (full != null)
				{
					Player netPlayer = full;
					PlayerRecord recordFromGame = RoleRoster.Instance().GetPlayer(GetSessionId());
					if (recordFromGame != null)
					{
						// The record's Status is converted through int to a Layer, which picks the
						// prefab taken from the pool. If the pool returns null, nothing is
						// attached.
						modelObject = global::Inventory.PrefabPool.Get((Layer)((int)recordFromGame.Status));
						if (null != modelObject)
						{
							modelObject.GetComponent<tp_BoneLinker>().TargetPlayer = netPlayer;
							MBController_BPM_CreateObject mBController_BPM_CreateObject = modelObject.GetComponent<MBController_BPM_CreateObject>();
							// The create-object controller on the pooled model is switched off
							// once the model follows the networked player.
							mBController_BPM_CreateObject.enabled = false;
						}
					}
					if (global::Chat.CharacterView.GetModel() != null)
					{
						global::Chat.CharacterView.GetModel().GetComponent<tp_BoneLinker>().TargetPlayer = netPlayer;
					}
				}
			}
		}

		/// <summary>
		/// Arrays are reference types, so a caller that edits the returned array changes the stored
		/// indices too; the same holds for GetSecondaryIndices.
		/// </summary>
		public int[] GetPrimaryIndices()
		{
			return primaryIndices;
		}

		protected void SetPrimaryIndices(int[] ar)
		{
			primaryIndices = ar;
		}

		public int[] GetSecondaryIndices()
		{
			return secondaryIndices;
		}

		public void SetSecondaryIndices(int[] ar)
		{
			secondaryIndices = ar;
		}

		public float GetHitWindow()
		{
			return hitWindow;
		}

		protected void SetHitWindow(float ar)
		{
			hitWindow = ar;
		}

		public float GetSpeedFactor()
		{
			return speedFactor;
		}

		public void SetSpeedFactor(float ar)
		{
			speedFactor = ar;
		}

		public float GetComboDecay()
		{
			return comboDecay;
		}

		public void SetComboDecay(float ar)
		{
			comboDecay = ar;
		}

		public int GetCurrentLane()
		{
			return currentLane;
		}

		public void SetCurrentLane(int ar)
		{
			currentLane = ar;
		}

		public Offset GetPrimaryCue()
		{
			return primaryCue;
		}

		protected void SetPrimaryCue(Offset ar)
		{
			primaryCue = ar;
		}

		public Offset GetSecondaryCue()
		{
			return secondaryCue;
		}

		protected void SetSecondaryCue(Offset ar)
		{
			secondaryCue = ar;
		}

		public int GetStageIndex()
		{
			return stageIndex;
		}

		public void SetStageIndex(int ar)
		{
			stageIndex = ar;
		}

		public int GetHitCount()
		{
			return hitCount;
		}

		public void SetHitCount(int ar)
		{
			hitCount = ar;
		}

		public int GetMissCount()
		{
			return missCount;
		}

		protected void SetMissCount(int ar)
		{
			missCount = ar;
		}
		
		public long GetSessionId()
		{
			return sessionId;
		}

		public Metadata.Gender GetGender()
		{
			return gender;
		}

		public Metadata.GameMode GetGameMode()
		{
			return gameMode;
		}

		private void SetGameMode(Metadata.GameMode ar)
		{
			gameMode = ar;
		}

		public int GetPhase()
		{
			return phase;
		}

		public void SetPhase(int ar)
		{
			phase = ar;
		}

		public int GetTick()
		{
			return tick;
		}

		public void SetTick(int ar)
		{
			tick = ar;
		}

		public short GetFlags()
		{
			return flags;
		}

		public void SetFlags(short ar)
		{
			flags = ar;
		}
	}

	/// <summary>
	/// Questions is null until ResetState runs, because only ResetState creates it.
	/// </summary>
	class ModeSessionState:
		IRoundState
	{
		public int QuestionIndex;

		/// <summary>
		/// ResetState restores this -1 and the -2 of PendingAnswer, so these are the starting
		/// values and not zero.
		/// </summary>
		public int SelectedAnswer = -1;

		public int CorrectCount;

		public int WrongCount;

		public int PendingAnswer = -2;

		public int Streak;

		public double TimeLimit;

		public long ElapsedTime;

		public long Deadline;

		public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.DanceModeQuestion> Questions;
		public Dictionary<int, int> AnswerMap = new Dictionary<int, int>();

		public ModeSessionState()
		{
		}

		/// <summary>
		/// Questions and AnswerMap are replaced with new empty instances rather than cleared, so
		/// any reference held elsewhere to the old collections keeps its old contents.
		/// </summary>
		public void ResetState()
		{
			QuestionIndex = 0;
			ElapsedTime = 0L;
			this.Questions = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.DanceModeQuestion>();
			this.AnswerMap = new Dictionary<int, int>();
			this.SelectedAnswer = -1;
			this.CorrectCount = 0;
			this.TimeLimit = 0.0;
			this.Deadline = 0L;
			this.WrongCount = 0;
			this.PendingAnswer = -2;
			this.Streak = 0;
		}
	}

	#region VisualData
	class ModeVisualCatalog
	{
		private Metadata.ModeVisualConfig config;	// the mode name, cover, sprite

		#region Constructors

		/// <summary>
		/// Private, so GetInstance is the only way to build the catalog. config is always null on a
		/// new object, so it is always loaded here. BuildNameLookup must run after BuildNames
		/// because it inverts the names table.
		/// </summary>
		private ModeVisualCatalog()
		{
			if (null == config)
			{
				config = Metadata.Config.Item<Metadata.ModeVisualConfig>();
			}

			BuildNames();
			BuildNameLookup();
			BuildCovers();
			BuildSprites();
		}

		#endregion

		#region Data

		/// <summary>
		/// These tables are static and filled with Add, which throws on a repeated key. For that
		/// reason the builders may run only once per process, and the singleton ensures this.
		/// </summary>
		private static readonly SortedList<Metadata.GameMode, string> names = new SortedList<Metadata.GameMode, string>();

		private static readonly SortedList<string, Metadata.GameMode> modesByName = new SortedList<string, Metadata.GameMode>();

		private static readonly SortedList<Metadata.GameMode, string> covers = new SortedList<Metadata.GameMode, string>();

		private static readonly SortedList<Metadata.GameMode, string> sprites = new SortedList<Metadata.GameMode, string>();

		#endregion

		#region Singleton

		private static ModeVisualCatalog instance = null;

		#endregion

		#region Helper Functions

		/// <summary>
		/// Registers 14 modes, each with the name from its own section of the config. BuildCovers
		/// and BuildSprites register the same 14 modes.
		/// </summary>
		private void BuildNames()
		{
			names.Add(Metadata.GameMode.StarNormal, config.star.name);
			names.Add(Metadata.GameMode.VOSNormal4Key, config.vos.name);
			names.Add(Metadata.GameMode.StarLovers, config.starLovers.name);
			names.Add(Metadata.GameMode.StarTeam, config.starTeam.name);
			names.Add(Metadata.GameMode.StarBubble, config.starBubble.name);
			names.Add(Metadata.GameMode.StarBubbleLovers, config.starBubbleLovers.name);
			names.Add(Metadata.GameMode.StarBubbleTeam, config.starBubbleTeam.name);
			names.Add(Metadata.GameMode.StarTouch, config.starTouch.name);
			names.Add(Metadata.GameMode.StarTouchLovers, config.starTouchLovers.name);
			names.Add(Metadata.GameMode.StarNormalRandom, config.starNormalRandom.name);
			names.Add(Metadata.GameMode.StarNormalRandomLover, config.starNormalRandomLover.name);
			names.Add(Metadata.GameMode.StarQuestion, config.starQuestion.name);
			names.Add(Metadata.GameMode.StarTouchQuestion, config.starTouchQuestion.name);
			names.Add(Metadata.GameMode.StarNormalRandomQuestion, config.starNormalRandomQuestion.name);
		}

		private void BuildCovers()
		{
			Metadata.ModeVisualConfig modeVC = config;
			covers.Add(Metadata.GameMode.StarNormal, modeVC.star.cover);
			covers.Add(Metadata.GameMode.VOSNormal4Key, modeVC.vos.cover);
			covers.Add(Metadata.GameMode.StarLovers, modeVC.starLovers.cover);
			covers.Add(Metadata.GameMode.StarTeam, modeVC.starTeam.cover);
			covers.Add(Metadata.GameMode.StarBubble, modeVC.starBubble.cover);
			covers.Add(Metadata.GameMode.StarBubbleLovers, modeVC.starBubbleLovers.cover);
			covers.Add(Metadata.GameMode.StarBubbleTeam, modeVC.starBubbleTeam.cover);
			covers.Add(Metadata.GameMode.StarTouch, modeVC.starTouch.cover);
			covers.Add(Metadata.GameMode.StarTouchLovers, modeVC.starTouchLovers.cover);
			covers.Add(Metadata.GameMode.StarNormalRandom, config.starNormalRandom.cover);
			covers.Add(Metadata.GameMode.StarNormalRandomLover, config.starNormalRandomLover.cover);
			covers.Add(Metadata.GameMode.StarQuestion, config.starQuestion.cover);
			covers.Add(Metadata.GameMode.StarTouchQuestion, config.starTouchQuestion.cover);
			covers.Add(Metadata.GameMode.StarNormalRandomQuestion, config.starNormalRandomQuestion.cover);
		}

		private void BuildSprites()
		{
			Metadata.ModeVisualConfig modeVC = config;
			sprites.Add(Metadata.GameMode.StarNormal, modeVC.star.sprite);
			sprites.Add(Metadata.GameMode.VOSNormal4Key, modeVC.vos.sprite);
			sprites.Add(Metadata.GameMode.StarLovers, modeVC.starLovers.sprite);
			sprites.Add(Metadata.GameMode.StarTeam, modeVC.starTeam.sprite);
			sprites.Add(Metadata.GameMode.StarBubble, modeVC.starBubble.sprite);
			sprites.Add(Metadata.GameMode.StarBubbleLovers, modeVC.starBubbleLovers.sprite);
			sprites.Add(Metadata.GameMode.StarBubbleTeam, modeVC.starBubbleTeam.sprite);
			sprites.Add(Metadata.GameMode.StarTouch, modeVC.starTouch.sprite);
			sprites.Add(Metadata.GameMode.StarTouchLovers, modeVC.starTouchLovers.sprite);
			sprites.Add(Metadata.GameMode.StarNormalRandom, config.starNormalRandom.sprite);
			sprites.Add(Metadata.GameMode.StarNormalRandomLover, config.starNormalRandomLover.sprite);
			sprites.Add(Metadata.GameMode.StarQuestion, config.starQuestion.sprite);
			sprites.Add(Metadata.GameMode.StarTouchQuestion, config.starTouchQuestion.sprite);
			sprites.Add(Metadata.GameMode.StarNormalRandomQuestion, config.starNormalRandomQuestion.sprite);
		}

		/// <summary>
		/// Inverts names in the enum's sort order. If two modes share a display name in the config,
		/// Add throws on the second one and construction of the catalog fails.
		/// </summary>
		private void BuildNameLookup()
		{
			foreach (Metadata.GameMode gameMode in names.Keys)
			{
				modesByName.Add(names[gameMode], gameMode);
			}
		}

		#endregion

		#region Public Interface

		/// <summary>
		/// A mode with no entry, such as one not listed in BuildNames, yields string.Empty instead
		/// of an exception.
		/// </summary>
		public string GetName(Metadata.GameMode mode)
		{
			string result;
			
			if (!names.TryGetValue(mode, out result))
			{
				result = string.Empty;
			}
			
			return result;
		}

		/// <summary>
		/// Logs every lookup, including misses, which appear as the mode followed by an empty
		/// string.
		/// </summary>
		public string GetCover(Metadata.GameMode mode)
		{
			string result;
			
			if (!covers.TryGetValue(mode, out result))
			{
				result = string.Empty;
			}

			UnityEngine.Debug.Log(mode.ToString() + "  " + result);
			return result;
		}

		public string GetSprite(Metadata.GameMode mode)
		{
			string result;

			if (!sprites.TryGetValue(mode, out result))
			{
				result = string.Empty;
			}

			return result;
		}

		/// <summary>
		/// Looks the display name up in the table built by BuildNameLookup, passing StarNormal to
		/// Get as its second argument.
		/// </summary>
		public Metadata.GameMode GetModeByName(string name)
		{
			Metadata.GameMode value = modesByName.Get(name, Metadata.GameMode.StarNormal);

			return value;
		}

		#endregion

		#region Property

		/// <summary>
		/// Built lazily on the first call, and every later call returns that same instance and its
		/// already filled tables.
		/// </summary>
		public static ModeVisualCatalog GetInstance()
		{
			if (null == instance)
			{
				instance = new ModeVisualCatalog();
			}

			return instance;
		}

		#endregion
	}
	#endregion

	/// <summary>
	/// Each method builds a new array on every call, so a caller can change its copy without
	/// affecting other callers.
	/// </summary>
	class ModeGroups
	{
		public static Metadata.GameMode[] GetVosModes()
		{
			return new Metadata.GameMode[1] { Metadata.GameMode.VOSNormal4Key };
		}
		/// <summary>
		/// Lists only four of the star modes; team, bubble-lovers, touch-lovers, random and
		/// question variants are not part of this group.
		/// </summary>
		public static Metadata.GameMode[] GetStarModes()
		{
			return new Metadata.GameMode[4] { Metadata.GameMode.StarNormal, Metadata.GameMode.StarTouch, Metadata.GameMode.StarLovers, Metadata.GameMode.StarBubble };
		}
	}
}
