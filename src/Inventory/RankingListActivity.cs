/*
 * Uses the base IActivityStatus behavior unchanged, with no state or overrides.
 */
using LANRAREL;
using Metadata;

namespace Inventory
{
	public class RankingListActivity : IActivityStatus
	{
		public RankingListActivity()
		{
		}
	}
}
