/*
 * Checks Int16 values against an inclusive Min and Max range when reading. Writing uses the base
 * pass-through with no range check.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using System;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class Int16ValueAttribute : PersistenceBaseAttribute
    {
        public Int16 Min { get; }

        public Int16 Max { get; }

        public Int16ValueAttribute() : this(Int16.MinValue, Int16.MaxValue)
        {

        }

        public Int16ValueAttribute(Int16 min, Int16 max)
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

            // Unboxing requires a boxed short exactly, so a boxed int throws InvalidCastException.
            // With Min 0 and Max 10, a value of 11 throws with a message ending in [value=11,
            // min=0, max=10].
            var converted = (Int16)value;
            if (!(Min <= converted && converted <= Max))
            {
                throw new SerializedValueOutOfRangeException($"Tried to read data \"{key}\" but the value is out of range.", converted.ToString(), Min.ToString(), Max.ToString());
            }

            base.ValueToSetter(serializer, setter, key, value);
        }
    }
}
