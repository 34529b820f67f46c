/*
 * Value types a variable object can hold come in four families for each base type: plain, array,
 * nullable and nullable array, followed by JsonObject, ParameterText and VT_EMPTY. The numeric
 * values follow declaration order and are what gets persisted, while each Display Order places a
 * type next to its variants, so declaration order and listed order differ.
 */
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// Value type of a variable object (persisted as its number). Display Order groups each type with its array and nullable forms.
    /// </summary>
    public enum ORiN3VariableValueType
    {
        /// <summary>
        /// Only Bool has an explicit number; each later member is the previous one plus one, so
        /// inserting a member anywhere but the end renumbers the rest, and saved numbers would read
        /// back as other types.
        /// </summary>
        [Display(Name = "Bool", Order = 0)]
        Bool = 0,
        /// <summary>
        /// Base types step Order by 4 (Bool 0, Int8 4, up to String 48), leaving +1 for the array
        /// form, +2 for the nullable form and +3 for the nullable array form.
        /// </summary>
        [Display(Name = "Int8", Order = 4)]
        Int8,
        [Display(Name = "UInt8", Order = 8)]
        UInt8,
        [Display(Name = "Int16", Order = 12)]
        Int16,
        [Display(Name = "UInt16", Order = 16)]
        UInt16,
        [Display(Name = "Int32", Order = 20)]
        Int32,
        [Display(Name = "UInt32", Order = 24)]
        UInt32,
        [Display(Name = "Int64", Order = 28)]
        Int64,
        [Display(Name = "UInt64", Order = 32)]
        UInt64,
        [Display(Name = "Float", Order = 36)]
        Float,
        [Display(Name = "Double", Order = 40)]
        Double,
        [Display(Name = "DateTime", Order = 44)]
        DateTime,
        [Display(Name = "String", Order = 48)]
        String,
        /// <summary>
        /// Arrays start at value 13, and their Order is the base plus 1; for example, Int32Array
        /// has value 18 and Order 21, so it is listed right after Int32 at 20.
        /// </summary>
        [Display(Name = "BoolArray", Order = 1)]
        BoolArray,
        [Display(Name = "Int8Array", Order = 5)]
        Int8Array,
        [Display(Name = "UInt8Array", Order = 9)]
        UInt8Array,
        [Display(Name = "Int16Array", Order = 13)]
        Int16Array,
        [Display(Name = "UInt16Array", Order = 17)]
        UInt16Array,
        [Display(Name = "Int32Array", Order = 21)]
        Int32Array,
        [Display(Name = "UInt32Array", Order = 25)]
        UInt32Array,
        [Display(Name = "Int64Array", Order = 29)]
        Int64Array,
        [Display(Name = "UInt64Array", Order = 33)]
        UInt64Array,
        [Display(Name = "FloatArray", Order = 37)]
        FloatArray,
        [Display(Name = "DoubleArray", Order = 41)]
        DoubleArray,
        [Display(Name = "DateTimeArray", Order = 45)]
        DateTimeArray,
        [Display(Name = "StringArray", Order = 49)]
        StringArray,
        /// <summary>
        /// Nullable forms start at value 26, with Order equal to the base plus 2; there is no
        /// NullableString, so Order slots 50 and 51 stay unused.
        /// </summary>
        [Display(Name = "NullableBool", Order = 2)]
        NullableBool,
        [Display(Name = "NullableInt8", Order = 6)]
        NullableInt8,
        [Display(Name = "NullableUInt8", Order = 10)]
        NullableUInt8,
        [Display(Name = "NullableInt16", Order = 14)]
        NullableInt16,
        [Display(Name = "NullableUInt16", Order = 18)]
        NullableUInt16,
        [Display(Name = "NullableInt32", Order = 22)]
        NullableInt32,
        [Display(Name = "NullableUInt32", Order = 26)]
        NullableUInt32,
        [Display(Name = "NullableInt64", Order = 30)]
        NullableInt64,
        [Display(Name = "NullableUInt64", Order = 34)]
        NullableUInt64,
        [Display(Name = "NullableFloat", Order = 38)]
        NullableFloat,
        [Display(Name = "NullableDouble", Order = 42)]
        NullableDouble,
        [Display(Name = "NullableDateTime", Order = 46)]
        NullableDateTime,
        /// <summary>
        /// Nullable arrays run from value 38 to 49, with Order equal to the base plus 3; for
        /// example, NullableInt32Array has value 43 and Order 23.
        /// </summary>
        [Display(Name = "NullableBoolArray", Order = 3)]
        NullableBoolArray,
        [Display(Name = "NullableInt8Array", Order = 7)]
        NullableInt8Array,
        [Display(Name = "NullableUInt8Array", Order = 11)]
        NullableUInt8Array,
        [Display(Name = "NullableInt16Array", Order = 15)]
        NullableInt16Array,
        [Display(Name = "NullableUInt16Array", Order = 19)]
        NullableUInt16Array,
        [Display(Name = "NullableInt32Array", Order = 23)]
        NullableInt32Array,
        [Display(Name = "NullableUInt32Array", Order = 27)]
        NullableUInt32Array,
        [Display(Name = "NullableInt64Array", Order = 31)]
        NullableInt64Array,
        [Display(Name = "NullableUInt64Array", Order = 35)]
        NullableUInt64Array,
        [Display(Name = "NullableFloatArray", Order = 39)]
        NullableFloatArray,
        [Display(Name = "NullableDoubleArray", Order = 43)]
        NullableDoubleArray,
        [Display(Name = "NullableDateTimeArray", Order = 47)]
        NullableDateTimeArray,
        /// <summary>
        /// JsonObject has value 50 and Order 52, ParameterText has 51 and 53, and VT_EMPTY has 52
        /// and 54, so these three are listed after the String group.
        /// </summary>
        [Display(Name = "JsonObject", Order = 52)]
        JsonObject,
        [Display(Name = "ParameterText", Order = 53)]
        ParameterText,
        /// <summary>
        /// No value type chosen yet: the type of a new variable.
        /// </summary>
        [Display(Name = "VT_EMPTY", Order = 54)]
        VT_EMPTY,
    }
}
