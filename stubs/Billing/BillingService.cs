// Stand-in for the outside billing service: it opens every order and answers every payment unpaid.
namespace Inventory
{
	/// <summary>
	/// Stand-in for the outside billing service that the platform's recharges go through. It opens
	/// every order and answers every payment unpaid: no money is ever charged or credited here.
	/// </summary>
	public static class BillingService
	{
		public static void OpenOrder(RechargeRequest request)
		{
			request.SetStatus(RechargeRequest.RechargeStatus.b);
		}

		public static void Pay(RechargeRequest request, string offer)
		{
			UnityEngine.Debug.Log("Billing stand-in: recharge of " + request.GetMoney() + " for " + request.GetPrice() + " (" + offer + ") not paid");
			request.SetStatus(RechargeRequest.RechargeStatus.c);
		}
	}
}
