/*
 * Defines the per-key conversion hooks that Serializer calls for each enum member. ObjectDataToDic
 * runs on write, ValueToSetter on read, and DefaultValueToSetter when a key that is not required
 * is missing. The base versions pass values through unchanged after a null check. Subclasses
 * override them to convert, validate or recurse into nested records.
 */
using System;
using System.Collections.Generic;
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    /// <summary>
    /// Enum members are fields, so this target lets the attribute be placed on each key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PersistenceBaseAttribute : Attribute
    {
        public virtual void ObjectDataToDic<T>(Serializer serializer, IDictionary<T, object> dic, T key, object value) where T : struct, Enum
        {
            if (value == null)
            {
                throw new SerializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // Dictionary.Add throws ArgumentException if this key is already present.
            dic.Add(key, value);
        }

        public virtual void ValueToSetter<T>(Serializer e, IDataSetter<T> setter, T key, object value) where T : struct, Enum
        {
            if (value == null)
            {
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            setter.Set(key, value);
        }

        public virtual void DefaultValueToSetter<T>(Serializer e, IDataSetter<T> setter, T key) where T : struct, Enum
        {
            setter.SetDefault(key);
        }
    }
}
