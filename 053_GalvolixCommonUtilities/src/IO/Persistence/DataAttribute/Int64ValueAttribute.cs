/*
 * Checks Int64 values against an inclusive Min and Max range when reading. Writing inherits the
 * base pass-through and performs no check.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using System;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class Int64ValueAttribute : PersistenceBaseAttribute
    {
        public Int64 Min { get; }

        public Int64 Max { get; }

        public Int64ValueAttribute() : this(Int64.MinValue, Int64.MaxValue)
        {

        }

        public Int64ValueAttribute(Int64 min, Int64 max)
        {
            Min = min;
            Max = max;
        }

        public override void ValueToSetter<T>(Serializer serializer, IDataSetter<T> setter, T key, object value)
        {
            if (value == null)
            {
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // Unboxing needs a boxed long exactly; a boxed int throws InvalidCastException. With
            // Min -5 and Max 5, a value of 6 throws SerializedValueOutOfRangeException carrying 6,
            // -5 and 5 in its message.
            var converted = (Int64)value;
            if (!(Min <= converted && converted <= Max))
            {
                throw new SerializedValueOutOfRangeException($"Tried to read data \"{key}\" but the value is out of range.", converted.ToString(), Min.ToString(), Max.ToString());
            }

            base.ValueToSetter(serializer, setter, key, value);
        }
    }
}
