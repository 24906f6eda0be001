/*
 * Group whose elements are always EventMark instances, created through the shared GetOrAdd and
 * Read paths.
 */
namespace Inventory
{
	class TreeGroup : ItemGroup
	{
        #region Constructors and Destructors
		public TreeGroup()
		{
		
		}

        #endregion

        #region Public Methods
        /**
		 * @brief Create an element.
		 */
        public override ChartMark CreateItem()
        {
            return new EventMark();
        }

		#endregion
	}
}
