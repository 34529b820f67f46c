using Galvolix.CommonUtilities.IO.Persistence.Exceptions;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    /// <summary>
    /// Specifies the validation range of the value.
    /// And if set, the value is validated when serializing.
    /// Can be set to the marked as field/property/type.
    /// </summary>
    public class UInt8ValueAttribute : PersistenceBaseAttribute
    {
        /// <summary>
        /// Inclusive lower bound. The parameterless constructor covers the whole byte range, so
        /// only null can fail.
        /// </summary>
        public byte Min { get; }
        public byte Max { get; }

        /// <inheritdoc />
        public UInt8ValueAttribute() : this(byte.MinValue, byte.MaxValue) { }

        /// <inheritdoc />
        public UInt8ValueAttribute(byte min, byte max)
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
            // Unboxing needs a boxed byte exactly. A boxed int throws InvalidCastException even
            // when its value fits in a byte.
            var v = (byte)value;
            // Both bounds are inclusive. With min 1 and max 9, the value 0 throws and 9 passes.
            if (v < Min || Max < v)
                throw new SerializedValueOutOfRangeException(
                    $"Tried to read data \"{key}\" but the value is out of range."
                    , v.ToString(), Min.ToString(), Max.ToString());
            base.ValueToSetter(serializer, setter, key, value);
        }
    }
}
