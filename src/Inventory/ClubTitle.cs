namespace Inventory
{
	/// <summary>
	/// A faction officer title, sent as its byte index (from 1) in
	/// LANRAREL.Rpcdata.GFactionOfficerTitle.title_index.
	/// </summary>
	public enum ClubTitle
	{
	}
}
