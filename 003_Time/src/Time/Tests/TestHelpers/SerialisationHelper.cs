using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace TIME.Tests.TestHelpers
{
    /// <summary>
    /// Round-trips objects through serialisation, for tests that serialised copies behave as the originals.
    /// </summary>
    public static class SerialisationHelper
    {
        public static object binarySerialiseThenDeserialise(object o)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, o);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }
    }
}
