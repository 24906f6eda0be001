namespace App.Avatars
{
	/// <summary>
	/// Checks on the distances and offsets that the movement code computes.
	/// </summary>
	public static class BoundsChecker
	{
		private const float Epsilon = 1E-05f;

		/// <summary>
		/// True when pValue is zero within a small tolerance.
		/// </summary>
		public static bool IsZero(float pValue)
		{
			return pValue > -Epsilon && pValue < Epsilon;
		}

		/// <summary>
		/// True when pValue is not a finite number.
		/// </summary>
		public static bool IsNotFinite(float pValue)
		{
			return float.IsNaN(pValue) || float.IsInfinity(pValue);
		}

		/// <summary>
		/// True when the position is no place: the "no destination" mark or not a finite point.
		/// </summary>
		public static bool IsInvalid(UnityEngine.Vector3 pPosition)
		{
			return pPosition == GameConstants.NoPosition || BoundsChecker.IsNotFinite(pPosition.x) || BoundsChecker.IsNotFinite(pPosition.y) || BoundsChecker.IsNotFinite(pPosition.z);
		}
	}
}
