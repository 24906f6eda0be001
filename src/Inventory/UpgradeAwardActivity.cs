/*
 * Tracks which level rewards were taken in a bit mask, one bit per level index of the template.
 * Compares the local player's level with each threshold to report awards and status.
 */
using App.Avatars;
using LANRAREL;
using Metadata;

namespace Inventory
{
	public class UpgradeAwardActivity : IActivityStatus
	{
		private long obtainMask;

		public UpgradeAwardActivity()
		{
		}

		/// <summary>
		/// Both status events fire for every command offered, claimed or not.
		/// </summary>
		public override bool HandleCommand(Command command)
		{
			bool result = false;
			switch (command.type)
			{
			case 3200:
			{
				LevelUpRewardInfoNotify levelUpRewardInfoNotify = command as LevelUpRewardInfoNotify;
				this.obtainMask = levelUpRewardInfoNotify.reward_obtain_mask;
				result = true;
				break;
			}
			case 3202:
			{
				LevelUpRewardObtain_Re levelUpRewardObtain_Re = command as LevelUpRewardObtain_Re;
				if (levelUpRewardObtain_Re.retcode == 0)
				{
					// The reply id is the level index, matching the bit that IsLevelRewardObtained
					// reads.
					this.obtainMask |= 1L << (levelUpRewardObtain_Re.id & 63);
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

		/// <summary>
		/// One award a level of the template: taken, reached by the local player, or not yet.
		/// </summary>
		public override System.Collections.Generic.List<ItemData> GetAwards()
		{
			System.Collections.Generic.List<ItemData> awards = new System.Collections.Generic.List<ItemData>();
			UpgradeAwardActivityTemplate upgradeAwardActivityTemplate = this.Template as UpgradeAwardActivityTemplate;
			// A template of another type yields an empty list.
			for (int i = 0; upgradeAwardActivityTemplate != null && i < upgradeAwardActivityTemplate.levels.Length; i++)
			{
				awards.Add(new ItemData
				{
					status = this.IsLevelRewardObtained(i) ? ItemData.AwardStatus.b
						: LocalPlayer.GetInstance().GetLevel() >= upgradeAwardActivityTemplate.levels[i] ? ItemData.AwardStatus.c : ItemData.AwardStatus.a
				});
			}
			return awards;
		}

		/// <summary>
		/// The reward of the level at that index of the template.
		/// </summary>
		public override void RequestReward(int rewardIndex)
		{
			CommandSender.Send(new LevelUpRewardObtain
			{
				id = rewardIndex
			});
		}

		public bool IsLevelRewardObtained(int index)
		{
			// Example: mask 5 (binary 101) reports indices 0 and 2 as taken.
			return (this.obtainMask >> index & 1L) == 1L;
		}

		/// <summary>
		/// Returns c when any reached level is untaken, otherwise a; b is never returned here, even
		/// when every reward has been taken.
		/// </summary>
		public override ItemData.AwardStatus GetStatus()
		{
			UpgradeAwardActivityTemplate upgradeAwardActivityTemplate = this.Template as UpgradeAwardActivityTemplate;
			if (upgradeAwardActivityTemplate != null)
			{
				for (int i = 0; i < upgradeAwardActivityTemplate.levels.Length; i++)
				{
					if (LocalPlayer.GetInstance().GetLevel() >= upgradeAwardActivityTemplate.levels[i] && !this.IsLevelRewardObtained(i))
					{
						return ItemData.AwardStatus.c;
					}
				}
			}
			return ItemData.AwardStatus.a;
		}
	}
}
