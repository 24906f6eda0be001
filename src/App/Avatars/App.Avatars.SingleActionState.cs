namespace App.Avatars
{
	using UnityEngine;

	/// <summary>
	/// Plays a one-player action in four phases, with the clips and effects chosen by the owner's
	/// gender. A template that isn't a single action leaves the state in kind a at Magnitude.Six.
	/// </summary>
	internal abstract class SingleActionState : ActionState
	{
		protected Metadata.NonDanceActionSingleTemplate template;

		public SingleActionState(Player owner, Metadata.Template actionTemplate, Player target) : base(owner, target)
		{
			this.template = (actionTemplate as Metadata.NonDanceActionSingleTemplate);
			if (this.template == null)
			{
				this.gfe = Magnitude.Six;
				this.gfb = ActionStateKind.a;
				return;
			}
			if (this.gfc.vv())
			{
				this.gfh = this.template.prepare_action_boy;
				this.gfi = this.template.stand_action_boy;
				this.gfj = this.template.move_action_boy;
				this.gfk = this.template.end_action_boy;
				this.gfl = this.template.prepare_gfx_boy;
				this.gfm = this.template.stand_gfx_boy;
				this.gfn = this.template.move_gfx_boy;
				this.gfo = this.template.end_gfx_boy;
			}
			else
			{
				this.gfh = this.template.prepare_action_girl;
				this.gfi = this.template.stand_action_girl;
				this.gfj = this.template.move_action_girl;
				this.gfk = this.template.end_action_girl;
				this.gfl = this.template.prepare_gfx_girl;
				this.gfm = this.template.stand_gfx_girl;
				this.gfn = this.template.move_gfx_girl;
				this.gfo = this.template.end_gfx_girl;
			}
			this.gfw = this.template.prepare_face_expression;
			this.gfy = this.template.end_face_expression;
			this.gfp = this.template.move_speed;
			this.gfe = Magnitude.Zero;
			base.a(this.template.id);
		}

		protected override void PlayPrepare()
		{
			if (string.IsNullOrEmpty(this.gfh))
			{
				this.gfe = this.j();
				return;
			}
			// Checking the AnimationState for null covers clips that failed to load. In that case
			// the phase is skipped, the same as an empty clip name.
			AnimationState animationState = this.gfc.a(this.gfh, 1f);
			this.gfc.b(this.gfw);
			if (animationState == null)
			{
				this.gfe = this.j();
				return;
			}
			if (!ExtendedString.IsNullOrEmpty(this.gfl))
			{
				this.gfc.d(this.gfl);
			}
			this.gfq = true;
			// Moves on only if the state is still in prepare (Three) when the clip finishes, so an
			// interrupted action isn't advanced by an old timer.
			Game.StartCoroutineInWorld(this.a(animationState.length, delegate(ActionState obj)
			{
				if (this.gfe == Magnitude.Three)
				{
					this.gfe = this.j();
				}
			}));
		}

		/// <summary>
		/// Removes the stand and move effects before the end clip plays. With no end clip, or one
		/// that fails to start, the action finishes at once.
		/// </summary>
		protected override void PlayEnd()
		{
			if (!ExtendedString.IsNullOrEmpty(this.gfm))
			{
				this.gfc.e(this.gfm);
			}
			if (!ExtendedString.IsNullOrEmpty(this.gfn))
			{
				this.gfc.e(this.gfn);
			}
			if (string.IsNullOrEmpty(this.gfk))
			{
				this.t();
				return;
			}
			if (this.gff)
			{
				this.gfc.d(true);
			}
			AnimationState animationState = this.gfc.a(this.gfk, 1f);
			this.gfc.b(this.gfy);
			if (animationState == null)
			{
				this.t();
				return;
			}
			if (!ExtendedString.IsNullOrEmpty(this.gfo))
			{
				this.gfc.d(this.gfo);
			}
			this.gfq = true;
			// Finishes only if the state is still in the end phase (Five) when the timer fires.
			Game.StartCoroutineInWorld(this.a(animationState.length, delegate(ActionState obj)
			{
				if (this.gfe == Magnitude.Five)
				{
					this.t();
				}
			}));
		}

		protected override void Finish()
		{
			// Finish dereferences gfc unconditionally, so the owner must be set.
			Logger.Assert(this.gfc != null);
			this.s();
			this.gfc.d(false);
			this.gfe = this.k();
			this.gfb = ActionStateKind.a;
			this.gfc.O();
			this.gfc.TT();
			base.Finish();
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
			this.gfq = false;
			this.gfe = this.i();
		}

		/// <summary>
		/// Preloads every clip and effect that will be played. The effect mapping is applied only
		/// to the prepare and end clips.
		/// </summary>
		protected override void LoadAssets()
		{
			if (!ExtendedString.IsNullOrEmpty(this.gfh))
			{
				this.gfc.h(this.gfh);
				AnimationGfxMapper.GetInstance().ApplyGfx(this.gfc, this.gfh);
				Player.a(this.gfl, this.template.gfx_path);
			}
			if (!ExtendedString.IsNullOrEmpty(this.gfi))
			{
				this.gfc.h(this.gfi);
				Player.a(this.gfm, this.template.gfx_path);
			}
			if (!ExtendedString.IsNullOrEmpty(this.gfj))
			{
				this.gfc.h(this.gfj);
				Player.a(this.gfn, this.template.gfx_path);
			}
			if (!ExtendedString.IsNullOrEmpty(this.gfk))
			{
				this.gfc.h(this.gfk);
				AnimationGfxMapper.GetInstance().ApplyGfx(this.gfc, this.gfk);
				Player.a(this.gfo, this.template.gfx_path);
			}
		}
	}
}
