using System;
using System.Collections.Generic;
using System.Reflection;
using LANRAREL.Common;

namespace LANRAREL.IO
{
    /// <summary>
    /// A message on the wire: its type (the id in its frame) and its fields. Commands are
    /// protocols too and share the one id space. A message is made for an id by cloning the
    /// prototype held for it: Command.Register holds the commands; a class with a
    /// PROTOCOL_TYPE constant is held under that id from the start.
    /// </summary>
    public abstract class Protocol
    {
        public int type;

        private static readonly Dictionary<int, Protocol> prototypes = FindProtocols();

        protected Protocol(int type)
        {
            this.type = type;
        }

        public int getProtocolType()
        {
            return type;
        }

        public abstract object Clone();

        public abstract OctetsStream marshal(OctetsStream os);

        public abstract OctetsStream unmarshal(OctetsStream os);

        /// <summary>
        /// Register before connecting: the receive thread reads the table.
        /// </summary>
        protected static void Register(int type, Protocol prototype)
        {
            prototypes[type] = prototype;
        }

        /// <summary>
        /// A new message of this type, or null for a type nobody registered.
        /// </summary>
        public static Protocol Create(int type)
        {
            Protocol prototype;
            return prototypes.TryGetValue(type, out prototype) ? (Protocol)prototype.Clone() : null;
        }

        private static Dictionary<int, Protocol> FindProtocols()
        {
            Dictionary<int, Protocol> found = new Dictionary<int, Protocol>();
            foreach (Type t in typeof(Protocol).Assembly.GetTypes())
            {
                FieldInfo id = t.GetField("PROTOCOL_TYPE");
                if (id != null && id.IsLiteral && t.IsSubclassOf(typeof(Protocol)))
                {
                    found[(int)id.GetRawConstantValue()] = (Protocol)Activator.CreateInstance(t);
                }
            }
            return found;
        }
    }
}
