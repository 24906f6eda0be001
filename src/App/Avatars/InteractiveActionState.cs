namespace App.Avatars
{
	using UnityEngine;

	/// <summary>
	/// An action two players play together: the owner (the initiator) plays the initiator's clips and,
	/// when the action is paired, the target plays the acceptor's clips in the same phases.
	/// </summary>
	internal class InteractiveActionState : ActionState
	{
		private Metadata.NonDanceActionInteractiveTemplate template;

		private bool paired;

		public InteractiveActionState(Player owner, Metadata.NonDanceActionInteractiveTemplate actionTemplate, Player target, bool paired) : base(owner, target)
		{
			this.template = actionTemplate;
			this.paired = paired;
			this.gfh = this.template.prepare_action_initiator;
			this.gfi = this.template.stand_action_initiator;
			this.gfj = this.template.move_action_initiator;
			this.gfk = this.template.end_action_initiator;
			base.a(this.template.id);
		}

		/// <summary>
		/// Plays the owner's clip and, when paired, the target's clip of the same phase; returns the
		/// owner's clip state, null when it could not play.
		/// </summary>
		private AnimationState Play(string initiatorClip, string acceptorClip)
		{
			if (this.paired && !string.IsNullOrEmpty(acceptorClip))
			{
				this.gfd.a(acceptorClip, 1f);
			}
			if (string.IsNullOrEmpty(initiatorClip))
			{
				return null;
			}
			return this.gfc.a(initiatorClip, 1f);
		}

		protected override void PlayPrepare()
		{
			AnimationState animationState = this.Play(this.gfh, this.template.prepare_action_acceptor);
			if (animationState == null)
			{
				this.gfe = this.j();
				return;
			}
			this.gfq = true;
			Game.StartCoroutineInWorld(this.a(animationState.length, delegate(ActionState obj)
			{
				if (this.gfe == Magnitude.Three)
				{
					this.gfe = this.j();
				}
			}));
		}

		protected override void PlayEnd()
		{
			if (this.gff)
			{
				this.gfc.d(true);
			}
			AnimationState animationState = this.Play(this.gfk, this.template.end_action_acceptor);
			if (animationState == null)
			{
				this.t();
				return;
			}
			this.gfq = true;
			Game.StartCoroutineInWorld(this.a(animationState.length, delegate(ActionState obj)
			{
				if (this.gfe == Magnitude.Five)
				{
					this.t();
				}
			}));
		}

		protected override void Stand()
		{
			if (!this.n())
			{
				this.gfe = Magnitude.Zero;
				return;
			}
			this.gfg = false;
			if (this.gff)
			{
				this.gfc.d(true);
			}
			this.Play(this.q() ? this.gfj : this.gfi, this.q() ? this.template.move_action_acceptor : this.template.stand_action_acceptor);
			this.gfq = false;
			this.gfe = this.i();
		}

		/// <summary>
		/// Both players go back to standing idle.
		/// </summary>
		protected override void Finish()
		{
			this.s();
			this.gfc.d(false);
			this.gfe = this.k();
			this.gfb = ActionStateKind.a;
			this.gfc.TT();
			if (this.paired)
			{
				this.gfd.TT();
			}
			base.Finish();
		}

		/// <summary>
		/// The clips are fetched when the action is created (NonDanceActionManager.ApplyInteractiveAnimations).
		/// </summary>
		protected override void LoadAssets()
		{
		}
	}
}
