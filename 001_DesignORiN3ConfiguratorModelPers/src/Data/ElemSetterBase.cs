/*
 * Checks and converts values read from persisted data, one per member of the enum T, into the
 * types that derived setters store. Set and GetChildDataSetter throw by default, so a derived
 * setter overrides them for the members it handles, while SetDefault leaves the setter's current
 * values as they are. The To... helpers share Convert and Invalid, which turn a failed conversion
 * into a DataSerializationException that names the member and the value.
 */
using System;
using System.Globalization;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Data
{
    /// <summary>
    /// Base of the setters that take the values read for the elements of <typeparamref name="T"/>.
    /// A value or child data of an element that a derived setter does not handle is refused (<see cref="DataSerializationException"/>);
    /// the To... helpers turn a read value into the element's type and refuse a value that does not convert.
    /// </summary>
    public abstract class ElemSetterBase<T> : IDataSetter<T> where T : struct, Enum
    {
        public virtual void Set(T dataType, object value)
        {
            throw new DataSerializationException($"{GetType().Name} does not support {dataType}.");
        }

        /// <summary>
        /// An element that the data does not hold keeps the setter's initial value.
        /// </summary>
        public virtual void SetDefault(T dataType)
        {
        }

        public virtual IDataSetter<S> GetChildDataSetter<S>(T parentEnumElement)
        {
            throw new DataSerializationException($"{GetType().Name} has no child data of {parentEnumElement}.");
        }

        protected static string ToString(object value, T dataType)
            => value as string ?? throw Invalid(value, dataType, nameof(String));

        protected static bool ToBool(object value, T dataType)
            => value is bool b ? b : Convert<bool>(value, dataType, v => System.Convert.ToBoolean(v, CultureInfo.InvariantCulture));

        protected static byte ToByte(object value, T dataType)
            => Convert<byte>(value, dataType, v => System.Convert.ToByte(v, CultureInfo.InvariantCulture));

        protected static ushort ToUShort(object value, T dataType)
            => Convert<ushort>(value, dataType, v => System.Convert.ToUInt16(v, CultureInfo.InvariantCulture));

        /// <summary>
        /// Example: a long 300 gives 300, a long 3000000000 overflows and is refused, and a double
        /// 2.5 is rounded by Convert.ToInt32 to 2.
        /// </summary>
        protected static int ToInt(object value, T dataType)
            => Convert<int>(value, dataType, v => System.Convert.ToInt32(v, CultureInfo.InvariantCulture));

        protected static double ToDouble(object value, T dataType)
            => Convert<double>(value, dataType, v => System.Convert.ToDouble(v, CultureInfo.InvariantCulture));

        /// <summary>
        /// Unlike the numeric helpers, this accepts a string, but only one that Guid.TryParse can
        /// read.
        /// </summary>
        protected static Guid ToGuid(object value, T dataType)
            => value switch
            {
                Guid guid => guid,
                string text when Guid.TryParse(text, out var guid) => guid,
                _ => throw Invalid(value, dataType, nameof(Guid)),
            };

        /// <summary>
        /// Strings are read with the invariant culture and RoundtripKind, so a trailing Z or an
        /// offset sets the DateTimeKind.
        /// </summary>
        protected static DateTime ToDateTime(object value, T dataType)
            => value switch
            {
                DateTime dateTime => dateTime,
                string text when DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dateTime) => dateTime,
                _ => throw Invalid(value, dataType, nameof(DateTime)),
            };

        private static TValue Convert<TValue>(object value, T dataType, Func<object, TValue> converter)
        {
            // Strings are refused before conversion, so text is never parsed into a number. Null
            // is refused too, where Convert would have given zero.
            if (value is null || value is string)
            {
                throw Invalid(value, dataType, typeof(TValue).Name);
            }

            try
            {
                return converter(value);
            }
            catch (Exception e) when (e is InvalidCastException || e is OverflowException || e is FormatException)
            {
                // Only conversion failures are wrapped here, with the original exception as the
                // inner one. Any other exception passes through unchanged.
                throw Invalid(value, dataType, typeof(TValue).Name, e);
            }
        }

        private static DataSerializationException Invalid(object? value, T dataType, string typeName, Exception? inner = null)
        {
            var message = $"The value of {dataType} is not a {typeName}. [value={value}]";
            return inner is null ? new DataSerializationException(message) : new DataSerializationException(message, inner);
        }
    }
}
