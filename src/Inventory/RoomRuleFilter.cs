namespace Inventory
{
	/// <summary>
	/// A room list filter: the rule type (a), category (b) and subcategory (fry) of the rooms that
	/// GetRoomList asks for.
	/// </summary>
	public class RoomRuleFilter
	{
		public int a;

		public int b;

		public int fry;
	}
}
