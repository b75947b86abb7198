/*
 * Deep-copies objects by writing them to a memory stream with BinaryFormatter and reading them
 * back. Clone chains the two methods, and DeserializeFromStream rewinds first because serializing
 * leaves the position at the end.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace VELMELIN.RTK.Utilities
{
    public class MemorySerializer
    {
        #region Public Methods and Operators

        public MemoryStream SerializeToStream(Object objectType)
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            // Every object in the graph must be serializable, or Serialize throws.
            formatter.Serialize(stream, objectType);
            return stream;
        }

        public object DeserializeFromStream(MemoryStream stream)
        {
            BinaryFormatter formatter = new BinaryFormatter();

            stream.Seek(0, SeekOrigin.Begin);
            return formatter.Deserialize(stream);
        }

        public T Clone<T>(T obj)
        {
            MemoryStream stream = SerializeToStream(obj);
            return (T) DeserializeFromStream(stream);
        }

        #endregion
    }
}
