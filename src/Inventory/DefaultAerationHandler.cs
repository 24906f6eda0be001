namespace Inventory
{
    /// <summary>
    /// The default aeration handler: every item stays, ranked by its aeration count.
    /// </summary>
    public class DefaultAerationHandler : AerationHandler
    {
        public DefaultAerationHandler()
        {
        }

        public override void Prepare()
        {
            // Unlike the bubble and question modes, no item is disabled in the default mode.
        }

        public override int GetSortValue(Mark player)
        {
            return null == player ? 0 : player.GetAerationCount();
        }
    }
}
