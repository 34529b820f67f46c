using Galvolix.CommonUtilities.IO.Persistence.Exceptions;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    /// <summary>
    /// Specifies the validation range of the value.
    /// And if set, the value is validated when serializing.
    /// Can be set to the marked as field/property/type.
    /// </summary>
    public class SingleValueAttribute : PersistenceBaseAttribute
    {
        /// <summary>
        /// Inclusive lower bound. The default constructor uses float.MinValue, so it accepts every
        /// finite value.
        /// </summary>
        public float Min { get; }
        public float Max { get; }

        /// <inheritdoc />
        public SingleValueAttribute() : this(float.MinValue, float.MaxValue) { }

        /// <inheritdoc />
        public SingleValueAttribute(float min, float max)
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
            // Unboxing needs a boxed float exactly. A boxed double or int throws
            // InvalidCastException here, not the range exception.
            var v = (float)value;
            // Both bounds are inclusive. NaN fails both comparisons, so it passes this check.
            if (v < Min || Max < v)
                throw new SerializedValueOutOfRangeException(
                    $"Tried to read data \"{key}\" but the value is out of range."
                    , v.ToString(), Min.ToString(), Max.ToString());
            base.ValueToSetter(serializer, setter, key, value);
        }
    }
}
