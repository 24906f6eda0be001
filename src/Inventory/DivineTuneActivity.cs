using LANRAREL;
using Metadata;

namespace Inventory
{
	/// <summary>
	/// The divine tune activity. Its template adds nothing to the base, so it has no awards and GetStatus
	/// returns a.
	/// </summary>
	public class DivineTuneActivity : IActivityStatus
	{
		public DivineTuneActivity()
		{
		}
	}
}
