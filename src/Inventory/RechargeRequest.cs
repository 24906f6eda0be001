namespace Inventory
{
	/// <summary>
	/// One recharge, from the opening of the recharge screen to the billing service's answer: the
	/// money the player asked for (a), the price the billing service charges (b), the offer's code
	/// (cha) and where it stands (d()).
	/// </summary>
	public class RechargeRequest
	{
		public enum RechargeStatus
		{
			/// <summary>Waiting for the billing service to open the order.</summary>
			a,
			/// <summary>The order is open: the request can be paid.</summary>
			b,
			/// <summary>The billing service answered that it was not paid.</summary>
			c
		}

		private int money;

		private int price;

		private RechargeStatus status = RechargeStatus.a;

		/// <summary>
		/// The code of the offer paid, handed to the billing service.
		/// </summary>
		public string cha;

		public RechargeRequest(int money, int price)
		{
			this.money = money;
			this.price = price;
		}

		public void a(int money)
		{
			this.money = money;
		}

		public void b(int price)
		{
			this.price = price;
		}

		public RechargeStatus d()
		{
			return this.status;
		}

		public int GetMoney()
		{
			return this.money;
		}

		public int GetPrice()
		{
			return this.price;
		}

		public void SetStatus(RechargeStatus status)
		{
			this.status = status;
		}
	}
}
