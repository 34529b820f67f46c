/*
 * Reads a JSON object into a dictionary keyed by the enum T, turning each property name into a
 * member of T and choosing each value's CLR type from attributes on that member. Names that
 * Enum.Parse rejects are skipped with their whole value. Strings, booleans and nulls are stored as
 * they are, and numbers are read at the width marked on the key. Nested objects, on their own or
 * inside arrays, go to the one converter in the options that handles a dictionary keyed by the
 * child enum, which lets nesting recurse. Writing hands the dictionary back to the serializer as
 * an object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.CommonUtilities.IO.Persistence
{
    public abstract class ObjectDictionaryConverterBase<T> : JsonConverter<IDictionary<T, object>>, IObjectDictionaryConverter where T : struct, Enum
    {
        /// <summary>
        /// Another instance's GetObject calls this when this converter is the single match for a
        /// child dictionary type; the reader is then on the child's StartObject.
        /// </summary>
        public abstract object DeserializeChild(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options);

        /// <summary>
        /// The reader must start on StartObject, and the loop returns at the first EndObject it
        /// meets at this level. That is only this object's own end if every nested value is fully
        /// consumed by its handler.
        /// </summary>
        public override IDictionary<T, object> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException($"Invalid token type. [type={reader.TokenType}]");
            }

            // Duplicate property names overwrite through the indexer, so the last value wins.
            var data = new Dictionary<T, object>();

            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    // If the end of object, return the generated dictionary.
                    return data;
                }

                // If the token is not property name, it is wrong token.
                if (reader.TokenType != JsonTokenType.PropertyName)
                {
                    throw new JsonException($"Invalid token type. [type={reader.TokenType}]");
                }

                var name = reader.GetString();
                if (string.IsNullOrEmpty(name))
                {
                    throw new JsonException("Invalid property name.");
                }

                // Moves from the property name onto its value token, and fails if the input ends
                // between the two.
                if (!reader.Read())
                {
                    throw new JsonException("Can not read anymore.");
                }

                var (key, success) = Parse(name);
                if (success)
                {
                    switch (reader.TokenType)
                    {
                        case JsonTokenType.String:
                            data[key] = reader.GetString() ?? throw new JsonException("Unknown error.");
                            break;

                        case JsonTokenType.Number:
                            data[key] = GetNumber(key, ref reader);
                            break;

                        case JsonTokenType.True:
                        case JsonTokenType.False:
                            data[key] = reader.GetBoolean();
                            break;

                        case JsonTokenType.Null:
                            data[key] = null;
                            break;

                        case JsonTokenType.StartObject:
                            // The key's ChildAttribute supplies the enum type that keys the nested
                            // object, and that type decides which converter reads it.
                            data[key] = GetObject(key, key.GetAttribute<DataAttribute.ChildAttribute>().Type, ref reader, typeToConvert, options);
                            break;

                        case JsonTokenType.StartArray:
                            // Every element shares this key's attributes, so all numbers in one
                            // array are read at the same width. A nested array falls to the
                            // default case and throws.
                            var list = new List<object>();
                            while (reader.Read())
                            {
                                if (reader.TokenType == JsonTokenType.EndArray)
                                {
                                    break;
                                }

                                switch (reader.TokenType)
                                {
                                    case JsonTokenType.String:
                                        list.Add(reader.GetString() ?? throw new JsonException("Unknown error."));
                                        break;

                                    case JsonTokenType.Number:
                                        list.Add(GetNumber(key, ref reader));
                                        break;

                                    case JsonTokenType.True:
                                    case JsonTokenType.False:
                                        list.Add(reader.GetBoolean());
                                        break;

                                    case JsonTokenType.Null:
                                        list.Add(null);
                                        break;

                                    case JsonTokenType.StartObject:
                                        // Objects inside an array take their key type from
                                        // ArrayChildrenAttribute rather than ChildAttribute.
                                        list.Add(GetObject(key, key.GetAttribute<DataAttribute.ArrayChildrenAttribute>().Type, ref reader, typeToConvert, options));
                                        break;

                                    default:
                                        throw new JsonException();
                                }
                            }
                            data[key] = list;
                            break;

                        default:
                            throw new JsonException($"Invalid token type. [type={reader.TokenType}]");
                    }
                }
                else
                {
                    // Skip moves past the entire value, nested containers included, so an
                    // unrecognised property doesn't throw the parse out of step.
                    reader.Skip();
                }
            }
            // Reaching this point means the input ran out before the object's EndObject.
            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, IDictionary<T, object> value, JsonSerializerOptions options)
        {
            // Passing typeof(object) lets the serializer follow the value's runtime type rather
            // than this converter's declared type.
            JsonSerializer.Serialize(writer, value, typeof(object), options);
        }

        private (T key, bool success) Parse(string enumValueName)
        {
            try
            {
                // Enum.Parse is case-sensitive here, so "Name" can match a member named Name while
                // "name" fails and is skipped. Numeric strings also parse, even to values T does
                // not define.
                var key = (T)Enum.Parse(typeof(T), enumValueName);
                return (key, true);
            }
            catch (Exception)
            {
                return (default, false);
            }
        }

        /// <summary>
        /// The checks run in a fixed order and the first attribute found wins. For example, a key
        /// marked UInt8Value returns a byte, and a JSON 300 then makes the reader throw because it
        /// is out of range. Enum-marked keys are stored as Int32, and a key with none of these
        /// attributes throws.
        /// </summary>
        private object GetNumber(T key, ref Utf8JsonReader reader)
        {
            if (key.HasAttribute<DataAttribute.UInt8ValueAttribute>()) { return reader.GetByte(); }
            if (key.HasAttribute<DataAttribute.Int8ValueAttribute>()) { return reader.GetSByte(); }
            if (key.HasAttribute<DataAttribute.UInt16ValueAttribute>()) { return reader.GetUInt16(); }
            if (key.HasAttribute<DataAttribute.Int16ValueAttribute>()) { return reader.GetInt16(); }
            if (key.HasAttribute<DataAttribute.UInt32ValueAttribute>()) { return reader.GetUInt32(); }
            if (key.HasAttribute<DataAttribute.Int32ValueAttribute>()) { return reader.GetInt32(); }
            if (key.HasAttribute<DataAttribute.UInt64ValueAttribute>()) { return reader.GetUInt64(); }
            if (key.HasAttribute<DataAttribute.Int64ValueAttribute>()) { return reader.GetInt64(); }
            if (key.HasAttribute<DataAttribute.SingleValueAttribute>()) { return reader.GetSingle(); }
            if (key.HasAttribute<DataAttribute.DoubleValueAttribute>()) { return reader.GetDouble(); }
            if (key.HasAttribute<DataAttribute.EnumValueAttribute>()) { return reader.GetInt32(); }

            throw new JsonException($"Invalid attribute. [key={key}]");
        }

        /// <summary>
        /// Builds the closed type IDictionary&lt;childType, object&gt; and requires exactly one
        /// registered converter that can convert it. With no match or several matches, it throws
        /// instead of guessing.
        /// </summary>
        private object GetObject(T key, Type childType, ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var dicType = typeof(IDictionary<,>).MakeGenericType(childType, typeof(object));

            var converterCollection = options.Converters;

            var dicConverters = Array.FindAll(converterCollection.ToArray(), (e) =>
            {
                return e.CanConvert(dicType);
            });

            if (dicConverters == null || dicConverters.Length == 0)
            {
                throw new JsonException($"Converter not found. [childType={childType}]");
            }
            else if (dicConverters.Length >= 2)
            {
                throw new JsonException($"Converter setting is wrong. [childType={childType}, count={dicConverters.Length}]");
            }

            // The parent's typeToConvert and options are passed through unchanged, so deeper
            // levels search the same converter list.
            return dicConverters[0] is IObjectDictionaryConverter converter ? converter.DeserializeChild(ref reader, typeToConvert, options) : null;
        }
    }
}
