namespace Inventory
{
	/// <summary>
	/// Scope of a composite effect: opening it applies the effect of that kind (GfxFeature), and
	/// Dispose takes it off again. Kinds that have no effect give an empty scope.
	/// </summary>
	public class r : System.IDisposable
	{
		private GfxFeature feature;

		private r(GfxFeature feature)
		{
			this.feature = feature;
		}

		public static r a(Sync kind)
		{
			return new r(GfxFeature.Create(kind));
		}

		public void Dispose()
		{
			if (this.feature != null)
			{
				this.feature.Dispose();
				this.feature = null;
			}
		}
	}
}
