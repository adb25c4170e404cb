/*
 * Reads a value of type T from a Json.NET JsonReader.
 */
using Newtonsoft.Json;

namespace Quaranor.Core.JsonConverters
{
    public interface IJsonDeserializer<T>
    {
        T Deserialize( JsonReader reader );
    }
}
