/*
 * Checks int values against an inclusive range when reading. Writing inherits the base
 * pass-through with no range check.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using System;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class Int32ValueAttribute : PersistenceBaseAttribute
    {
        public int Min { get; }

        public int Max { get; }

        /// <summary>
        /// With the default bounds at the type's own limits, only a custom range can fail the
        /// check.
        /// </summary>
        public Int32ValueAttribute() : this(Int32.MinValue, Int32.MaxValue)
        {

        }

        public Int32ValueAttribute(int minValue, int maxValue)
        {
            Min = minValue;
            Max = maxValue;
        }

        public override void ValueToSetter<T>(Serializer serializer, IDataSetter<T> setter, T key, object value)
        {
            if (value == null)
            {
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // Only a boxed int unboxes here; a boxed long from a formatter throws
            // InvalidCastException. With Min 1 and Max 5, a value of 0 fails because Min <=
            // converted is false.
            var converted = (int)value;
            if (!(Min <= converted && converted <= Max))
            {
                throw new SerializedValueOutOfRangeException($"Tried to read data \"{key}\" but the value is out of range.", converted.ToString(), Min.ToString(), Max.ToString());
            }

            base.ValueToSetter(serializer, setter, key, value);
        }
    }
}
