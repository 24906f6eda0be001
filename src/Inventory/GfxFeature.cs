/*
 * Turns a Sync value into a composite player effect; only Sync.Free yields one (a HandGfxFeature),
 * any other value returns null. Create stores the value as Target and runs Apply first, so the
 * effects are live on return and Dispose removes them.
 */
namespace Inventory
{
		/// <summary>
		///  复合特效
		/// </summary>
		abstract class GfxFeature : System.IDisposable
		{
			public abstract void Apply ( ) ;

			public abstract void Dispose ( ) ;

			/// <summary>
			///  创建复合特效
			/// </summary>
			/// <param name="gfx">手部特效数据</param>
			public static GfxFeature Create ( Sync gfx )
			{
				GfxFeature rt = null ;

				switch ( gfx )
				{
				case Sync.Free :
					rt = new HandGfxFeature ( ) ;
					break ;
				}

				if ( rt != null )
				{
					rt.SetTarget ( gfx ) ;
					rt.Apply ( ) ;
				}

				return rt ;
			}

			public static void Reset ( )
			{
			}

			/// <summary>
			///  手部特效类型
			/// </summary>
			public Sync Target ( )
			{ return _target ; }

			void SetTarget ( Sync target )
			{ _target = target ; }

			Sync _target ;
		}
}
