using Galvolix.CommonUtilities.IO.Persistence.Exceptions;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    /// <summary>
    /// Specifies the validation range of the value.
    /// And if set, the value is validated when serializing.
    /// Can be set to the marked as field/property/type.
    /// </summary>
    public class UInt16ValueAttribute : PersistenceBaseAttribute
    {
        /// <summary>
        /// Inclusive lower bound. The parameterless constructor covers the whole ushort range, so
        /// only null can fail.
        /// </summary>
        public ushort Min { get; }
        public ushort Max { get; }

        /// <inheritdoc />
        public UInt16ValueAttribute() : this(ushort.MinValue, ushort.MaxValue) { }

        /// <inheritdoc />
        public UInt16ValueAttribute(ushort min, ushort max)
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
            // Unboxing needs a boxed ushort exactly. Any other boxed numeric type throws
            // InvalidCastException before the range check.
            var v = (ushort)value;
            // Both bounds are inclusive. With min 10 and max 20, the values 10 and 20 pass and 21
            // throws.
            if (v < Min || Max < v)
                throw new SerializedValueOutOfRangeException(
                    $"Tried to read data \"{key}\" but the value is out of range."
                    , v.ToString(), Min.ToString(), Max.ToString());
            base.ValueToSetter(serializer, setter, key, value);
        }
    }
}
