namespace Inventory
{
	/// <summary>
	/// A room list filter: the rule type (ruleType), category (category) and subcategory (subcategory) of the rooms that
	/// GetRoomList asks for.
	/// </summary>
	public class RoomRuleFilter
	{
		public int ruleType;

		public int category;

		public int subcategory;
	}
}
