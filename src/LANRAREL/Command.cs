using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// A game command: a message whose prototype CommandList.RegisterCommands registers under its
    /// COMMAND_TYPE, so that a received frame of that type is decoded into a clone of it.
    /// </summary>
    public abstract class Command : Protocol
    {
        protected Command(int type) : base(type)
        {
        }

        public static void Register(int type, Command prototype)
        {
            Protocol.Register(type, prototype);
        }
    }
}
