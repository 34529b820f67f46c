namespace Design.ORiN3.Common.V1
{
    /// <summary>
    /// One case per kind of value held by an ORiN3 value: each scalar type, its array and its array of
    /// nullables, a null value, and an object. A nullable scalar is either its scalar case or CaseOfNull.
    /// </summary>
    public interface IValueBranch
    {
        void CaseOfBool();
        void CaseOfInt8();
        void CaseOfUInt8();
        void CaseOfInt16();
        void CaseOfUInt16();
        void CaseOfInt32();
        void CaseOfUInt32();
        void CaseOfInt64();
        void CaseOfUInt64();
        void CaseOfFloat();
        void CaseOfDouble();
        void CaseOfDateTime();
        void CaseOfString();
        void CaseOfBoolArray();
        void CaseOfInt8Array();
        void CaseOfUInt8Array();
        void CaseOfInt16Array();
        void CaseOfUInt16Array();
        void CaseOfInt32Array();
        void CaseOfUInt32Array();
        void CaseOfInt64Array();
        void CaseOfUInt64Array();
        void CaseOfFloatArray();
        void CaseOfDoubleArray();
        void CaseOfDateTimeArray();
        void CaseOfStringArray();
        void CaseOfNullableBoolArray();
        void CaseOfNullableInt8Array();
        void CaseOfNullableUInt8Array();
        void CaseOfNullableInt16Array();
        void CaseOfNullableUInt16Array();
        void CaseOfNullableInt32Array();
        void CaseOfNullableUInt32Array();
        void CaseOfNullableInt64Array();
        void CaseOfNullableUInt64Array();
        void CaseOfNullableFloatArray();
        void CaseOfNullableDoubleArray();
        void CaseOfNullableDateTimeArray();
        void CaseOfNull();
        void CaseOfObject();
    }
}
