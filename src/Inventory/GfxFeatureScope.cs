namespace Inventory
{
	/// <summary>
	/// Scope of a composite effect: opening it applies the effect of that kind (GfxFeature), and
	/// Dispose takes it off again. Kinds that have no effect give an empty scope.
	/// </summary>
	public class GfxFeatureScope : System.IDisposable
	{
		private GfxFeature feature;

		private GfxFeatureScope(GfxFeature feature)
		{
			this.feature = feature;
		}

		public static GfxFeatureScope Open(Sync kind)
		{
			return new GfxFeatureScope(GfxFeature.Create(kind));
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
