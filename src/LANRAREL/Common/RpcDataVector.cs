using System;
using System.Collections.Generic;

namespace LANRAREL.Common
{
    /// <summary>
    /// A list of LANRAREL.Rpcdata records on the wire: the count, then each record's fields.
    /// </summary>
    public class RpcDataVector<T> : List<T>, IMarshal, ICloneable where T : IMarshal, ICloneable, new()
    {
        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(Count);
            foreach (T x in this)
            {
                os.marshal(x);
            }
            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            Clear();
            for (int n = os.unmarshal_int(); n > 0; n--)
            {
                T x = new T();
                os.unmarshal(x);
                Add(x);
            }
            return os;
        }

        /// <summary>
        /// Copies every record too.
        /// </summary>
        public object Clone()
        {
            RpcDataVector<T> copy = new RpcDataVector<T>();
            foreach (T x in this)
            {
                copy.Add((T)x.Clone());
            }
            return copy;
        }
    }
}
