using LANRAREL;
using Metadata;

namespace Inventory
{
	/// <summary>
	/// The happy party activity. Its template adds nothing to the base, so it has no awards and GetStatus
	/// returns a.
	/// </summary>
	public class HappyPartyActivity : IActivityStatus
	{
		public HappyPartyActivity()
		{
		}
	}
}
