using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace EvvoLor.JsonConverter
{
    /// <summary>
    /// DataContract JSON: only members marked DataMember are written and read, so local-only members stay local.
    /// </summary>
    public static class MelsanorJsonConverter
    {
        public static string Serialize(object value)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(value.GetType()).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T Deserialize<T>(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
