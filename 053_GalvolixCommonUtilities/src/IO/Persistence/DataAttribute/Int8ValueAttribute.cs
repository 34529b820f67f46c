/*
 * Checks sbyte values against an inclusive range when reading. Writing uses the base pass-through
 * without any range check.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class Int8ValueAttribute : PersistenceBaseAttribute
    {
        public sbyte Min { get; }

        public sbyte Max { get; }

        public Int8ValueAttribute() : this(sbyte.MinValue, sbyte.MaxValue)
        {

        }

        public Int8ValueAttribute(sbyte min, sbyte max)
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

            // A boxed byte or int does not unbox to sbyte and throws InvalidCastException. The
            // default bounds of -128 and 127 admit every sbyte.
            var converted = (sbyte)value;
            if (!(Min <= converted && converted <= Max))
            {
                throw new SerializedValueOutOfRangeException($"Tried to read data \"{key}\" but the value is out of range.", converted.ToString(), Min.ToString(), Max.ToString());
            }

            base.ValueToSetter(serializer, setter, key, value);
        }
    }
}
