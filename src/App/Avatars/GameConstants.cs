using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// Values shared by the players and their displays.
	/// </summary>
	public static class GameConstants
	{
		/// <summary>
		/// A position that marks "none": no destination, no head position yet.
		/// </summary>
		public static readonly Vector3 NoPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

		/// <summary>
		/// The market state of a player outside the market.
		/// </summary>
		public const int NotInMarket = 0;
	}
}
