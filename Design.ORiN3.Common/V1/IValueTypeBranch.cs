/*
 * Lets code act on an ORiN3 value type rather than on a value: an implementation puts one action
 * in each case, and the switcher picks the case for the type. Each of the twelve scalar types from
 * Bool to DateTime has four cases in a fixed order: the scalar, its array, its nullable form and
 * an array of nullables.
 */
namespace Design.ORiN3.Common.V1
{
    /// <summary>
    /// One case per ORiN3 value type. TypeSwitcher calls exactly one of them for a given type; a type it
    /// cannot map goes to CaseOfError.
    /// </summary>
    public interface IValueTypeBranch
    {
        /// <summary>
        /// Unlike IValueBranch, which sees a null value as CaseOfNull, a nullable scalar type such
        /// as bool? has its own case here.
        /// </summary>
        void CaseOfBool();
        void CaseOfBoolArray();
        void CaseOfNullableBool();
        void CaseOfNullableBoolArray();
        void CaseOfUInt8();
        void CaseOfUInt8Array();
        void CaseOfNullableUInt8();
        void CaseOfNullableUInt8Array();
        void CaseOfUInt16();
        void CaseOfUInt16Array();
        void CaseOfNullableUInt16();
        void CaseOfNullableUInt16Array();
        void CaseOfUInt32();
        void CaseOfUInt32Array();
        void CaseOfNullableUInt32();
        void CaseOfNullableUInt32Array();
        void CaseOfUInt64();
        void CaseOfUInt64Array();
        void CaseOfNullableUInt64();
        void CaseOfNullableUInt64Array();
        void CaseOfInt8();
        void CaseOfInt8Array();
        void CaseOfNullableInt8();
        void CaseOfNullableInt8Array();
        void CaseOfInt16();
        void CaseOfInt16Array();
        void CaseOfNullableInt16();
        void CaseOfNullableInt16Array();
        void CaseOfInt32();
        void CaseOfInt32Array();
        void CaseOfNullableInt32();
        void CaseOfNullableInt32Array();
        void CaseOfInt64();
        void CaseOfInt64Array();
        void CaseOfNullableInt64();
        void CaseOfNullableInt64Array();
        void CaseOfFloat();
        void CaseOfFloatArray();
        void CaseOfNullableFloat();
        void CaseOfNullableFloatArray();
        void CaseOfDouble();
        void CaseOfDoubleArray();
        void CaseOfNullableDouble();
        void CaseOfNullableDoubleArray();
        void CaseOfDateTime();
        void CaseOfDateTimeArray();
        void CaseOfNullableDateTime();
        void CaseOfNullableDateTimeArray();
        /// <summary>
        /// String has only a scalar and an array case, with no nullable forms.
        /// </summary>
        void CaseOfString();
        void CaseOfStringArray();
        void CaseOfObject();
        void CaseOfError();
    }
}
