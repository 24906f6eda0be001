using LANRAREL;
using Metadata;

namespace Inventory
{
	/// <summary>
	/// The invitation activity. Its template adds nothing to the base, so it has no awards and GetStatus
	/// returns a.
	/// </summary>
	public class InvitationActivity : IActivityStatus
	{
		public InvitationActivity()
		{
		}
	}
}
