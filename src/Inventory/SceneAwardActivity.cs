/*
 * Tracks which chapter rewards of a stage were taken, in a 64-bit mask filled from server
 * notifications and successful reward replies. Reports status c while any eligible chapter reward
 * is still untaken.
 */
using LANRAREL;
using Metadata;

namespace Inventory
{
	public class SceneAwardActivity : IActivityStatus
	{
		private long obtainMask;

		public SceneAwardActivity()
		{
		}

		/// <summary>
		/// The status events fire for every command offered, whether or not this activity claims
		/// it.
		/// </summary>
		public override bool HandleCommand(Command command)
		{
			bool result = false;
			switch (command.type)
			{
			case 3525:
			{
				StageObtainRmoneyRewardInfoNotify stageObtainRmoneyRewardInfoNotify = command as StageObtainRmoneyRewardInfoNotify;
				this.obtainMask = stageObtainRmoneyRewardInfoNotify.stage_reward_obtain_mask;
				result = true;
				break;
			}
			case 3524:
			{
				StageObtainRmoneyReward_Re stageObtainRmoneyReward_Re = command as StageObtainRmoneyReward_Re;
				if (stageObtainRmoneyReward_Re.retcode == 0)
				{
					// Each chapter owns two bits: passtype 1 sets bit (chapter-1)*2 and passtype 2
					// sets the next one, so chapter 3 with passtype 2 sets bit 5. The & 63 keeps
					// the shift within the long.
					this.obtainMask |= 1L << ((stageObtainRmoneyReward_Re.chapterid - 1) * 2 + (stageObtainRmoneyReward_Re.passtype - 1) & 63);
				}
				result = true;
				break;
			}
			}
			if (this.StatusChanged != null)
			{
				this.StatusChanged();
			}
			ActivityManager.GetInstance().RaiseStatusChanged();
			return result;
		}

		public bool IsNormalRewardObtained(int chapterId)
		{
			return (this.obtainMask & (1L << ((chapterId - 1) * 2 & 63))) != 0L;
		}

		public bool IsEliteRewardObtained(int chapterId)
		{
			return (this.obtainMask & (1L << ((chapterId - 1) * 2 + 1 & 63))) != 0L;
		}

		/// <summary>
		/// Checks each chapter of the template's stage in order and stops at the first one that is
		/// cleared without its normal reward taken, or whose two GetStars counts match without its
		/// elite reward taken.
		/// </summary>
		public override ItemData.AwardStatus GetStatus()
		{
			SceneAwardActivityTemplate sceneAwardActivityTemplate = this.Template as SceneAwardActivityTemplate;
			if (sceneAwardActivityTemplate != null)
			{
				StageTemplate stageTemplate = Metadata.Template.GetValue(sceneAwardActivityTemplate.stage_id) as StageTemplate;
				foreach (ChapterTemplate current in stageTemplate.chapters)
				{
					if (CareerProgress.GetInstance().IsCleared(current.id, false) && !this.IsNormalRewardObtained(current.id))
					{
						return ItemData.AwardStatus.c;
					}
					if (CareerProgress.GetInstance().GetStars(current.id, true, false) == CareerProgress.GetInstance().GetStars(current.id, false, false) && !this.IsEliteRewardObtained(current.id))
					{
						return ItemData.AwardStatus.c;
					}
				}
			}
			return ItemData.AwardStatus.a;
		}
	}
}
