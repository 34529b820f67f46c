/*
 * Reads the current JSON value as IDictionary<T, object> keyed by the enum T, using the options it
 * is given; typeToConvert is not consulted.
 */
using System.Text.Json;
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.IO.Persistence
{
    public class ObjectDictionaryConverter<T> : ObjectDictionaryConverterBase<T>
        where T : struct, Enum
    {
        public override object DeserializeChild(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return JsonSerializer.Deserialize<IDictionary<T, object>>(ref reader, options);
        }
    }
}
