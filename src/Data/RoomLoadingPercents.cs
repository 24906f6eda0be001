using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// The room loading percent last reported for each role.
	/// </summary>
	public static class RoomLoadingPercents
	{
		private static Dictionary<long, byte> percents = new Dictionary<long, byte>();

		public static void SetPercent(long pRoleId, byte pPercent)
		{
			RoomLoadingPercents.percents[pRoleId] = pPercent;
		}

		/// <summary>
		/// The percent reported for pRoleId, 0 when none was.
		/// </summary>
		public static int GetPercent(long pRoleId)
		{
			byte percent = 0;
			RoomLoadingPercents.percents.TryGetValue(pRoleId, out percent);
			return percent;
		}
	}
}
