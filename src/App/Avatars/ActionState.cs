namespace App.Avatars
{
	using System;
	using System.Collections;
	using UnityEngine;

	/// <summary>
	/// A non-dance action that a player runs, made from its template by the factories a(...). Its phase
	/// is gfe: One the start is asked, Three the prepare clip plays, Two the stand is asked, Four the
	/// action stands (a persisting or moving action holds there until it is stopped), Zero it rests,
	/// Seven the end is asked, Five the end clip plays, Six it is over (or its template was not valid).
	/// The owner calls m() every tick, which takes each asked phase on; the subclasses play the clips.
	/// </summary>
	public abstract class ActionState
	{
		protected ActionStateKind gfb;

		/// <summary>
		/// The player who runs the action, and the one it is aimed at (null when none).
		/// </summary>
		protected Player gfc;
		protected Player gfd;

		protected Magnitude gfe;

		/// <summary>
		/// gff: the owner is held in place while the action plays (every kind but the moving ones).
		/// gfg: a stop was asked. gfq: a clip with a timer is playing.
		/// </summary>
		protected bool gff;
		protected bool gfg;
		protected bool gfq;

		/// <summary>
		/// The clips of the prepare, stand, move and end phases, then their effects.
		/// </summary>
		protected string gfh;
		protected string gfi;
		protected string gfj;
		protected string gfk;
		protected string gfl;
		protected string gfm;
		protected string gfn;
		protected string gfo;

		/// <summary>
		/// The faces shown with the prepare and the end clips.
		/// </summary>
		protected string gfw;
		protected string gfy;

		protected float gfp;

		protected Metadata.BipRoationType gfr;

		private int actionId;

		protected ActionState(Player owner, Player target)
		{
			this.gfc = owner;
			this.gfd = target;
			this.gfb = ActionStateKind.a;
			this.gfe = Magnitude.Zero;
			this.gfr = Metadata.BipRoationType.None;
		}

		public static ActionState a(Player owner, ActionStateKind kind, Metadata.NonDanceActionSingleTemplate template, Player target)
		{
			return ActionState.a(new SimpleActionState(owner, template, target), kind);
		}

		public static ActionState a(Player owner, ActionStateKind kind, Metadata.NonDanceActionInteractiveTemplate template, Player target, bool paired)
		{
			return ActionState.a(new InteractiveActionState(owner, template, target, paired), kind);
		}

		/// <summary>
		/// A state whose template was valid takes its kind; a moving action leaves its owner free to walk.
		/// </summary>
		private static ActionState a(ActionState state, ActionStateKind kind)
		{
			if (state.gfe != Magnitude.Six)
			{
				state.gfb = kind;
				state.gff = !state.q();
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
			if (this.gfc.W() == this)
			{
				this.gfc.StopAction(false, false);
			}
			if (this.gfc is LocalPlayer)
			{
				NonDanceActionManager.SendRoomActionEnd(0);
			}
		}

		/// <summary>
		/// Takes the action's template id and asks for the start.
		/// </summary>
		protected void a(int id)
		{
			this.actionId = id;
			this.gfe = Magnitude.One;
		}

		public int A()
		{
			return this.actionId;
		}

		public Player x()
		{
			return this.gfc;
		}

		public Player y()
		{
			return this.gfd;
		}

		/// <summary>
		/// Whether the action moves its owner along (the moving kinds).
		/// </summary>
		public bool q()
		{
			return this.gfb == ActionStateKind.d || this.gfb == ActionStateKind.g;
		}

		/// <summary>
		/// How the owner's body turns while it walks in the action.
		/// </summary>
		public Metadata.BipRoationType r()
		{
			return this.gfr;
		}

		/// <summary>
		/// The phase a stand leaves the action in.
		/// </summary>
		protected Magnitude i()
		{
			return Magnitude.Four;
		}

		/// <summary>
		/// The phase after the prepare clip: an instant action ends, the others stand.
		/// </summary>
		protected Magnitude j()
		{
			if (this.gfb == ActionStateKind.b || this.gfb == ActionStateKind.e)
			{
				return Magnitude.Seven;
			}
			return Magnitude.Two;
		}

		/// <summary>
		/// The phase a finished action is left in.
		/// </summary>
		protected Magnitude k()
		{
			return Magnitude.Six;
		}

		/// <summary>
		/// Whether the action has a stand or move clip to hold; one without rests until it is stopped.
		/// </summary>
		protected bool n()
		{
			return !string.IsNullOrEmpty(this.gfi) || !string.IsNullOrEmpty(this.gfj);
		}

		/// <summary>
		/// Takes the action's effects off the owner; a running timer no longer counts.
		/// </summary>
		protected void s()
		{
			this.gfq = false;
			string[] effects = new string[] { this.gfl, this.gfm, this.gfn, this.gfo };
			for (int index = 0; index < effects.Length; index++)
			{
				if (!ExtendedString.IsNullOrEmpty(effects[index]))
				{
					this.gfc.e(effects[index]);
				}
			}
		}

		/// <summary>
		/// Finishes the action once.
		/// </summary>
		protected void t()
		{
			if (this.gfe != this.k())
			{
				this.Finish();
			}
		}

		/// <summary>
		/// Waits the seconds, then hands the state to the callback.
		/// </summary>
		protected IEnumerator a(float seconds, Action<ActionState> callback)
		{
			yield return new WaitForSeconds(seconds);
			callback(this);
		}

		/// <summary>
		/// Called by the owner every tick: starts, stands or ends the action when that phase was asked.
		/// </summary>
		public void m()
		{
			switch (this.gfe)
			{
			case Magnitude.One:
				this.LoadAssets();
				this.gfe = Magnitude.Three;
				this.PlayPrepare();
				break;
			case Magnitude.Two:
				this.Stand();
				break;
			case Magnitude.Zero:
			case Magnitude.Four:
				if (this.gfg)
				{
					this.gfe = Magnitude.Seven;
				}
				break;
			case Magnitude.Seven:
				this.gfe = Magnitude.Five;
				this.PlayEnd();
				break;
			}
		}
	}
}
