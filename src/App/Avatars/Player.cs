using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// A player in a room: its role, its character (the dressed model), the move state the room
	/// messages carry, its current non-dance action and the effects shown on it. LocalPlayer and
	/// ElsePlayer drive it from input and from the network.
	/// </summary>
	public abstract class Player : PlayerMovement
	{
		public delegate void ActionCallback();

		/// <summary>
		/// Downloads of the effects by name, shared by all players.
		/// </summary>
		private static Dictionary<string, WebItem> gfxDownloads = new Dictionary<string, WebItem>();

		/// <summary>
		/// Move state: the low nibble is the movement (1 destination, 2 direction, 3 stop, 4 snap),
		/// the high nibble holds flags such as the jump bit 16.
		/// </summary>
		protected byte moveMode;

		/// <summary>
		/// The running non-dance action, or null.
		/// </summary>
		protected ActionState action;

		/// <summary>
		/// Set while an action waits for its resources to download.
		/// </summary>
		protected bool isPending;

		protected Character character;

		protected Metadata.Gender gender;

		/// <summary>
		/// Set while a jump is in progress.
		/// </summary>
		protected bool jumpInProgress;

		/// <summary>
		/// The destination; GameConstants.NoPosition while there is none.
		/// </summary>
		protected Vector3 destination = GameConstants.NoPosition;

		private string key;

		private Response kind;

		private long roleId;

		private int marketState = GameConstants.NotInMarket;

		private float walkingSpeed = 4f;

		private Vector3 reportedPosition = GameConstants.NoPosition;

		/// <summary>
		/// The effects shown on the avatar by name.
		/// </summary>
		private Dictionary<string, GameObject> shownGfx = new Dictionary<string, GameObject>();

		/// <summary>
		/// The effect types asked for and not removed since.
		/// </summary>
		private HashSet<PlayerGfxType> gfxTypes = new HashSet<PlayerGfxType>();

		/// <summary>
		/// The clip last asked to loop.
		/// </summary>
		private string loopClip;

		private string faceClip;

		/// <summary>
		/// Held in place by the action that plays: the player does not move meanwhile.
		/// </summary>
		private bool held;

		/// <summary>
		/// The room steps by which the player is hidden.
		/// </summary>
		private HashSet<PlayerVisibility.RoomStep> hiddenBy = new HashSet<PlayerVisibility.RoomStep>();

		protected Player(string pKey, Metadata.Gender pGender, Response pKind)
		{
			this.key = pKey;
			this.gender = pGender;
			this.kind = pKind;
			this.character = new Character(pGender);
		}

		public override GameObject GetAvatar()
		{
			return (this.character == null) ? null : this.character.Model;
		}

		/// <summary>
		/// Runs one update: the local player reads its input, the others replay their moves.
		/// </summary>
		public void Tick(float pTime)
		{
			this.UpdateLocal(pTime);
			if (!this.held)
			{
				this.UpdateMotion(pTime);
			}
		}

		protected virtual void UpdateMotion(float pDeltaTime)
		{
		}

		protected virtual void UpdateLocal(float pDeltaTime)
		{
		}

		/// <summary>
		/// Ends the action and forgets the destination and move state.
		/// </summary>
		public virtual void ResetState()
		{
			this.StopAction(false, false);
			this.isPending = false;
			this.jumpInProgress = false;
			this.moveMode = 0;
			this.destination = GameConstants.NoPosition;
			this.reportedPosition = GameConstants.NoPosition;
		}

		public virtual float GetWalkingSpeed()
		{
			return this.walkingSpeed;
		}

		public virtual void SetWalkingSpeed(float value1)
		{
			this.walkingSpeed = value1;
		}

		public long GetRoleId()
		{
			return this.roleId;
		}

		public void SetRoleId(long pRoleId)
		{
			this.roleId = pRoleId;
		}

		/// <summary>
		/// True for a boy.
		/// </summary>
		public bool IsMale()
		{
			return this.gender == Metadata.Gender.Male;
		}

		public Metadata.Gender GetGender()
		{
			return this.gender;
		}

		public Character GetCharacter()
		{
			return this.character;
		}

		public ActionState GetAction()
		{
			return this.action;
		}

		/// <summary>
		/// The destination, GameConstants.NoPosition when there is none.
		/// </summary>
		public Vector3 GetDestination()
		{
			return this.destination;
		}

		/// <summary>
		/// Sets the destination.
		/// </summary>
		public void SetDestination(Vector3 pDestination)
		{
			this.destination = pDestination;
		}

		/// <summary>
		/// The position last reported (sent or received) for this player.
		/// </summary>
		public Vector3 GetReportedPosition()
		{
			return this.reportedPosition;
		}

		public void SetReportedPosition(Vector3 pPosition)
		{
			this.reportedPosition = pPosition;
		}

		public void SetMarketState(int pState)
		{
			this.marketState = pState;
		}

		/// <summary>
		/// True while the player is in the market.
		/// </summary>
		public bool IsInMarket()
		{
			return this.marketState != GameConstants.NotInMarket;
		}

		public bool IsActing()
		{
			return this.action != null;
		}

		/// <summary>
		/// True while an action runs or waits for its download.
		/// </summary>
		public bool IsActingOrPending()
		{
			return this.IsActing() || this.isPending;
		}

		/// <summary>
		/// True while an action waits for its download.
		/// </summary>
		public bool IsPending()
		{
			return this.isPending;
		}

		/// <summary>
		/// Starts action pActionId of the room action type against pTarget (null for a single
		/// action), ending the one that runs.
		/// </summary>
		public void StartAction(int pActionId, sbyte pRoomActionType, Player pTarget, bool pIsPending)
		{
			this.StopAction(false, false);
			this.isPending = pIsPending;
			this.action = NonDanceActionManager.Instance().CreateAction(pActionId, pRoomActionType, this, pTarget);
		}

		/// <summary>
		/// Ends the running action. pNotify tells the server that the local player's action
		/// ended; pIdle puts the avatar back to the idle clip.
		/// </summary>
		public void StopAction(bool pNotify, bool pIdle)
		{
			if (this.action == null)
			{
				return;
			}
			this.action = null;
			this.isPending = false;
			if (pNotify && this is LocalPlayer)
			{
				NonDanceActionManager.SendRoomActionEnd(0);
			}
			if (pIdle)
			{
				this.PlayIdle();
			}
		}

		/// <summary>
		/// Loops the idle clip.
		/// </summary>
		public void PlayIdle()
		{
			this.PlayLoop("stand");
		}

		/// <summary>
		/// Loops the walk clip.
		/// </summary>
		public void PlayWalk()
		{
			this.PlayLoop("walk");
		}

		/// <summary>
		/// Loops pClip unless it already plays or is already asked for and still loading.
		/// </summary>
		private void PlayLoop(string pClip)
		{
			if (this.character == null || this.character.CurrentAnimation == null)
			{
				return;
			}
			AnimationState state = this.character.CurrentAnimation[pClip];
			if (pClip == this.loopClip && (state == null || state.enabled))
			{
				return;
			}
			this.loopClip = pClip;
			this.clipClock.Restart();
			this.character.PlayClip(pClip, true, WrapMode.Loop);
		}

		/// <summary>
		/// The movement part, whose animation wrap mode the walking code reads and sets.
		/// </summary>
		public PlayerMovement GetMovement()
		{
			return this;
		}

		/// <summary>
		/// Loads an action clip onto the avatar.
		/// </summary>
		public void LoadClip(string pClip)
		{
			if (!string.IsNullOrEmpty(pClip) && this.character != null)
			{
				this.character.LoadClip(pClip);
			}
		}

		/// <summary>
		/// Plays an action clip once at the speed; null when the clip is not loaded.
		/// </summary>
		public AnimationState PlayClipOnce(string pClip, float pSpeed)
		{
			Animation animation = (this.character == null) ? null : this.character.CurrentAnimation;
			if (string.IsNullOrEmpty(pClip) || null == animation || null == animation[pClip])
			{
				return null;
			}
			this.loopClip = null;
			this.clipClock.Restart();
			AnimationState state = animation[pClip];
			state.speed = pSpeed;
			this.character.PlayClip(pClip, false, WrapMode.Once);
			return state;
		}

		/// <summary>
		/// Plays pClip on the avatar, looping or once, loading it first when it is not there yet.
		/// </summary>
		public void PlayClip(string pClip, bool pLoop)
		{
			this.loopClip = pLoop ? pClip : null;
			this.clipClock.Restart();
			this.character.PlayClip(pClip, pLoop, pLoop ? WrapMode.Loop : WrapMode.Once);
		}

		/// <summary>
		/// The clip the avatar plays now, null when none plays.
		/// </summary>
		public string GetPlayingClip()
		{
			foreach (AnimationState state in this.GetClipStates())
			{
				if (state.enabled)
				{
					return state.name;
				}
			}
			return null;
		}

		/// <summary>
		/// The clock of the clip the avatar plays now: it restarts whenever the player starts a clip.
		/// </summary>
		public ClipClock GetClipClock()
		{
			return this.clipClock;
		}

		private ClipClock clipClock = new ClipClock();

		/// <summary>
		/// How long the clip last started has played, in seconds.
		/// </summary>
		public class ClipClock
		{
			private float startTime;

			public void Restart()
			{
				this.startTime = Time.time;
			}

			public float Elapsed()
			{
				return Time.time - this.startTime;
			}
		}

		/// <summary>
		/// The names of the clips on the avatar, in the order they were added.
		/// </summary>
		public List<string> GetClipNames()
		{
			List<string> names = new List<string>();
			foreach (AnimationState state in this.GetClipStates())
			{
				names.Add(state.name);
			}
			return names;
		}

		/// <summary>
		/// The states of the clips on the avatar; none while it has no model.
		/// </summary>
		public IEnumerable<AnimationState> GetClipStates()
		{
			Animation animation = this.character.CurrentAnimation;
			if (animation == null)
			{
				yield break;
			}
			foreach (AnimationState state in animation)
			{
				yield return state;
			}
		}

		/// <summary>
		/// Forgets what belonged to the avatar model that was taken down: its clip set, its face
		/// clip and the effects and objects put on it, which went with it.
		/// </summary>
		public void ForgetModel()
		{
			this.clipSet = null;
			this.faceClip = null;
			this.shownGfx.Clear();
			this.carried.Clear();
		}

		/// <summary>
		/// Sets the clip taken as looping already; an empty name makes the next idle or walk request
		/// play its clip again, as on a new model.
		/// </summary>
		public void SetLoopClip(string pClip)
		{
			this.loopClip = pClip;
		}

		/// <summary>
		/// True for a player whose moves come from the network, false for the local player.
		/// </summary>
		public bool IsRemote()
		{
			return this.kind != Response.Retry;
		}

		public void SetHeld(bool pHeld)
		{
			this.held = pHeld;
		}

		/// <summary>
		/// Ends the face clip that PlayFace started.
		/// </summary>
		public void StopFace()
		{
			Animation animation = (this.character == null) ? null : this.character.CurrentAnimation;
			if (null != this.faceClip && null != animation && null != animation[this.faceClip])
			{
				animation[this.faceClip].enabled = false;
			}
			this.faceClip = null;
		}

		/// <summary>
		/// Hides the player for a room step, or shows it again once no step hides it.
		/// </summary>
		public void SetShownFor(bool pShow, PlayerVisibility.RoomStep pStep)
		{
			if (pShow)
			{
				this.hiddenBy.Remove(pStep);
			}
			else
			{
				this.hiddenBy.Add(pStep);
			}
			if (null != this.character && null != this.character.Model)
			{
				foreach (Renderer renderer in this.character.Model.GetComponentsInChildren<Renderer>())
				{
					renderer.enabled = this.hiddenBy.Count == 0;
				}
			}
		}

		/// <summary>
		/// True when the room step does not hide the player.
		/// </summary>
		public bool IsShownFor(PlayerVisibility.RoomStep pStep)
		{
			return !this.hiddenBy.Contains(pStep);
		}

		/// <summary>
		/// Plays a face clip once, over the body clip that runs.
		/// </summary>
		public void PlayFace(string pFace)
		{
			if (string.IsNullOrEmpty(pFace) || this.character == null)
			{
				return;
			}
			this.character.LoadClip(pFace);
			this.faceClip = pFace;
			Game.StartCoroutine(this.PlayFaceWhenLoaded(pFace));
		}

		private IEnumerator PlayFaceWhenLoaded(string pFace)
		{
			Animation animation = this.character.CurrentAnimation;
			while (null != animation && null == animation[pFace])
			{
				yield return null;
			}
			if (null != animation)
			{
				AnimationState state = animation[pFace];
				state.wrapMode = WrapMode.Once;
				state.enabled = true;
			}
		}

		/// <summary>
		/// Starts downloading effect pGfxName from pGfxPath, once.
		/// </summary>
		public static void DownloadGfx(string pGfxName, string pGfxPath)
		{
			if (string.IsNullOrEmpty(pGfxName) || Player.gfxDownloads.ContainsKey(pGfxName))
			{
				return;
			}
			Player.gfxDownloads[pGfxName] = Game.TryDownloadAssetBundle(pGfxPath);
		}

		/// <summary>
		/// True when effect pGfxName is downloaded and can be shown.
		/// </summary>
		public static bool IsGfxReady(string pGfxName)
		{
			WebItem web;
			return Player.gfxDownloads.TryGetValue(pGfxName, out web) && web != null && web.isDone && web.noerror;
		}

		/// <summary>
		/// Shows effect pGfxName on the avatar, if it is downloaded and not shown yet.
		/// </summary>
		public void ShowGfx(string pGfxName)
		{
			GameObject avatar = this.GetAvatar();
			if (avatar == null || !Player.IsGfxReady(pGfxName) || this.shownGfx.ContainsKey(pGfxName))
			{
				return;
			}
			GameObject gfx = UnityEngine.Object.Instantiate(Player.gfxDownloads[pGfxName].assetBundle.mainAsset) as GameObject;
			if (gfx != null)
			{
				gfx.transform.parent = avatar.transform;
				gfx.transform.localPosition = Vector3.zero;
				this.shownGfx[pGfxName] = gfx;
			}
		}

		/// <summary>
		/// Removes effect pGfxName from the avatar.
		/// </summary>
		public void HideGfx(string pGfxName)
		{
			GameObject gfx;
			if (this.shownGfx.TryGetValue(pGfxName, out gfx))
			{
				this.shownGfx.Remove(pGfxName);
				if (gfx != null)
				{
					UnityEngine.Object.Destroy(gfx);
				}
			}
		}

		/// <summary>
		/// Shows the effect of pType, downloading it first when needed.
		/// </summary>
		public void AddGfx(PlayerGfxType pType)
		{
			string name = pType.ToString();
			Player.DownloadGfx(name, "gfx/" + name.ToLower() + ".unity3d");
			if (this.gfxTypes.Add(pType))
			{
				Game.StartCoroutine(this.ShowGfxWhenLoaded(pType));
			}
		}

		private IEnumerator ShowGfxWhenLoaded(PlayerGfxType pType)
		{
			WebItem web = Player.gfxDownloads[pType.ToString()];
			while (web != null && !web.isDone)
			{
				yield return null;
			}
			// Removed while it downloaded: nothing is shown.
			if (this.gfxTypes.Contains(pType))
			{
				this.ShowGfx(pType.ToString());
			}
		}

		/// <summary>
		/// Removes the effect of pType.
		/// </summary>
		public void RemoveGfx(PlayerGfxType pType)
		{
			this.gfxTypes.Remove(pType);
			this.HideGfx(pType.ToString());
		}

		/// <summary>
		/// Shows the effect of pType for pSeconds, then removes it.
		/// </summary>
		public IEnumerator AddGfxFor(PlayerGfxType pType, float pSeconds)
		{
			this.AddGfx(pType);
			yield return new WaitForSeconds(pSeconds);
			this.RemoveGfx(pType);
		}

		/// <summary>
		/// Sends the player's side shadows out at chart position pPosition: a copy of the model on each
		/// side, which slides back into the player (MBPlayerSideShadow).
		/// </summary>
		public void SendSideShadows(int pPosition)
		{
			Game.StartCoroutineInWorld(this.SideShadowsAt(pPosition));
		}

		private IEnumerator SideShadowsAt(int pPosition)
		{
			while (App.GameClock.GetInstance().DeltaTime < pPosition)
			{
				yield return null;
			}
			GameObject model = this.GetAvatar();
			if (null == model)
			{
				yield break;
			}
			foreach (bool isLeftSide in new bool[] { true, false })
			{
				GameObject shadow = (GameObject)Object.Instantiate(model);
				shadow.SetActive(false);
				shadow.AddComponent<MBPlayerSideShadow>().Init(this, isLeftSide);
				shadow.SetActive(true);
			}
		}

		/// <summary>
		/// Builds the avatar for pWorldType and puts it at pPosition facing pRotation.
		/// </summary>
		public void BuildAvatar(Vector3 pPosition, Quaternion pRotation, Metadata.WorldType pWorldType)
		{
			if (this.character.Model == null)
			{
				this.character.BuildModel(pWorldType);
			}
			this.SetPosition(pPosition);
			this.SetRotation(pRotation);
			this.destination = pPosition;
			this.reportedPosition = pPosition;
		}

		/// <summary>
		/// The move state byte: the movement in the low nibble, the flags in the high one.
		/// </summary>
		public byte GetMoveMode()
		{
			return this.moveMode;
		}

		public void SetMoveMode(byte pMoveMode)
		{
			this.moveMode = pMoveMode;
		}

		/// <summary>
		/// Lets the player move again, or holds him in place.
		/// </summary>
		public void SetMoveEnabled(bool pEnabled)
		{
			this.held = !pEnabled;
		}

		/// <summary>
		/// The clips kept on the avatar for the room, null while the avatar has no animation.
		/// </summary>
		public ClipSet GetAnimation()
		{
			if (this.character == null || this.character.CurrentAnimation == null)
			{
				return null;
			}
			if (this.clipSet == null)
			{
				this.clipSet = new ClipSet(this.character);
			}
			return this.clipSet;
		}

		private ClipSet clipSet;

		/// <summary>
		/// The clips that a room keeps loaded on the avatar, each with its wrap mode: a clip added is
		/// loaded onto the avatar's animation and takes its wrap mode once it is there.
		/// </summary>
		public class ClipSet
		{
			private Character character;

			private Dictionary<string, WrapMode> clips = new Dictionary<string, WrapMode>();

			public ClipSet(Character pCharacter)
			{
				this.character = pCharacter;
			}

			/// <summary>
			/// Forgets the clips added so far.
			/// </summary>
			public void Clear()
			{
				this.clips.Clear();
			}

			public void AddClip(string pClip, WrapMode pWrapMode)
			{
				this.clips[pClip] = pWrapMode;
				Animation animation = this.character.CurrentAnimation;
				if (animation != null && animation[pClip] != null)
				{
					this.ApplyWrapMode(pClip);
					return;
				}
				this.character.LoadClipWithCallback(pClip, delegate { this.ApplyWrapMode(pClip); });
			}

			private void ApplyWrapMode(string pClip)
			{
				WrapMode wrapMode;
				Animation animation = this.character.CurrentAnimation;
				if (animation != null && animation[pClip] != null && this.clips.TryGetValue(pClip, out wrapMode))
				{
					animation[pClip].wrapMode = wrapMode;
				}
			}
		}

		/// <summary>
		/// Puts the built avatar in the scene: its object becomes active and the idle clip loops.
		/// </summary>
		public void Activate()
		{
			GameObject avatar = this.GetAvatar();
			if (avatar == null)
			{
				return;
			}
			avatar.SetActive(true);
			this.PlayIdle();
		}

		/// <summary>
		/// The spine bone of the avatar, null while the avatar or the bone is missing.
		/// </summary>
		public Transform GetBipSpine()
		{
			Transform bone = null;
			if (this.character != null && this.character.BonesByName != null)
			{
				this.character.BonesByName.TryGetValue("bip_Spine", out bone);
			}
			return bone;
		}

		/// <summary>
		/// The kind of player given at creation: Retry for the local player, Cancel for the others.
		/// </summary>
		public Response GetKind()
		{
			return this.kind;
		}

		/// <summary>
		/// The objects carried on the avatar by Carry and StopCarrying.
		/// </summary>
		private List<GameObject> carried = new List<GameObject>();

		/// <summary>
		/// Carries the object on the avatar, pHeight above its feet, so that it follows the player.
		/// </summary>
		public void Carry(GameObject pObject, float pHeight)
		{
			Transform avatar = this.GetTransform();
			if (avatar == null)
			{
				return;
			}
			pObject.transform.parent = avatar;
			pObject.transform.localPosition = new Vector3(0f, pHeight, 0f);
			if (!this.carried.Contains(pObject))
			{
				this.carried.Add(pObject);
			}
		}

		/// <summary>
		/// Stops carrying the object: it stays where it is, no longer following the player.
		/// </summary>
		public void StopCarrying(GameObject pObject)
		{
			if (this.carried.Remove(pObject) && pObject != null && pObject.transform.parent == this.GetTransform())
			{
				pObject.transform.parent = null;
			}
		}
	}
}
