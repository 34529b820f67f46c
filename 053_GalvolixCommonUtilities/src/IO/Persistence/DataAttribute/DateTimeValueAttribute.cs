/*
 * Stores DateTime values as UTC text that keeps full precision, and reads them back as UTC
 * DateTime values.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class DateTimeValueAttribute : PersistenceBaseAttribute
    {
        public override void ObjectDataToDic<T>(Serializer serializer, IDictionary<T, object> dic, T key, object value)
        {
            if (value == null)
            {
                throw new SerializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // Converting to UTC first makes the trailing Z true, and ToUniversalTime treats an
            // Unspecified kind as local. Seven fraction digits keep the full tick precision, so
            // nothing is lost on the round trip.
            dic.Add(key, ((DateTime)value).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ", CultureInfo.InvariantCulture));
        }

        public override void ValueToSetter<T>(Serializer e, IDataSetter<T> setter, T key, object value)
        {
            if (value == null)
            {
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // Parse turns the Z-suffixed text into local time, and ToUniversalTime restores the
            // UTC value. A value that is not a string throws InvalidCastException.
            base.ValueToSetter(e, setter, key, DateTime.Parse((string)value, CultureInfo.InvariantCulture).ToUniversalTime());
        }
    }
}
