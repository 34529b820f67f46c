using Galvolix.CommonUtilities.IO.Persistence.Exceptions;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    /// <summary>
    /// Specifies the validation range of the value.
    /// And if set, the value is validated when serializing.
    /// Can be set to the marked as field/property/type.
    /// </summary>
    public class UInt64ValueAttribute : PersistenceBaseAttribute
    {
        /// <summary>
        /// Inclusive lower bound. The parameterless constructor covers the whole ulong range, so
        /// only null can fail.
        /// </summary>
        public ulong Min { get; }
        public ulong Max { get; }

        /// <inheritdoc />
        public UInt64ValueAttribute() : this(ulong.MinValue, ulong.MaxValue) { }

        /// <inheritdoc />
        public UInt64ValueAttribute(ulong min, ulong max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Rejects null and out-of-range values before the base setter runs, so an invalid value is
        /// never stored.
        /// </summary>
        public override void ValueToSetter<T>(Serializer serializer, IDataSetter<T> setter, T key, object value)
        {
            if (value == null)
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            // Unboxing needs a boxed ulong exactly. Any other boxed numeric type throws
            // InvalidCastException before the range check.
            var v = (ulong)value;
            // Both bounds are inclusive. If Min is greater than Max, every value is rejected.
            if (v < Min || Max < v)
                throw new SerializedValueOutOfRangeException(
                    $"Tried to read data \"{key}\" but the value is out of range."
                    , v.ToString(), Min.ToString(), Max.ToString());
            base.ValueToSetter(serializer, setter, key, value);
        }
    }
}
