using LANRAREL;
using Metadata;

namespace Inventory
{
	/// <summary>
	/// The accumulated recharge activity: the total the player has charged, from the server's charge
	/// notices, against the template's tiers. h() is the first tier not reached yet, c(tier) what is
	/// still to charge to reach it and b(tier) its whole total.
	/// </summary>
	public class RechargeActivity : IActivityStatus
	{
		private int totalCharge;

		private int[] tiers = new int[0];

		public override void Initialize()
		{
			this.totalCharge = 0;
			AccumulateValueActivityTemplate template = this.Template as AccumulateValueActivityTemplate;
			if (template != null && template.values != null)
			{
				this.tiers = template.values;
			}
		}

		/// <summary>
		/// Takes the total from the charge notices and replies; other commands are not its own.
		/// </summary>
		public override bool HandleCommand(Command command)
		{
			ChargeObtainThreeInfoNotify notify = command as ChargeObtainThreeInfoNotify;
			if (notify != null)
			{
				this.totalCharge = notify.total_charge;
				return true;
			}
			ChargeObtainThreeGet_Re reply = command as ChargeObtainThreeGet_Re;
			if (reply != null)
			{
				if (reply.retcode == 0)
				{
					this.totalCharge = reply.total_charge;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// The first tier above the charged total, or -1 once every tier is reached.
		/// </summary>
		public int h()
		{
			for (int i = 0; i < this.tiers.Length; i++)
			{
				if (this.tiers[i] > this.totalCharge)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// What is still to charge to reach the tier.
		/// </summary>
		public int c(int tier)
		{
			return this.tiers[tier] - this.totalCharge;
		}

		/// <summary>
		/// The tier's whole total.
		/// </summary>
		public int b(int tier)
		{
			return this.tiers[tier];
		}
	}
}
