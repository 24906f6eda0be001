namespace Inventory
{
	/// <summary>
	/// The client's side of recharging: opens a recharge with the billing service and pays it there.
	/// </summary>
	public static class ShopUtility
	{
		/// <summary>
		/// A new recharge for that money and price; the billing service opens its order.
		/// </summary>
		public static RechargeRequest OpenRecharge(int money, int price)
		{
			RechargeRequest request = new RechargeRequest(money, price);
			BillingService.OpenOrder(request);
			return request;
		}

		/// <summary>
		/// Pays an open recharge with the offer of that code.
		/// </summary>
		public static void PayRecharge(RechargeRequest request, string offer)
		{
			if (request.d() != RechargeRequest.RechargeStatus.b)
			{
				return;
			}
			BillingService.Pay(request, offer);
		}
	}
}
