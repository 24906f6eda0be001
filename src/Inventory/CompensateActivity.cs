using LANRAREL;
using Metadata;

namespace Inventory
{
	/// <summary>
	/// The maintenance compensation activity. Its template adds nothing to the base, so it has no awards and GetStatus
	/// returns a.
	/// </summary>
	public class CompensateActivity : IActivityStatus
	{
		public CompensateActivity()
		{
		}
	}
}
