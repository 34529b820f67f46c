/*
 * Checks double values against an inclusive Min and Max range when reading. Writing uses the base
 * pass-through with no range check.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class DoubleValueAttribute : PersistenceBaseAttribute
    {
        public double Min { get; }

        public double Max { get; }

        /// <summary>
        /// The default range spans every finite double.
        /// </summary>
        public DoubleValueAttribute() : this(double.MinValue, double.MaxValue)
        {

        }

        public DoubleValueAttribute(double min, double max)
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

            // Unboxing needs a boxed double exactly, so a boxed int or float throws
            // InvalidCastException. NaN makes both comparisons false and so passes the range
            // check.
            var converted = (double)value;
            if (converted < Min || Max < converted)
            {
                throw new SerializedValueOutOfRangeException($"Tried to read data \"{key}\" but the value is out of range.", converted.ToString(), Min.ToString(), Max.ToString());
            }

            base.ValueToSetter(serializer, setter, key, value);
        }
    }
}
