/*
 * Deep-copies an object by serializing it to XML in memory and reading it back, so the copy shares
 * no references with the source. Only what XmlSerializer writes survives the round trip, and T
 * needs a public parameterless constructor.
 */
using System.IO;
using System.Xml.Serialization;

namespace CSLib
{
    public static class DeepCopyHelper
    {
        public static T DeepCopy<T>(T target)
        {
            T result;
            XmlSerializer b = new XmlSerializer(typeof(T));
            MemoryStream mem = new MemoryStream();

            try
            {
                b.Serialize(mem, target);
                mem.Position = 0;
                result = (T)b.Deserialize(mem);
            }
            finally
            {
                mem.Close();
            }
            return result;
        }
    }
}
