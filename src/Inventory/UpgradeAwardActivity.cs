using App.Avatars;
using LANRAREL;
using Metadata;

namespace Inventory
{
	/// <summary>
	/// Bit i of obtainMask records the reward for levels[i].
	/// </summary>
	public class UpgradeAwardActivity : IActivityStatus
	{
		private long obtainMask;

		public UpgradeAwardActivity()
		{
		}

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
					// Set only on retcode 0. The shift count is kept in 0–63.
					this.obtainMask |= 1L << (levelUpRewardObtain_Re.id & 63);
				}
				result = true;
				break;
			}
			}
			// Listeners are told after every command passed in, whether handled or not.
			if (this.StatusChanged != null)
			{
				this.StatusChanged();
			}
			ActivityManager.GetInstance().RaiseStatusChanged();
			return result;
		}

		public bool IsLevelRewardObtained(int index)
		{
			return (this.obtainMask >> index & 1L) == 1L;
		}

		/// <summary>
		/// Returns c when HH() has reached some level whose bit is unset; otherwise returns a.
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
