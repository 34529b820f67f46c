using System;
using System.Text.Json;

namespace Galvolix.CommonUtilities.IO.Persistence
{
    /// <summary>
    /// Lets a converter of one element enum read the nested dictionary of another element enum.
    /// </summary>
    public interface IObjectDictionaryConverter
    {
        object DeserializeChild(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options);
    }
}
