using LANRAREL;
using Metadata;

namespace Inventory
{
	/// <summary>
	/// The daily sign-in activity. Its template adds nothing to the base, so it has no awards and GetStatus
	/// returns a.
	/// </summary>
	public class DailySignActivity : IActivityStatus
	{
		public DailySignActivity()
		{
		}
	}
}
