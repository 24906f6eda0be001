namespace App.Avatars
{
	using System;
	using System.Collections;
	using UnityEngine;

	/// <summary>
	/// A non-dance action that a player runs, made from its template by the factories Create(...). Its phase
	/// is phase: One the start is asked, Three the prepare clip plays, Two the stand is asked, Four the
	/// action stands (a persisting or moving action holds there until it is stopped), Zero it rests,
	/// Seven the end is asked, Five the end clip plays, Six it is over (or its template was not valid).
	/// The owner calls Tick() every tick, which takes each asked phase on; the subclasses play the clips.
	/// </summary>
	public abstract class ActionState
	{
		protected ActionStateKind kind;

		/// <summary>
		/// The player who runs the action, and the one it is aimed at (null when none).
		/// </summary>
		protected Player owner;
		protected Player target;

		protected Magnitude phase;

		/// <summary>
		/// holdsOwner: the owner is held in place while the action plays (every kind but the moving ones).
		/// stopAsked: a stop was asked. timerRunning: a clip with a timer is playing.
		/// </summary>
		protected bool holdsOwner;
		protected bool stopAsked;
		protected bool timerRunning;

		/// <summary>
		/// The clips of the prepare, stand, move and end phases, then their effects.
		/// </summary>
		protected string prepareClip;
		protected string standClip;
		protected string moveClip;
		protected string endClip;
		protected string prepareGfx;
		protected string standGfx;
		protected string moveGfx;
		protected string endGfx;

		/// <summary>
		/// The faces shown with the prepare and the end clips.
		/// </summary>
		protected string prepareFace;
		protected string endFace;

		protected float moveSpeed;

		protected Metadata.BipRoationType bipRotation;

		private int actionId;

		protected ActionState(Player owner, Player target)
		{
			this.owner = owner;
			this.target = target;
			this.kind = ActionStateKind.a;
			this.phase = Magnitude.Zero;
			this.bipRotation = Metadata.BipRoationType.None;
		}

		public static ActionState Create(Player owner, ActionStateKind kind, Metadata.NonDanceActionSingleTemplate template, Player target)
		{
			return ActionState.ApplyKind(new SimpleActionState(owner, template, target), kind);
		}

		public static ActionState Create(Player owner, ActionStateKind kind, Metadata.NonDanceActionInteractiveTemplate template, Player target, bool paired)
		{
			return ActionState.ApplyKind(new InteractiveActionState(owner, template, target, paired), kind);
		}

		/// <summary>
		/// A state whose template was valid takes its kind; a moving action leaves its owner free to walk.
		/// </summary>
		private static ActionState ApplyKind(ActionState state, ActionStateKind kind)
		{
			if (state.phase != Magnitude.Six)
			{
				state.kind = kind;
				state.holdsOwner = !state.IsMoving();
			}
			return state;
		}

		protected abstract void PlayPrepare();

		protected abstract void PlayEnd();

		protected abstract void Stand();

		protected abstract void LoadAssets();

		/// <summary>
		/// The action is over: its owner drops it, and the local player tells the server.
		/// </summary>
		protected virtual void Finish()
		{
			if (this.owner.GetAction() == this)
			{
				this.owner.StopAction(false, false);
			}
			if (this.owner is LocalPlayer)
			{
				NonDanceActionManager.SendRoomActionEnd(0);
			}
		}

		/// <summary>
		/// Takes the action's template id and asks for the start.
		/// </summary>
		protected void Begin(int id)
		{
			this.actionId = id;
			this.phase = Magnitude.One;
		}

		public int GetActionId()
		{
			return this.actionId;
		}

		public Player GetOwner()
		{
			return this.owner;
		}

		public Player GetTarget()
		{
			return this.target;
		}

		/// <summary>
		/// Whether the action moves its owner along (the moving kinds).
		/// </summary>
		public bool IsMoving()
		{
			return this.kind == ActionStateKind.d || this.kind == ActionStateKind.g;
		}

		/// <summary>
		/// How the owner's body turns while it walks in the action.
		/// </summary>
		public Metadata.BipRoationType GetBipRotation()
		{
			return this.bipRotation;
		}

		/// <summary>
		/// The phase a stand leaves the action in.
		/// </summary>
		protected Magnitude StandPhase()
		{
			return Magnitude.Four;
		}

		/// <summary>
		/// The phase after the prepare clip: an instant action ends, the others stand.
		/// </summary>
		protected Magnitude PhaseAfterPrepare()
		{
			if (this.kind == ActionStateKind.b || this.kind == ActionStateKind.e)
			{
				return Magnitude.Seven;
			}
			return Magnitude.Two;
		}

		/// <summary>
		/// The phase a finished action is left in.
		/// </summary>
		protected Magnitude FinishedPhase()
		{
			return Magnitude.Six;
		}

		/// <summary>
		/// Whether the action has a stand or move clip to hold; one without rests until it is stopped.
		/// </summary>
		protected bool HasHoldClip()
		{
			return !string.IsNullOrEmpty(this.standClip) || !string.IsNullOrEmpty(this.moveClip);
		}

		/// <summary>
		/// Takes the action's effects off the owner; a running timer no longer counts.
		/// </summary>
		protected void RemoveEffects()
		{
			this.timerRunning = false;
			string[] effects = new string[] { this.prepareGfx, this.standGfx, this.moveGfx, this.endGfx };
			for (int index = 0; index < effects.Length; index++)
			{
				if (!ExtendedString.IsNullOrEmpty(effects[index]))
				{
					this.owner.HideGfx(effects[index]);
				}
			}
		}

		/// <summary>
		/// Finishes the action once.
		/// </summary>
		protected void FinishOnce()
		{
			if (this.phase != this.FinishedPhase())
			{
				this.Finish();
			}
		}

		/// <summary>
		/// Waits the seconds, then hands the state to the callback.
		/// </summary>
		protected IEnumerator WaitThen(float seconds, Action<ActionState> callback)
		{
			yield return new WaitForSeconds(seconds);
			callback(this);
		}

		/// <summary>
		/// Called by the owner every tick: starts, stands or ends the action when that phase was asked.
		/// </summary>
		public void Tick()
		{
			switch (this.phase)
			{
			case Magnitude.One:
				this.LoadAssets();
				this.phase = Magnitude.Three;
				this.PlayPrepare();
				break;
			case Magnitude.Two:
				this.Stand();
				break;
			case Magnitude.Zero:
			case Magnitude.Four:
				if (this.stopAsked)
				{
					this.phase = Magnitude.Seven;
				}
				break;
			case Magnitude.Seven:
				this.phase = Magnitude.Five;
				this.PlayEnd();
				break;
			}
		}
	}
}
