/*
 * A chart mark with only the base position, length and group, and no extra serialized fields.
 */
namespace Inventory
{
    internal class SimpleMark : ChartMark
    {
        public SimpleMark()
        {
        }
    }
}
