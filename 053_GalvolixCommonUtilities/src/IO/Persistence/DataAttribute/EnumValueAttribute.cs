/*
 * Accepts only values that are defined members of the Type enum, on both write and read. Accepted
 * values pass through unchanged to the base behaviour.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class EnumValueAttribute : PersistenceBaseAttribute
    {
        public Type Type { get; }

        public EnumValueAttribute(Type type)
        {
            Type = type;
        }

        public override void ObjectDataToDic<T>(Serializer serializer, IDictionary<T, object> dic, T key, object value)
        {
            if (value == null)
            {
                throw new SerializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // Enum.IsDefined also accepts the underlying integer or the member name as a string. A
            // combined flags value such as 1|2 is rejected unless some single member equals 3. A
            // value of a different enum type throws ArgumentException. An undefined value raises
            // the same exception type and message as null.
            if (!Enum.IsDefined(Type, value))
            {
                throw new SerializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            base.ObjectDataToDic(serializer, dic, key, value);
        }

        public override void ValueToSetter<T>(Serializer serializer, IDataSetter<T> setter, T key, object value)
        {
            if (value == null)
            {
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // What IsDefined sees here depends on the value type the formatter produced. An
            // integer of the wrong width, such as a long for an int-based enum, throws
            // ArgumentException.
            if (!Enum.IsDefined(Type, value))
            {
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            base.ValueToSetter(serializer, setter, key, value);
        }
    }
}
