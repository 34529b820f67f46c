/*
 * Converts values between .NET types and the set of types that IsORiN2Type accepts: bool, the
 * eight integer types, float, double, DateTime and string, their Nullable forms, one-dimensional
 * arrays of the non-nullable ones, and object[]. The public methods first screen input with the
 * null/DBNull helpers and IsORiN2Type. They then pass the value through, copy the array, or send
 * scalar conversions through FromORiN2Value or ToValue to a helper for each target type, such as
 * ToInt. The integer helpers accept any integer source and range-check it, while the float,
 * double, bool, DateTime and string helpers accept only their own exact type. The class holds no
 * mutable state.
 */
using System;

namespace Galvolix.CommonUtilities.TypeConverter.ORiN2
{
    /// <summary>
    /// Provides type conversion method related to standard types in .NET Framework.
    /// </summary>
    /// <remarks>
    /// You can use this class be compatible with ORiN2Utility(v1.x) in type conversions.
    /// </remarks>
    public static class ORiN2TypeConverter
    {
        #region Message for exception

        private const string UnableCastMessage = "Unable to cast";

        private const string NotArrayMessage = "The specified value is not an array.";

        /// <summary>
        /// Prefix of the text that ThrowOutOfRangeException builds, followed by the actual value
        /// and the target's bounds.
        /// </summary>
        private const string OutOfRangeMessage = "Specified values was out of the range of valid values.";
        #endregion

        #region Internal method
        /// <summary>
        /// Accepts only a boxed bool and does no widening from numbers or strings. Callers screen
        /// out null first, because value.GetType() on a null reference throws
        /// NullReferenceException before the type test runs.
        /// </summary>
        private static bool ToBool(object value)
        {
            var fromVal = value.GetType();
            if (typeof(bool) != fromVal)
            {
                throw new InvalidCastException($"Unable to cast {value.GetType().Name} to {typeof(bool).Name}.");
            }

            return (bool)value;
        }

        /// <summary>
        /// Narrows any of the eight integer types to sbyte, checking the value against the range
        /// -128..127 before the unchecked cast. A source of the wrong type, such as float, double,
        /// bool or string, falls through to the InvalidCastException at the end.
        /// </summary>
        private static sbyte ToSByte(object value)
        {
            var fromVal = value.GetType();
            if (typeof(sbyte) == fromVal)
            {
                return (sbyte)value;
            }
            else if (typeof(byte) == fromVal)
            {
                var val = (byte)value;
                // Unsigned sources can't be negative, so only the upper bound is tested; for
                // example, byte 200 is above 127 and is rejected.
                if (127 < val)
                {
                    // ThrowOutOfRangeException always throws, so the cast below runs only for
                    // values inside the range and can never wrap.
                    ThrowOutOfRangeException(val.ToString(), sbyte.MinValue.ToString(), sbyte.MaxValue.ToString());
                }

                return (sbyte)val;
            }
            else if (typeof(short) == fromVal)
            {
                var val = (short)value;
                // Signed sources need both bounds: short -200 is below -128 and throws, while
                // short -5 passes and becomes sbyte -5.
                if (val < sbyte.MinValue || sbyte.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), sbyte.MinValue.ToString(), sbyte.MaxValue.ToString());
                }

