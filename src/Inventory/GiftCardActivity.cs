using LANRAREL;
using Metadata;

namespace Inventory
{
	/// <summary>
	/// The gift card activity. Its template adds nothing to the base, so it has no awards and GetStatus
	/// returns a.
	/// </summary>
	public class GiftCardActivity : IActivityStatus
	{
		public GiftCardActivity()
		{
		}
	}
}
