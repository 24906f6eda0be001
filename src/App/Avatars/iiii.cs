using App;
using App.Avatars;
using LANRAREL;

namespace Data
{
    /// <summary>
    /// Fetches the player's inventory from the server once a run: g() tells whether it has
    /// come, a() asks for it.
    /// </summary>
    public class iiii
    {
        private static iiii instance = new iiii();

        private bool requested;

        private bool received;

        public static iiii h()
        {
            return instance;
        }

        /// <summary>
        /// True once the inventory was asked for or has come.
        /// </summary>
        public bool g()
        {
            return requested || received;
        }

        public void a()
        {
            requested = true;
            // Only notes the answer's arrival; returning false leaves it to the inventory's own
            // handlers.
            MessageDispatcher.AddCommandHandler("iiii", InventoryGet_Re.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnInventory);
            CommandSender.Send(new InventoryGet());
        }

        private bool OnInventory(Command command)
        {
            InventoryGet_Re reply = command as InventoryGet_Re;
            received = reply.retcode == 0;
            if (!received)
            {
                requested = false;
            }
            return false;
        }
    }
}
