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
			this.prepareClip = this.template.prepare_action_initiator;
			this.standClip = this.template.stand_action_initiator;
			this.moveClip = this.template.move_action_initiator;
			this.endClip = this.template.end_action_initiator;
			base.Begin(this.template.id);
		}

		/// <summary>
		/// Plays the owner's clip and, when paired, the target's clip of the same phase; returns the
		/// owner's clip state, null when it could not play.
		/// </summary>
		private AnimationState Play(string initiatorClip, string acceptorClip)
		{
			if (this.paired && !string.IsNullOrEmpty(acceptorClip))
			{
				this.target.PlayClipOnce(acceptorClip, 1f);
			}
			if (string.IsNullOrEmpty(initiatorClip))
			{
				return null;
			}
			return this.owner.PlayClipOnce(initiatorClip, 1f);
		}

		protected override void PlayPrepare()
		{
			AnimationState animationState = this.Play(this.prepareClip, this.template.prepare_action_acceptor);
			if (animationState == null)
			{
				this.phase = this.PhaseAfterPrepare();
				return;
			}
			this.timerRunning = true;
			Game.StartCoroutineInWorld(this.WaitThen(animationState.length, delegate(ActionState obj)
			{
				if (this.phase == Magnitude.Three)
				{
					this.phase = this.PhaseAfterPrepare();
				}
			}));
		}

		protected override void PlayEnd()
		{
			if (this.holdsOwner)
			{
				this.owner.SetHeld(true);
			}
			AnimationState animationState = this.Play(this.endClip, this.template.end_action_acceptor);
			if (animationState == null)
			{
				this.FinishOnce();
				return;
			}
			this.timerRunning = true;
			Game.StartCoroutineInWorld(this.WaitThen(animationState.length, delegate(ActionState obj)
			{
				if (this.phase == Magnitude.Five)
				{
					this.FinishOnce();
				}
			}));
		}

		protected override void Stand()
		{
			if (!this.HasHoldClip())
			{
				this.phase = Magnitude.Zero;
				return;
			}
			this.stopAsked = false;
			if (this.holdsOwner)
			{
				this.owner.SetHeld(true);
			}
			this.Play(this.IsMoving() ? this.moveClip : this.standClip, this.IsMoving() ? this.template.move_action_acceptor : this.template.stand_action_acceptor);
			this.timerRunning = false;
			this.phase = this.StandPhase();
		}

		/// <summary>
		/// Both players go back to standing idle.
		/// </summary>
		protected override void Finish()
		{
			this.RemoveEffects();
			this.owner.SetHeld(false);
			this.phase = this.FinishedPhase();
			this.kind = ActionStateKind.a;
			this.owner.PlayIdle();
			if (this.paired)
			{
				this.target.PlayIdle();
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
