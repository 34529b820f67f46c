/*
 * Lists the value types a parameter can take, grouped into scalars, arrays, nullable arrays,
 * object containers and Null. Custom Array, Nullable, Object and Null attributes mark the groups.
 * Display Order interleaves the entries by element type for listings. Those Order numbers are
 * independent of the numeric enum values, which follow declaration order.
 */
using System.ComponentModel.DataAnnotations;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.Attributes;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public enum ORiN3ValueType
    {
        /// <summary>
        /// Scalars take Order 3k, their arrays 3k+1 and their nullable arrays 3k+2. So Int8 (3),
        /// Int8Array (4) and NullableInt8Array (5) list together, while their enum values are 1, 14
        /// and 27.
        /// </summary>
        [Display(Name = "Boolean", Order = 0)]
        Boolean = 0,
        [Display(Name = "Int8", Order = 3)]
        Int8,
        [Display(Name = "UInt8", Order = 6)]
        UInt8,
        [Display(Name = "Int16", Order = 9)]
        Int16,
        [Display(Name = "UInt16", Order = 12)]
        UInt16,
        [Display(Name = "Int32", Order = 15)]
        Int32,
        [Display(Name = "UInt32", Order = 18)]
        UInt32,
        [Display(Name = "Int64", Order = 21)]
        Int64,
        [Display(Name = "UInt64", Order = 24)]
        UInt64,
        [Display(Name = "Single", Order = 27)]
        Single,
        [Display(Name = "Double", Order = 30)]
        Double,
        [Display(Name = "DateTime", Order = 33)]
        DateTime,
        /// <summary>
        /// String has Order 36 and StringArray 37. There is no nullable string array, so Order 38
        /// goes to ObjectArray.
        /// </summary>
        [Display(Name = "String", Order = 36)]
        String,

        /// <summary>
        /// Marked Array only; these take enum values 13 to 25 by position. Adding a scalar above
        /// would shift every one of them.
        /// </summary>
        [Array]
        [Display(Name = "BooleanArray", Order = 1)]
        BooleanArray,
        [Array]
        [Display(Name = "Int8Array", Order = 4)]
        Int8Array,
        [Array]
        [Display(Name = "UInt8Array", Order = 7)]
        UInt8Array,
        [Array]
        [Display(Name = "Int16Array", Order = 10)]
        Int16Array,
        [Array]
        [Display(Name = "UInt16Array", Order = 13)]
        UInt16Array,
        [Array]
        [Display(Name = "Int32Array", Order = 16)]
        Int32Array,
        [Array]
        [Display(Name = "UInt32Array", Order = 19)]
        UInt32Array,
        [Array]
        [Display(Name = "Int64Array", Order = 22)]
        Int64Array,
        [Array]
        [Display(Name = "UInt64Array", Order = 25)]
        UInt64Array,
        [Array]
        [Display(Name = "SingleArray", Order = 28)]
        SingleArray,
        [Array]
        [Display(Name = "DoubleArray", Order = 31)]
        DoubleArray,
        [Array]
        [Display(Name = "DateTimeArray", Order = 34)]
        DateTimeArray,
        [Array]
        [Display(Name = "StringArray", Order = 37)]
        StringArray,

        /// <summary>
        /// Marked both Array and Nullable: twelve entries with enum values 26 to 37, with no String
        /// counterpart.
        /// </summary>
        [Array]
        [Nullable]
        [Display(Name = "NullableBooleanArray", Order = 2)]
        NullableBooleanArray,
        [Array]
        [Nullable]
        [Display(Name = "NullableInt8Array", Order = 5)]
        NullableInt8Array,
        [Array]
        [Nullable]
        [Display(Name = "NullableUInt8Array", Order = 8)]
        NullableUInt8Array,
        [Array]
        [Nullable]
        [Display(Name = "NullableInt16Array", Order = 11)]
        NullableInt16Array,
        [Array]
        [Nullable]
        [Display(Name = "NullableUInt16Array", Order = 14)]
        NullableUInt16Array,
        [Array]
        [Nullable]
        [Display(Name = "NullableInt32Array", Order = 17)]
        NullableInt32Array,
        [Array]
        [Nullable]
        [Display(Name = "NullableUInt32Array", Order = 20)]
        NullableUInt32Array,
        [Array]
        [Nullable]
        [Display(Name = "NullableInt64Array", Order = 23)]
        NullableInt64Array,
        [Array]
        [Nullable]
        [Display(Name = "NullableUInt64Array", Order = 26)]
        NullableUInt64Array,
        [Array]
        [Nullable]
        [Display(Name = "NullableSingleArray", Order = 29)]
        NullableSingleArray,
        [Array]
        [Nullable]
        [Display(Name = "NullableDoubleArray", Order = 32)]
        NullableDoubleArray,
        [Array]
        [Nullable]
        [Display(Name = "NullableDateTimeArray", Order = 35)]
        NullableDateTimeArray,

        /// <summary>
        /// Marked Object; here the enum values (38, 39) happen to equal their Order numbers.
        /// </summary>
        [Object]
        [Display(Name = "ObjectArray", Order = 38)]
        ObjectArray,
        [Object]
        [Display(Name = "ObjectDictionary", Order = 39)]
        ObjectDictionary,

        /// <summary>
        /// Null has the highest Order, 40. Unknown below sets -1 explicitly, so it shifts no other
        /// value.
        /// </summary>
        [Null]
        [Display(Name = "Null", Order = 40)]
        Null,
        /// <summary>
        /// No value type chosen yet (a new parameter); no Display, so listings put it last.
        /// </summary>
        Unknown = -1,
    }
}
