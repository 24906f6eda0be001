/*
 * Group whose elements are always SimpleMark instances, created through the shared GetOrAdd and
 * Read paths.
 */
namespace Inventory
{
    class ListGroup : ItemGroup
    {
        #region Constructors and Destructors
        public ListGroup()
        {

        }

        #endregion

        #region Public Methods
        /**
		 * @brief Create an element.
		 */
        public override ChartMark CreateItem()
        {
            return new SimpleMark();
        }

        #endregion
    }
}
