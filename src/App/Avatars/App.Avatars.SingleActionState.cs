/*
 * Base for actions that one player performs alone from a single template, running prepare, stand
 * or move, and end phases with clips, face expressions and effects. The constructor copies the boy
 * or girl names by the owner's gender and starts the state with the template id. A template of
 * another type instead sets phase Six and kind a and returns without Begin. PlayPrepare and
 * PlayEnd play a clip once and wait for its length in a world coroutine before moving on. When
 * there is no clip, or it fails to play, they move on at once.
 */
namespace App.Avatars
{
	using UnityEngine;

	internal abstract class SingleActionState : ActionState
	{
		protected Metadata.NonDanceActionSingleTemplate template;

		public SingleActionState(Player owner, Metadata.Template actionTemplate, Player target) : base(owner, target)
		{
			this.template = (actionTemplate as Metadata.NonDanceActionSingleTemplate);
			if (this.template == null)
			{
				this.phase = Magnitude.Six;
				this.kind = ActionStateKind.a;
				return;
			}
			if (this.owner.IsMale())
			{
				this.prepareClip = this.template.prepare_action_boy;
				this.standClip = this.template.stand_action_boy;
				this.moveClip = this.template.move_action_boy;
				this.endClip = this.template.end_action_boy;
				this.prepareGfx = this.template.prepare_gfx_boy;
				this.standGfx = this.template.stand_gfx_boy;
				this.moveGfx = this.template.move_gfx_boy;
				this.endGfx = this.template.end_gfx_boy;
			}
			else
			{
				this.prepareClip = this.template.prepare_action_girl;
				this.standClip = this.template.stand_action_girl;
				this.moveClip = this.template.move_action_girl;
				this.endClip = this.template.end_action_girl;
				this.prepareGfx = this.template.prepare_gfx_girl;
				this.standGfx = this.template.stand_gfx_girl;
				this.moveGfx = this.template.move_gfx_girl;
				this.endGfx = this.template.end_gfx_girl;
			}
			this.prepareFace = this.template.prepare_face_expression;
			this.endFace = this.template.end_face_expression;
			this.moveSpeed = this.template.move_speed;
			this.phase = Magnitude.Zero;
			base.Begin(this.template.id);
		}

		protected override void PlayPrepare()
		{
			if (string.IsNullOrEmpty(this.prepareClip))
			{
				this.phase = this.PhaseAfterPrepare();
				return;
			}
			AnimationState animationState = this.owner.PlayClipOnce(this.prepareClip, 1f);
			this.owner.PlayFace(this.prepareFace);
			if (animationState == null)
			{
				this.phase = this.PhaseAfterPrepare();
				return;
			}
			if (!ExtendedString.IsNullOrEmpty(this.prepareGfx))
			{
				this.owner.ShowGfx(this.prepareGfx);
			}
			this.timerRunning = true;
			Game.StartCoroutineInWorld(this.WaitThen(animationState.length, delegate(ActionState obj)
			{
				// The callback advances only if phase is still Three when the wait ends, so a
				// phase that changed meanwhile is not overwritten.
				if (this.phase == Magnitude.Three)
				{
					this.phase = this.PhaseAfterPrepare();
				}
			}));
		}

		protected override void PlayEnd()
		{
			if (!ExtendedString.IsNullOrEmpty(this.standGfx))
			{
				this.owner.HideGfx(this.standGfx);
			}
			if (!ExtendedString.IsNullOrEmpty(this.moveGfx))
			{
				this.owner.HideGfx(this.moveGfx);
			}
			// Stand and move effects are hidden before this point, so they go even when there is
			// no end clip.
			if (string.IsNullOrEmpty(this.endClip))
			{
				this.FinishOnce();
				return;
			}
			if (this.holdsOwner)
			{
				this.owner.SetHeld(true);
			}
			AnimationState animationState = this.owner.PlayClipOnce(this.endClip, 1f);
			this.owner.PlayFace(this.endFace);
			if (animationState == null)
			{
				this.FinishOnce();
				return;
			}
			if (!ExtendedString.IsNullOrEmpty(this.endGfx))
			{
				this.owner.ShowGfx(this.endGfx);
			}
			this.timerRunning = true;
			Game.StartCoroutineInWorld(this.WaitThen(animationState.length, delegate(ActionState obj)
			{
				// Finishes only if phase is still Five after the clip's length; otherwise the
				// callback does nothing.
				if (this.phase == Magnitude.Five)
				{
					this.FinishOnce();
				}
			}));
		}

		protected override void Finish()
		{
			// Finish dereferences owner unconditionally, so the owner must be set.
			Logger.Assert(this.owner != null);
			// Effects, hold and face are cleared and the owner set idle before base.Finish runs.
			this.RemoveEffects();
			this.owner.SetHeld(false);
			this.phase = this.FinishedPhase();
			this.kind = ActionStateKind.a;
			this.owner.StopFace();
			this.owner.PlayIdle();
			base.Finish();
		}

		protected override void Stand()
		{
			// With no hold clip the stand phase is skipped and phase goes back to Zero.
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
			this.timerRunning = false;
			this.phase = this.StandPhase();
		}

		/// <summary>
		/// Only the prepare and end clips go through AnimationGfxMapper. Effects for all four
		/// phases are downloaded from the template's gfx_path, and only for phases that have a
		/// clip.
		/// </summary>
		protected override void LoadAssets()
		{
			if (!ExtendedString.IsNullOrEmpty(this.prepareClip))
			{
				this.owner.LoadClip(this.prepareClip);
				AnimationGfxMapper.GetInstance().ApplyGfx(this.owner, this.prepareClip);
				Player.DownloadGfx(this.prepareGfx, this.template.gfx_path);
			}
			if (!ExtendedString.IsNullOrEmpty(this.standClip))
			{
				this.owner.LoadClip(this.standClip);
				Player.DownloadGfx(this.standGfx, this.template.gfx_path);
			}
			if (!ExtendedString.IsNullOrEmpty(this.moveClip))
			{
				this.owner.LoadClip(this.moveClip);
				Player.DownloadGfx(this.moveGfx, this.template.gfx_path);
			}
			if (!ExtendedString.IsNullOrEmpty(this.endClip))
			{
				this.owner.LoadClip(this.endClip);
				AnimationGfxMapper.GetInstance().ApplyGfx(this.owner, this.endClip);
				Player.DownloadGfx(this.endGfx, this.template.gfx_path);
			}
		}
	}
}
