namespace Metadata
{
    using System;

    /// <summary>
    /// Creates the metadata object whose class name a data file names. Returns null for a name
    /// that is no class of this namespace.
    /// </summary>
    public static class SerializeObjectFactory
    {
        public static object Create(string typeName)
        {
            Type type = typeof(SerializeObjectFactory).Assembly.GetType("Metadata." + typeName);
            if (type == null)
            {
                return null;
            }
            return Activator.CreateInstance(type);
        }
    }
}
