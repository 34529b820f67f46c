using System;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// JSON⇔IPNetworkの型変換を実装する。
    /// </summary>
    public class JsonIPNetworkConverter : JsonConverter<IPNetwork>
    {
        public override IPNetwork Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The reader is already on the string token; any other token type makes GetString
            // throw.
            string? pattern = reader.GetString();
            if (pattern == null)
            {
                throw new System.FormatException("Pattern must not be null.");
            }
            var address = pattern.Split('/')[0];
            int prefixLength = int.Parse(pattern.Split("/")[1]);
            // No prefix-length range check happens here, unlike the public IPAddressCondition
            // constructor.
            return new IPNetwork(IPAddress.Parse(address), prefixLength);
        }

        public override void Write(Utf8JsonWriter writer, IPNetwork value, JsonSerializerOptions options)
        {
            // This writes the "address/length" form that Read parses.
            writer.WriteStringValue(value.ToString());
        }
    }
}