                return (sbyte)val;
            }
            else if (typeof(ushort) == fromVal)
            {
                var val = (ushort)value;
                if (127 < val)
                {
                    ThrowOutOfRangeException(val.ToString(), sbyte.MinValue.ToString(), sbyte.MaxValue.ToString());
                }

                return (sbyte)val;
            }
            else if (typeof(int) == fromVal)
            {
                var val = (int)value;
                if (val < sbyte.MinValue || sbyte.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), sbyte.MinValue.ToString(), sbyte.MaxValue.ToString());
                }
                return (sbyte)val;
            }
            else if (typeof(uint) == fromVal)
            {
                var val = (uint)value;
                // C# promotes the sbyte constant and the uint value to a common wider type before
                // comparing, so uint 4000000000 is correctly seen as greater than 127.
                if (sbyte.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), sbyte.MinValue.ToString(), sbyte.MaxValue.ToString());
                }
                return (sbyte)val;
            }
            else if (typeof(long) == fromVal)
            {
                var val = (long)value;
                if (val < sbyte.MinValue || sbyte.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), sbyte.MinValue.ToString(), sbyte.MaxValue.ToString());
                }
                return (sbyte)val;
            }
            else if (typeof(ulong) == fromVal)
            {
                var val = (ulong)value;
                // The int literal 127 is compared as a ulong; for example, ulong 128 throws and
                // ulong 127 returns sbyte 127.
                if (127 < val)
                {
                    ThrowOutOfRangeException(val.ToString(), sbyte.MinValue.ToString(), sbyte.MaxValue.ToString());
                }

                return (sbyte)val;
            }
            // Reached for every non-integer source, including float and double values that would
            // fit.
            throw new InvalidCastException($"Unable to cast {value.GetType().Name} to {typeof(sbyte).Name}.");
        }

        /// <summary>
        /// Narrows any integer type to byte (0..255). Each signed source is checked for negatives
        /// and each source wider than byte for values above 255; a byte source is returned
        /// unchanged.
        /// </summary>
        private static byte ToByte(object value)
        {
            var fromVal = value.GetType();
            if (typeof(sbyte) == fromVal)
            {
                var val = (sbyte)value;
                // Only the lower bound matters for sbyte, since 127 always fits; sbyte -1 is
                // rejected instead of wrapping to 255.
                if (val < 0)
                {
                    ThrowOutOfRangeException(val.ToString(), byte.MinValue.ToString(), byte.MaxValue.ToString());
                }
                return (byte)val;
            }
            else if (typeof(byte) == fromVal)
            {
                return (byte)value;
            }
            else if (typeof(short) == fromVal)
            {
                var val = (short)value;
                if (val < byte.MinValue || byte.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), byte.MinValue.ToString(), byte.MaxValue.ToString());
                }
                return (byte)val;
            }
            else if (typeof(ushort) == fromVal)
            {
                var val = (ushort)value;
                if (byte.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), byte.MinValue.ToString(), byte.MaxValue.ToString());
                }
                return (byte)val;
            }
            else if (typeof(int) == fromVal)
            {
                var val = (int)value;
                if (val < byte.MinValue || byte.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), byte.MinValue.ToString(), byte.MaxValue.ToString());
                }
                return (byte)val;
            }
            else if (typeof(uint) == fromVal)
            {
                var val = (uint)value;
                if (byte.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), byte.MinValue.ToString(), byte.MaxValue.ToString());
                }
                return (byte)val;
            }
            else if (typeof(long) == fromVal)
            {
                var val = (long)value;
                if (val < byte.MinValue || byte.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), byte.MinValue.ToString(), byte.MaxValue.ToString());
                }
                return (byte)val;
            }
            else if (typeof(ulong) == fromVal)
            {
                var val = (ulong)value;
                if (byte.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), byte.MinValue.ToString(), byte.MaxValue.ToString());
                }
                return (byte)val;
            }
            throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(byte).Name}.");
        }

        /// <summary>
        /// Converts any integer type to short. sbyte, byte and short always fit and widen
        /// implicitly, while ushort, int, uint, long and ulong are range-checked against
        /// -32768..32767.
        /// </summary>
        private static short ToShort(object value)
        {
            var fromVal = value.GetType();
            if (typeof(sbyte) == fromVal)
            {
                // Unboxing must use the exact boxed type, sbyte here, and the implicit widening to
                // short happens afterwards.
                return (sbyte)value;
            }
            else if (typeof(byte) == fromVal)
            {
                return (byte)value;
            }
            else if (typeof(short) == fromVal)
            {
                return (short)value;
            }
            else if (typeof(ushort) == fromVal)
            {
                var val = (ushort)value;
                // ushort can exceed short: ushort 40000 is above 32767 and throws, while 30000 is
                // returned as is.
                if (short.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), short.MinValue.ToString(), short.MaxValue.ToString());
                }
                return (short)val;
            }
            else if (typeof(int) == fromVal)
            {
                var val = (int)value;
                if (val < short.MinValue || short.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), short.MinValue.ToString(), short.MaxValue.ToString());
                }
                return (short)val;
            }
            else if (typeof(uint) == fromVal)
            {
                var val = (uint)value;
                if (short.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), short.MinValue.ToString(), short.MaxValue.ToString());
                }
                return (short)val;
            }
            else if (typeof(long) == fromVal)
            {
                var val = (long)value;
                if (val < short.MinValue || short.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), short.MinValue.ToString(), short.MaxValue.ToString());
                }
                return (short)val;
            }
            else if (typeof(ulong) == fromVal)
            {
                var val = (ulong)value;
                // The comparison is done in ulong; for example, ulong 32768 throws and ulong 32767
                // returns short 32767.
                if ((ulong)short.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), short.MinValue.ToString(), short.MaxValue.ToString());
                }
                return (short)val;
            }
            throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(short).Name}.");
        }

        /// <summary>
        /// Converts any integer type to ushort (0..65535), rejecting negatives from signed sources
        /// and values above 65535 from wider sources.
        /// </summary>
        private static ushort ToUShort(object value)
        {
            var fromVal = value.GetType();
            if (typeof(sbyte) == fromVal)
            {
                var val = (sbyte)value;
                if (val < 0)
                {
                    ThrowOutOfRangeException(val.ToString(), ushort.MinValue.ToString(), ushort.MaxValue.ToString());
                }
                return (ushort)val;
            }
            else if (typeof(byte) == fromVal)
            {
                return (byte)value;
            }
            else if (typeof(short) == fromVal)
            {
                var val = (short)value;
                // short's maximum, 32767, always fits in ushort, so only negatives such as short
                // -1 are rejected.
                if (val < ushort.MinValue)
                {
                    ThrowOutOfRangeException(val.ToString(), ushort.MinValue.ToString(), ushort.MaxValue.ToString());
                }
                return (ushort)val;
            }
            else if (typeof(ushort) == fromVal)
            {
                return (ushort)value;
            }
            else if (typeof(int) == fromVal)
            {
                var val = (int)value;
                if (val < ushort.MinValue || ushort.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), ushort.MinValue.ToString(), ushort.MaxValue.ToString());
                }
                return (ushort)val;
            }
            else if (typeof(uint) == fromVal)
            {
                var val = (uint)value;
                if (ushort.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), ushort.MinValue.ToString(), ushort.MaxValue.ToString());
                }

                return (ushort)val;
            }
            else if (typeof(long) == fromVal)
            {
                var val = (long)value;
                if (val < ushort.MinValue || ushort.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), ushort.MinValue.ToString(), ushort.MaxValue.ToString());
                }
                return (ushort)val;
            }
            else if (typeof(ulong) == fromVal)
            {
                var val = (ulong)value;
                if (ushort.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), ushort.MinValue.ToString(), ushort.MaxValue.ToString());
                }
                return (ushort)val;
            }
            throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(ushort).Name}.");
        }

        /// <summary>
        /// Converts any integer type to int. The five narrower types widen without a check, and
        /// uint, long and ulong are range-checked.
        /// </summary>
        private static int ToInt(object value)
        {
            var fromVal = value.GetType();
            if (typeof(sbyte) == fromVal)
            {
                return (sbyte)value;
            }
            else if (typeof(byte) == fromVal)
            {
                return (byte)value;
            }
            else if (typeof(short) == fromVal)
            {
                return (short)value;
            }
            else if (typeof(ushort) == fromVal)
            {
                return (ushort)value;
            }
            else if (typeof(int) == fromVal)
            {
                return (int)value;
            }
            else if (typeof(uint) == fromVal)
            {
                var val = (uint)value;
                // uint values above 2147483647 are rejected; for example, uint 3000000000 throws
                // instead of becoming a negative int.
                if (int.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), int.MinValue.ToString(), int.MaxValue.ToString());
                }
                return (int)val;
            }
            else if (typeof(long) == fromVal)
            {
                var val = (long)value;
                if (val < int.MinValue || int.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), int.MinValue.ToString(), int.MaxValue.ToString());
                }
                return (int)val;
            }
            else if (typeof(ulong) == fromVal)
            {
                var val = (ulong)value;
                if (int.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), int.MinValue.ToString(), int.MaxValue.ToString());
                }
                return (int)val;
            }
            throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(int).Name}.");
        }

        /// <summary>
        /// Converts any integer type to uint, rejecting negatives from signed sources and, for long
        /// and ulong, values above 4294967295.
        /// </summary>
        private static uint ToUInt(object value)
        {
            var fromVal = value.GetType();
            if (typeof(sbyte) == fromVal)
            {
                var val = (sbyte)value;
                if (val < 0)
                {
                    ThrowOutOfRangeException(val.ToString(), uint.MinValue.ToString(), uint.MaxValue.ToString());
                }
                return (uint)val;
            }
            else if (typeof(byte) == fromVal)
            {
                return (byte)value;
            }
            else if (typeof(short) == fromVal)
            {
                var val = (short)value;
                if (val < 0)
                {
                    ThrowOutOfRangeException(val.ToString(), uint.MinValue.ToString(), uint.MaxValue.ToString());
                }
                return (uint)val;
            }
            else if (typeof(ushort) == fromVal)
            {
                return (ushort)value;
            }
            else if (typeof(int) == fromVal)
            {
                var val = (int)value;
                // Every non-negative int fits in uint, so the sign is the only test; int -1 throws
                // and int 7 gives uint 7.
                if (val < 0)
                {
                    ThrowOutOfRangeException(val.ToString(), uint.MinValue.ToString(), uint.MaxValue.ToString());
                }

                return (uint)val;
            }
            else if (typeof(uint) == fromVal)
            {
                return (uint)value;
            }
            else if (typeof(long) == fromVal)
            {
                var val = (long)value;
                // long 4294967296 is one past uint.MaxValue and throws, and long -1 fails the
                // lower bound.
                if (val < uint.MinValue || uint.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), uint.MinValue.ToString(), uint.MaxValue.ToString());
                }
                return (uint)val;
            }
            else if (typeof(ulong) == fromVal)
            {
                var val = (ulong)value;
                if (uint.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), uint.MinValue.ToString(), uint.MaxValue.ToString());
                }
                return (uint)val;
            }
            throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(uint).Name}.");
        }

        /// <summary>
        /// Converts any integer type to long. Only ulong can exceed long's range, so it is the only
        /// source that is checked.
        /// </summary>
        private static long ToLong(object value)
        {
            var fromVal = value.GetType();
            if (typeof(sbyte) == fromVal)
            {
                return (sbyte)value;
            }
            else if (typeof(byte) == fromVal)
            {
                return (byte)value;
            }
            else if (typeof(short) == fromVal)
            {
                return (short)value;
            }
            else if (typeof(ushort) == fromVal)
            {
                return (ushort)value;
            }
            else if (typeof(int) == fromVal)
            {
                return (int)value;
            }
            else if (typeof(uint) == fromVal)
            {
                return (uint)value;
            }
            else if (typeof(long) == fromVal)
            {
                return (long)value;
            }
            else if (typeof(ulong) == fromVal)
            {
                var val = (ulong)value;
                // For example, ulong 9223372036854775808 is one above long.MaxValue and throws.
                if (long.MaxValue < val)
                {
                    ThrowOutOfRangeException(val.ToString(), long.MinValue.ToString(), long.MaxValue.ToString());
                }
                return (long)val;
            }
            throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(long).Name}.");
        }

        /// <summary>
        /// Converts any integer type to ulong. Negative values from sbyte, short, int and long are
        /// rejected, and byte, ushort, uint and ulong widen directly.
        /// </summary>
        private static ulong ToULong(object value)
        {
            var fromVal = value.GetType();
            if (typeof(sbyte) == fromVal)
            {
                var val = (sbyte)value;
                if (val < 0)
                {
                    ThrowOutOfRangeException(val.ToString(), ulong.MinValue.ToString(), ulong.MaxValue.ToString());
                }
                return (ulong)val;
            }
            else if (typeof(byte) == fromVal)
            {
                return (byte)value;
            }
            else if (typeof(short) == fromVal)
            {
                var val = (short)value;
                if (val < 0)
                {
                    ThrowOutOfRangeException(val.ToString(), ulong.MinValue.ToString(), ulong.MaxValue.ToString());
                }
                return (ulong)val;
            }
            else if (typeof(ushort) == fromVal)
            {
                return (ushort)value;
            }
            else if (typeof(int) == fromVal)
            {
                var val = (int)value;
                if (val < 0)
                {
                    ThrowOutOfRangeException(val.ToString(), ulong.MinValue.ToString(), ulong.MaxValue.ToString());
                }
                return (ulong)val;
            }
            else if (typeof(uint) == fromVal)
            {
                return (uint)value;
            }
            else if (typeof(long) == fromVal)
            {
                var val = (long)value;
                // There is no upper check, because every non-negative long fits in ulong.
                if (val < 0)
                {
                    ThrowOutOfRangeException(val.ToString(), ulong.MinValue.ToString(), ulong.MaxValue.ToString());
                }
                return (ulong)val;
            }
            else if (typeof(ulong) == fromVal)
            {
                return (ulong)value;
            }
            throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(ulong).Name}.");
        }

        /// <summary>
        /// Accepts only a boxed float; an int or double source is not widened and throws
        /// InvalidCastException.
        /// </summary>
        private static float ToFloat(object value)
        {
            var fromVal = value.GetType();
            if (typeof(float) != fromVal)
            {
                throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(float).Name}.");
            }

            return (float)value;
        }

        /// <summary>
        /// Accepts only a boxed double; a float or int source throws instead of being widened.
        /// </summary>
        private static double ToDouble(object value)
        {
            var fromVal = value.GetType();
            if (typeof(double) != fromVal)
            {
                throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(double).Name}.");
            }

            return (double)value;
        }

        /// <summary>
        /// Accepts only a boxed DateTime; strings are not parsed.
        /// </summary>
        private static DateTime ToDateTime(object value)
        {
            var fromVal = value.GetType();
            if (typeof(DateTime) != fromVal)
            {
                throw new InvalidCastException($"Unable to cast {value.GetType().Name} to {typeof(DateTime).Name}.");
            }
            return (DateTime)value;
        }

        /// <summary>
        /// This static overload takes an object argument, so calls such as ToString(value) inside
        /// this class resolve here; calls like val.ToString() on primitives still use the instance
        /// method. It accepts only a real string and does no formatting.
        /// </summary>
        private static string ToString(object value)
        {
            var fromVal = value.GetType();
            if (typeof(string) != fromVal)
            {
                throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(string).Name}.");
            }

            return (string)value;
        }
        #endregion

        /// <summary>
        /// Converts the specified value type compatible with ORiN2Utility to managed reference type.
        /// If the specified value is null or DBNull.Value, method returns null.
        /// </summary>
        /// <typeparam name="T">
        /// The target type. This type can be converted from type of value. 
        /// This param is case-sensitive.
        /// </typeparam>
        /// <param name="value">
        /// The value which can be converted.
        /// </param>
        /// <returns>
        /// The converted managed reference type. If value is null or DBNull.Value, method returns null.
        /// </returns>
        /// <exception cref="InvalidCastException">
        /// This exception is thrown when this method failed in converting specified value.
        /// </exception>
        public static T FromORiN2NullableValue<T>(object value)
        {
            // Both null and DBNull.Value count as empty. They short-circuit before FromORiN2Value,
            // which would throw ArgumentNullException for null and InvalidCastException for
            // DBNull.
            if (IsORiN2NullOrEmpty(value))
            {
                // Casting through object lets a null reach T when T is a reference type or a
                // Nullable such as int?.
                return (T)(object)null;
            }

            // Range failures from the integer helpers come out as ArgumentOutOfRangeException, not
            // InvalidCastException.
            return FromORiN2Value<T>(value);
        }

        /// <summary>
        /// Picks the converter from the target type T and passes the boxed source to it. Each
        /// converter unboxes and checks the source's runtime type itself, so for T = long and a
        /// boxed short 5 the result is 5L, and for a boxed int 70000 with T = short it throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static T FromORiN2Value<T>(object value)
        {
            // This is reached only through FromORiN2NullableValue, which has already handled null,
            // so the check guards direct calls.
            if (value is null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var fromVal = value.GetType();
            T ret;
            var toType = typeof(T);

            // not arrays
            if (toType.IsArray)
            {
                throw new InvalidCastException($"Array types cannot be handled. [Speccified type={toType}]");
            }

            // The Nullable forms share a branch with their underlying types: the helper returns
            // the plain value, which boxes and then unboxes into int? and the other Nullable
            // targets. string has no Nullable form, so it gets a single check.
            if (typeof(bool) == toType || typeof(bool?) == toType)
            {
                ret = (T)(object)ToBool(value);
            }
            else if (typeof(sbyte) == toType || typeof(sbyte?) == toType)
            {
                ret = (T)(object)ToSByte(value);
            }
            else if (typeof(byte) == toType || typeof(byte?) == toType)
            {
                ret = (T)(object)ToByte(value);
            }
            else if (typeof(short) == toType || typeof(short?) == toType)
            {
                ret = (T)(object)ToShort(value);
            }
            else if (typeof(ushort) == toType || typeof(ushort?) == toType)
            {
                ret = (T)(object)ToUShort(value);
            }
            else if (typeof(int) == toType || typeof(int?) == toType)
            {
                ret = (T)(object)ToInt(value);
            }
            else if (typeof(uint) == toType || typeof(uint?) == toType)
            {
                ret = (T)(object)ToUInt(value);
            }
            else if (typeof(long) == toType || typeof(long?) == toType)
            {
                ret = (T)(object)ToLong(value);
            }
            else if (typeof(ulong) == toType || typeof(ulong?) == toType)
            {
                ret = (T)(object)ToULong(value);
            }
            else if (typeof(float) == toType || typeof(float?) == toType)
            {
                ret = (T)(object)ToFloat(value);
            }
            else if (typeof(double) == toType || typeof(double?) == toType)
            {
                ret = (T)(object)ToDouble(value);
            }
            else if (typeof(DateTime) == toType || typeof(DateTime?) == toType)
            {
                ret = (T)(object)ToDateTime(value);
            }
            else if (typeof(string) == toType)
            {
                ret = (T)(object)ToString(value);
            }
            else
            {
                // Targets outside the supported set, such as decimal, char or object, end here
                // whatever the source is.
                throw new InvalidCastException($"Unable to cast {fromVal.Name} to {toType.Name}.");
            }

            return ret;
        }

        /// <summary>
        /// Converts the specified value type to managed reference type compatible with ORiN2Utility. 
        /// If the specified value is not compatible, the value is thrown <see cref="InvalidCastException"/>. 
        /// If the specified value is null and convertToEmpty flag is true, method returns null. 
        /// If specified value is null and convertToEmpty flag is false, method returns <see cref="DBNull.Value"/>.
        /// </summary>
        /// <typeparam name="T">
        /// The type of value. This type can be converted to ORiN2 data value. 
        /// </typeparam>
        /// <param name="value">
        /// The value which can be converted.
        /// </param>
        /// <param name="convertToEmpty">
        /// Flag whether DBNull.Value is converted to Empty.
        /// </param>
        /// <returns>
        /// The converted managed reference type. 
        /// If value is null and convertToEmpty flag is true, method returns null.
        /// </returns>
        /// <exception cref="InvalidCastException">
        /// This exception is thrown when specified value is not compatible type in ORiN2.
        /// </exception>
        public static object ToORiN2NullableValue<T>(T value, bool convertToEmpty = true)
        {
            // The test uses the static type T, not the runtime type of value, so a call with T =
            // object is rejected even when value is a boxed int.
            var fromVal = typeof(T);
            // Arrays are refused here even when IsORiN2Type would accept them; array values go
            // through ToORiN2Array or ToORiN2Object instead.
            if (fromVal.IsArray)
            {
                throw new InvalidCastException($"Unable to cast {fromVal.Name}.");
            }

            // IsORiN2Type also lists the Nullable types, so T = int? passes, and a null value is
            // then the only case that needs the replacement below.
            if (IsORiN2Type(fromVal))
            {
                // A non-null value is returned boxed and unchanged. For example, null with T =
                // int? gives null when convertToEmpty is true and DBNull.Value when it is false.
                return value is not null ? value : GetORiN2NullOrEmpty(convertToEmpty);
            }

            throw new InvalidCastException($"Unable to cast {fromVal.Name}.");
        }

        /// <summary>
        /// Converts the specified value type compatible with ORiN2Utility to array of managed reference type.
        /// If the specified value is null or DBNull.Value, method returns an empty span.
        /// </summary>
        /// <typeparam name="T">
        /// The target type. This type can be converted from type of value.
        /// This param is case-sensitive.
        /// </typeparam>
        /// <param name="value">
        /// The value which can be converted.
        /// </param>
        /// <returns>
        /// The converted managed reference type. If value is null or DBNull.Value, method returns an empty span.
        /// </returns>
        /// <exception cref="InvalidCastException">
        /// This exception is thrown when this method failed in converting specified value.
        /// </exception>
        public static Span<T> FromORiN2Array<T>(object value)
        {
            // An empty Span is returned instead of null for null and DBNull.Value, so callers can
            // read .Length without a null test.
            if (IsORiN2NullOrEmpty(value))
            {
                return Array.Empty<T>();
            }

            var fromVal = value.GetType();
            // object[] is rejected here even though IsORiN2Type accepts it, because its elements
            // can't be converted to T as a group.
            if (fromVal == typeof(object[]))
            {
                throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(T[]).Name}.");
            }

            // Scalar sources such as a boxed int pass this check but then fail CanArrayCast, since
            // an int is never equal to T[].
            if (!IsORiN2Type(fromVal))
            {
                throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(T[]).Name}.");
            }

            // The array types must match exactly, or both must be integer arrays. int[] to long[]
            // is allowed, while int[] to double[] and float[] to double[] are rejected.
            if (!CanArrayCast(fromVal, typeof(T[])))
            {
                throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(T[]).Name}.");
            }

            try
            {
                // The result is allocated with the source's length, so ToArray's length check
                // always passes.
                var result = new T[((Array)value).Length];
                ToArray(value, result.AsSpan());
                // The Span wraps the new array, so the caller gets fresh storage and the source
                // array is never aliased.
                return result.AsSpan();
            }
            catch (Exception e)
            {
                // Element failures, such as ArgumentOutOfRangeException for int 300 going to byte
                // or ArgumentNullException for a null string element, are all rethrown as
                // InvalidCastException with the cause kept as the inner exception.
                throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(T[]).Name}.", e);
            }
        }

        /// <summary>
        /// Converts the specified value type to array of managed reference type compatible with ORiN2Utility. 
        /// If the specified value is not compatible, the value is thrown <see cref="InvalidCastException"/>. 
        /// If the specified value is empty, method returns null.
        /// </summary>
        /// <typeparam name="T">
        /// >The type of value. This type can be converted to ORiN2 data value.
        /// </typeparam>
        /// <param name="value">
        /// The value which can be converted.
        /// </param>
        /// <returns>
        /// The converted managed reference type. 
        /// If value is empty, method returns null.
        /// </returns>
        /// <exception cref="InvalidCastException">
        /// This exception is thrown when specified value is not compatible type in ORiN2.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// This exception is thrown when the specified value is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// This exception is thrown when the specified array value contains null.
        /// </exception>
        public static T[] ToORiN2Array<T>(T[] value)
        {
            // Checks that an array is in the supported set, then returns it without copying. The
            // caller and the returned reference share the same array.
            if (value is null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            
            // The runtime array type is tested, so int?[] and multidimensional arrays are
            // rejected. An empty array of an unsupported type throws here and doesn't reach the
            // empty-to-null rule below.
            if (!IsORiN2Type(value.GetType()))
            {
                throw new InvalidCastException($"Unable to cast {value.GetType().Name}.");
            }

            // Of the typed arrays in the supported set, only string[] can hold null elements, so
            // it is the only one scanned.
            if (value.GetType() == typeof(string[]))
            {
                var strVal = (string[])(object)value;
                // IndexOf returns the first null position or -1. The message shows that position
                // and the whole array joined with commas, where string.Join writes each null
                // element as an empty string.
                var nullStrIndex = Array.IndexOf(strVal, null);
                if (-1 < nullStrIndex)
                {
                    throw new ArgumentNullException(
                        $"The element contains null. [Element Number={nullStrIndex}, Value={{{string.Join(", ", value)}}}]");
                }
            }

            // Validation runs first, so an empty supported array becomes null only after it has
            // passed the type check.
            if (value.Length == 0)
            {
                return null;
            }

            // The cast through object is an identity cast on the same instance.
            return (T[])(object)value; 
        }

        /// <summary>
        /// Fills result from the source array element by element, converting each element through
        /// ToValue when its runtime type differs from T. It is the element step of FromORiN2Array.
        /// </summary>
        private static void ToArray<T>(object value, Span<T> result)
        {
            value = value ?? throw new ArgumentNullException(nameof(value));

            if (!value.GetType().IsArray)
            {
                throw new ArgumentException($"The specified value is not an array. [Method=ToArray]");
            }

            var array = (Array)value;
            // Both the source array and the span must have the same length, so each index in one
            // maps to the same index in the other.
            if (array.Length != result.Length)
            {
                throw new ArgumentException(
                    $"The array sizes are different. [value length={array.Length}, result length={result.Length}]");
            }

            for (var i = 0; i < array.Length; i++)
            {
                // GetValue returns each element boxed, whatever the array's element type, so one
                // loop serves every array type.
                var elementValue = array.GetValue(i);
                elementValue = elementValue ?? throw new ArgumentNullException(nameof(elementValue));

                // Elements that already have type T are stored directly. Otherwise, as with int
                // elements going into a long span, ToLong widens them or the narrowing helpers
                // range-check them.
                if (elementValue.GetType() != typeof(T))
                {
                    elementValue = ToValue<T>(elementValue);
                    elementValue = elementValue ?? throw new ArgumentNullException(nameof(elementValue));
                }

                // The unboxing cast succeeds because elementValue is now a T, either as given or
                // as returned by ToValue.
                result[i] = (T)elementValue;
            }
        }

        /// <summary>
        /// Behaves like FromORiN2Value but takes only non-nullable targets and reports an
        /// unsupported target or an array value as ArgumentException. Its only caller in this file
        /// is ToArray, for single elements.
        /// </summary>
        private static T ToValue<T>(object value)
        {
            if (value is null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Nested arrays can't become one element of T, so they are refused before any branch
            // is chosen.
            if (value.GetType().IsArray)
            {
                throw new ArgumentException(nameof(value));
            }

            // Each branch tests typeof(T) once; the JIT can often fold these tests for a given T.
            if (typeof(T) == typeof(bool))
            {
                return (T)(object)ToBool(value);
            }
            else if (typeof(T) == typeof(sbyte))
            {
                return (T)(object)ToSByte(value);
            }
            else if (typeof(T) == typeof(byte))
            {
                return (T)(object)ToByte(value);
            }
            else if (typeof(T) == typeof(short))
            {
                return (T)(object)ToShort(value);
            }
            else if (typeof(T) == typeof(ushort))
            {
                return (T)(object)ToUShort(value);
            }
            else if (typeof(T) == typeof(int))
            {
                return (T)(object)ToInt(value);
            }
            else if (typeof(T) == typeof(uint))
            {
                return (T)(object)ToUInt(value);
            }
            else if (typeof(T) == typeof(long))
            {
                return (T)(object)ToLong(value);
            }
            else if (typeof(T) == typeof(ulong))
            {
                return (T)(object)ToULong(value);
            }
            else if (typeof(T) == typeof(float))
            {
                return (T)(object)ToFloat(value);
            }
            else if (typeof(T) == typeof(double))
            {
                return (T)(object)ToDouble(value);
            }
            else if (typeof(T) == typeof(DateTime))
            {
                return (T)(object)ToDateTime(value);
            }
            else if (typeof(T) == typeof(string))
            {
                return (T)(object)ToString(value);
            }
            else
            {
                // This is reached when T is outside the supported scalar set; ToArray's caller has
                // already limited T through CanArrayCast.
                throw new ArgumentException(nameof(value));
            }
        }

        /// <summary>
        /// Converts the specified value type to object(includes array) managed reference type compatible with ORiN2Utility. 
        /// If the specified value is not compatible, the value is thrown <see cref="InvalidCastException"/>. 
        /// If the specified value is null and convertToEmpty flag is true, method returns null. 
        /// If specified value is null and convertToEmpty flag is false, method returns <see cref="DBNull.Value"/>.
        /// </summary>
        /// <typeparam name="T">
        /// The type of value. This type can be converted to ORiN2 data value.
        /// </typeparam>
        /// <param name="value">
        /// The value which can be converted.
        /// </param>
        /// <param name="convertToEmpty">
        /// Flag whether DBNull.Value is converted to Empty.
        /// </param>
        /// <returns>
        /// The converted managed reference type. 
        /// If value is null and convertToEmpty flag is true, method returns null.
        /// </returns>
        /// <exception cref="InvalidCastException">
        /// This exception is thrown when specified value is not compatible type in ORiN2.
        /// </exception>
        public static object ToORiN2Object<T>(T value, bool convertToEmpty = true)
        {
            // A null value has no runtime type to check, so it maps to null or DBNull.Value
            // according to convertToEmpty.
            if (value is null)
            {
                return GetORiN2NullOrEmpty(convertToEmpty);
            }

            // The runtime type is checked. A boxed Nullable reports its underlying type, so an
            // int? holding 5 is seen as int.
            if (!IsORiN2Type(value.GetType()))
            {
                throw new InvalidCastException($"Unable to cast {value.GetType().Name} to {typeof(object).Name}.");
            }

            var fromVal = value.GetType();
            if (fromVal.IsArray)
            {
                // Each branch below builds a new array of the same element type and length. The
                // caller gets a separate array, while the elements, being value types or strings,
                // are the same values.
                var array = (Array)(object)value;
                var length = array.Length;
                
                // not neccessary to convert empty
                if (fromVal == typeof(bool[]))
                {
                    // CopyArray unboxes each element into the new array. For string[], a null
                    // element makes it throw ArgumentNullException.
                    var result = new bool[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(sbyte[]))
                {
                    var result = new sbyte[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(byte[]))
                {
                    var result = new byte[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(short[]))
                {
                    var result = new short[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(ushort[]))
                {
                    var result = new ushort[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(int[]))
                {
                    var result = new int[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(uint[]))
                {
                    var result = new uint[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(long[]))
                {
                    var result = new long[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(ulong[]))
                {
                    var result = new ulong[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(float[]))
                {
                    var result = new float[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(double[]))
                {
                    var result = new double[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(DateTime[]))
                {
                    var result = new DateTime[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(string[]))
                {
                    var result = new string[length];
                    CopyArray(value, result.AsSpan());
                    return (T)(object)result;
                }
                else if (fromVal == typeof(object[]))
                {
                    // object[] elements are handled one at a time by recursion with T inferred as
                    // object, so nested object arrays are copied to any depth.
                    var result = new object[length];
                    for (var i = 0; i < length; i++)
                    {
                        // A null element becomes null or DBNull.Value by the same flag, and an
                        // element of an unsupported type, such as decimal, throws
                        // InvalidCastException.
                        result[i] = ToORiN2Object(array.GetValue(i), convertToEmpty);
                    }
                    return (T)(object)result;
                }
                else
                {
                    throw new InvalidCastException($"Unable to cast {fromVal.Name}.");
                }
            }
            else
            {
                // Scalars are returned as the same boxed value; no conversion is done on the way
                // out.
                return value;
            }
        }

        /// <summary>
        /// Copies element by element from a boxed array into a span of exactly the same element
        /// type. It does no length check of its own, because every caller sizes result from the
        /// same array's length.
        /// </summary>
        private static void CopyArray<T>(object value, Span<T> result)
        {
            var array = (Array)value;
            for (var i = 0; i < array.Length; i++)
            {
                var elementValue = array.GetValue(i);
                // Only string arrays can produce null here; value-type elements are never null.
                elementValue = elementValue ?? throw new ArgumentNullException(nameof(elementValue));

                // The unboxing cast needs an exact type match, which the caller ensures by
                // choosing T from the source's array type.
                result[i] = (T)elementValue;
            }
        }

        /// <summary>
        /// Converts the specified value type compatible with ORiN2Utility to object(includes array) managed reference type.
        /// If the specified value is null or DBNull.Value, method returns null.
        /// </summary>
        /// <typeparam name="T">
        /// The target type. This type can be converted from type of value.
        /// This param is case-sensitive.
        /// </typeparam>
        /// <param name="value">
        /// The value which can be converted.
        /// </param>
        /// <returns>
        /// The converted managed reference type. If value is null or DBNull.Value, method returns null.
        /// </returns>
        /// <exception cref="InvalidCastException">
        /// This exception is thrown when this method failed in converting specified value.
        /// </exception>
        public static object FromORiN2Object<T>(T value)
        {
            // The mirror of ToORiN2Object for incoming data. Null and DBNull.Value both become
            // null, supported scalars pass through, and supported arrays are copied.
            if (IsORiN2NullOrEmpty(value))
            {
                return null;
            }

            if (!IsORiN2Type(value.GetType()))
            {
                throw new InvalidCastException($"Unable to cast {value.GetType().Name} to {typeof(object).Name}.");
            }

            var fromVal = value.GetType();
            if (fromVal.IsArray)
            {
                var array = (Array)(object)value;
                var length = array.Length;

                if (fromVal == typeof(bool[]))
                {
                    // Elements are copied into a Span over a temporary array, and ToArray() then
                    // copies them once more, so the returned array shares no storage with value.
                    var result = new Span<bool>(new bool[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(sbyte[]))
                {
                    var result = new Span<sbyte>(new sbyte[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(byte[]))
                {
                    var result = new Span<byte>(new byte[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(short[]))
                {
                    var result = new Span<short>(new short[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(ushort[]))
                {
                    var result = new Span<ushort>(new ushort[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(int[]))
                {
                    var result = new Span<int>(new int[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(uint[]))
                {
                    var result = new Span<uint>(new uint[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(long[]))
                {
                    var result = new Span<long>(new long[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(ulong[]))
                {
                    var result = new Span<ulong>(new ulong[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(float[]))
                {
                    var result = new Span<float>(new float[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(double[]))
                {
                    var result = new Span<double>(new double[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(DateTime[]))
                {
                    var result = new Span<DateTime>(new DateTime[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(string[]))
                {
                    var result = new Span<string>(new string[length]);
                    CopyArray(value, result);
                    return result.ToArray();
                }
                else if (fromVal == typeof(object[]))
                {
                    // Each element of an object[] is handled by recursion, so a DBNull.Value
                    // element becomes null. For example, {1, DBNull.Value} gives {1, null}, which
                    // undoes ToORiN2Object with convertToEmpty set to false.
                    var result = new object[length];
                    for (var i = 0; i < length; i++)
                    {
                        result[i] = FromORiN2Object(array.GetValue(i));
                    }
                    return result;
                }
                else
                {
                    throw new InvalidCastException($"Unable to cast {fromVal.Name} to {typeof(object).Name}.");
                }
            }
            else
            {
                // Non-array supported values, including strings, are returned as the same object.
                return value;
            }
             
        }

        /// <summary>
        /// Always throws, and the callers rely on this. They keep a return statement after the call
        /// only because the compiler can't see that the method never returns.
        /// </summary>
        private static void ThrowOutOfRangeException(string actual, string minVal, string maxVal)
        {
            throw new ArgumentOutOfRangeException(OutOfRangeMessage + $" [Actual={actual}, MinValue={minVal}, MaxValue={maxVal}");
        }

        /// <summary>
        /// true maps to null and false maps to DBNull.Value. The callers pass their own
        /// convertToEmpty flag, which defaults to true, so null is the default result.
        /// </summary>
        private static object GetORiN2NullOrEmpty(bool convertToEmpty = true)
        {
            if (!convertToEmpty) 
            {
                return DBNull.Value;
            }

            return null;
        }

        /// <summary>
        /// DBNull.Value is a single shared instance, so reference equality on object is enough to
        /// detect it.
        /// </summary>
        private static bool IsORiN2NullOrEmpty(object value)
        {
            return value is null || value == DBNull.Value;
        }

        /// <summary>
        /// Exact Type equality against a fixed list: the thirteen scalar types, the Nullable forms
        /// of the twelve value types among them, one-dimensional arrays of the thirteen scalar
        /// types, and object[]. Any other type returns false, including decimal, char, jagged
        /// arrays and arrays of Nullable types. Runtime types of boxed values are never Nullable,
        /// so those entries only match static types such as typeof(T) in ToORiN2NullableValue.
        /// </summary>
        private static bool IsORiN2Type(Type type)
        {
            var ret = true;
            if (
                typeof(bool) != type &&
                typeof(bool?) != type &&
                typeof(sbyte) != type &&
                typeof(sbyte?) != type &&
                typeof(byte) != type &&
                typeof(byte?) != type &&
                typeof(short) != type &&
                typeof(short?) != type &&
                typeof(ushort) != type &&
                typeof(ushort?) != type &&
                typeof(int) != type &&
                typeof(int?) != type &&
                typeof(uint) != type &&
                typeof(uint?) != type &&
                typeof(long) != type &&
                typeof(long?) != type &&
                typeof(ulong) != type &&
                typeof(ulong?) != type &&
                typeof(float) != type &&
                typeof(float?) != type &&
                typeof(double) != type &&
                typeof(double?) != type &&
                typeof(DateTime) != type &&
                typeof(DateTime?) != type &&
                typeof(string) != type &&

                typeof(bool[]) != type &&
                typeof(sbyte[]) != type &&
                typeof(byte[]) != type &&
                typeof(short[]) != type &&
                typeof(ushort[]) != type &&
                typeof(int[]) != type &&
                typeof(uint[]) != type &&
                typeof(long[]) != type &&
                typeof(ulong[]) != type &&
                typeof(float[]) != type &&
                typeof(double[]) != type &&
                typeof(DateTime[]) != type &&
                typeof(string[]) != type &&

                typeof(object[]) != type)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Allows an array conversion only when both types are the same, or when both are arrays of
        /// the eight integer types, whose elements the range-checked helpers can convert one by
        /// one.
        /// </summary>
        private static bool CanArrayCast(Type from, Type to)
        {
            return from == to || (IsIntegerArrayType(from) && IsIntegerArrayType(to));
        }

        /// <summary>
        /// Lists the one-dimensional arrays of the eight integer types, and leaves out bool, float,
        /// double, DateTime and string arrays.
        /// </summary>
        private static bool IsIntegerArrayType(Type type)
        {
            return type == typeof(sbyte[]) ||
                type == typeof(byte[]) ||
                type == typeof(short[]) ||
                type == typeof(ushort[]) ||
                type == typeof(int[]) ||
                type == typeof(uint[]) ||
                type == typeof(long[]) ||
                type == typeof(ulong[]);
        }
    }
}
