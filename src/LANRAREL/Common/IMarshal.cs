namespace LANRAREL.Common
{
    /// <summary>
    /// The marshal contract shared by the vectors and the LANRAREL.Rpcdata records: a value writes
    /// its fields to a stream and reads them back in the same order.
    /// </summary>
    public interface IMarshal
    {
        OctetsStream marshal(OctetsStream os);
        OctetsStream unmarshal(OctetsStream os);
    }
}

// Namespaces that files name only in a using directive.
namespace LANRAREL.Marshal { }
namespace LANRAREL.Gamedata { }
namespace GCommon { }
namespace UI { }
namespace GM.UI { }
namespace MB { }
