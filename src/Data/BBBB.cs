using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// The room loading percent last reported for each role.
	/// </summary>
	public static class BBBB
	{
		private static Dictionary<long, byte> percents = new Dictionary<long, byte>();

		public static void a(long pRoleId, byte pPercent)
		{
			BBBB.percents[pRoleId] = pPercent;
		}

		/// <summary>
		/// The percent reported for pRoleId, 0 when none was.
		/// </summary>
		public static int b(long pRoleId)
		{
			byte percent = 0;
			BBBB.percents.TryGetValue(pRoleId, out percent);
			return percent;
		}
	}
}
