/*
 * Stores Guid values as text and parses them back into Guid on read.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class GuidValueAttribute : PersistenceBaseAttribute
    {
        public override void ObjectDataToDic<T>(Serializer serializer, IDictionary<T, object> dic, T key, object value)
        {
            if (value == null)
            {
                throw new SerializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // ToString gives the hyphenated 32-digit form, which Guid.Parse accepts on read.
            dic.Add(key, value.ToString());
        }

        public override void ValueToSetter<T>(Serializer e, IDataSetter<T> setter, T key, object value)
        {
            if (value == null)
            {
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // This writes through the setter directly rather than the base method. Text in no
            // recognised Guid format throws FormatException.
            setter.Set(key, Guid.Parse((string)value));
        }
    }
}
