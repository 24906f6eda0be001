namespace Inventory
{
	/// <summary>
	/// The kind of an invitation, sent as the int itype of InvationPost and InvationAck.
	/// </summary>
	public enum InvitationType
	{
	}
}
