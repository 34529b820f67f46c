/*
 * Names the ORiN3 class types that ClassInfo.Orin3ObjectType holds, as string constants. Each
 * value comes from nameof, so it equals the constant's own name. Renaming a constant therefore
 * changes the string it stands for, and that string would no longer match values already written
 * in config files. The first six are the object classes. The rest are the variable types, grouped
 * by element type, and most element types come in plain, array, nullable and nullable array forms.
 */
namespace ORiN3.Provider.Config;

/// <summary>
/// The ORiN3 class types a <see cref="ClassInfo.Orin3ObjectType"/> names.
/// </summary>
public static class ClassType
{
    /// <summary>
    /// The non-variable object classes: controller, module, event, file, job and stream.
    /// </summary>
    public const string ORiN3Controller = nameof(ORiN3Controller);
    public const string ORiN3Module = nameof(ORiN3Module);
    public const string ORiN3Event = nameof(ORiN3Event);
    public const string ORiN3File = nameof(ORiN3File);
    public const string ORiN3Job = nameof(ORiN3Job);
    public const string ORiN3Stream = nameof(ORiN3Stream);
    /// <summary>
    /// Each element type from here through Double has four forms, in this order: plain, array,
    /// nullable, nullable array.
    /// </summary>
    public const string ORiN3BoolVariable = nameof(ORiN3BoolVariable);
    public const string ORiN3BoolArrayVariable = nameof(ORiN3BoolArrayVariable);
    public const string ORiN3NullableBoolVariable = nameof(ORiN3NullableBoolVariable);
    public const string ORiN3NullableBoolArrayVariable = nameof(ORiN3NullableBoolArrayVariable);
    /// <summary>
    /// Signed integers, from 8 to 64 bits.
    /// </summary>
    public const string ORiN3Int8Variable = nameof(ORiN3Int8Variable);
    public const string ORiN3Int8ArrayVariable = nameof(ORiN3Int8ArrayVariable);
    public const string ORiN3NullableInt8Variable = nameof(ORiN3NullableInt8Variable);
    public const string ORiN3NullableInt8ArrayVariable = nameof(ORiN3NullableInt8ArrayVariable);
    public const string ORiN3Int16Variable = nameof(ORiN3Int16Variable);
    public const string ORiN3Int16ArrayVariable = nameof(ORiN3Int16ArrayVariable);
    public const string ORiN3NullableInt16Variable = nameof(ORiN3NullableInt16Variable);
    public const string ORiN3NullableInt16ArrayVariable = nameof(ORiN3NullableInt16ArrayVariable);
    public const string ORiN3Int32Variable = nameof(ORiN3Int32Variable);
    public const string ORiN3Int32ArrayVariable = nameof(ORiN3Int32ArrayVariable);
    public const string ORiN3NullableInt32Variable = nameof(ORiN3NullableInt32Variable);
    public const string ORiN3NullableInt32ArrayVariable = nameof(ORiN3NullableInt32ArrayVariable);
    public const string ORiN3Int64Variable = nameof(ORiN3Int64Variable);
    public const string ORiN3Int64ArrayVariable = nameof(ORiN3Int64ArrayVariable);
    public const string ORiN3NullableInt64Variable = nameof(ORiN3NullableInt64Variable);
    public const string ORiN3NullableInt64ArrayVariable = nameof(ORiN3NullableInt64ArrayVariable);
    /// <summary>
    /// Unsigned integers, from 8 to 64 bits, in the same four-form order.
    /// </summary>
    public const string ORiN3UInt8Variable = nameof(ORiN3UInt8Variable);
    public const string ORiN3UInt8ArrayVariable = nameof(ORiN3UInt8ArrayVariable);
    public const string ORiN3NullableUInt8Variable = nameof(ORiN3NullableUInt8Variable);
    public const string ORiN3NullableUInt8ArrayVariable = nameof(ORiN3NullableUInt8ArrayVariable);
    public const string ORiN3UInt16Variable = nameof(ORiN3UInt16Variable);
    public const string ORiN3UInt16ArrayVariable = nameof(ORiN3UInt16ArrayVariable);
    public const string ORiN3NullableUInt16Variable = nameof(ORiN3NullableUInt16Variable);
    public const string ORiN3NullableUInt16ArrayVariable = nameof(ORiN3NullableUInt16ArrayVariable);
    public const string ORiN3UInt32Variable = nameof(ORiN3UInt32Variable);
    public const string ORiN3UInt32ArrayVariable = nameof(ORiN3UInt32ArrayVariable);
    public const string ORiN3NullableUInt32Variable = nameof(ORiN3NullableUInt32Variable);
    public const string ORiN3NullableUInt32ArrayVariable = nameof(ORiN3NullableUInt32ArrayVariable);
    public const string ORiN3UInt64Variable = nameof(ORiN3UInt64Variable);
    public const string ORiN3UInt64ArrayVariable = nameof(ORiN3UInt64ArrayVariable);
    public const string ORiN3NullableUInt64Variable = nameof(ORiN3NullableUInt64Variable);
    public const string ORiN3NullableUInt64ArrayVariable = nameof(ORiN3NullableUInt64ArrayVariable);
    /// <summary>
    /// Floating-point types, Float and then Double.
    /// </summary>
    public const string ORiN3FloatVariable = nameof(ORiN3FloatVariable);
    public const string ORiN3FloatArrayVariable = nameof(ORiN3FloatArrayVariable);
    public const string ORiN3NullableFloatVariable = nameof(ORiN3NullableFloatVariable);
    public const string ORiN3NullableFloatArrayVariable = nameof(ORiN3NullableFloatArrayVariable);
    public const string ORiN3DoubleVariable = nameof(ORiN3DoubleVariable);
    public const string ORiN3DoubleArrayVariable = nameof(ORiN3DoubleArrayVariable);
    public const string ORiN3NullableDoubleVariable = nameof(ORiN3NullableDoubleVariable);
    public const string ORiN3NullableDoubleArrayVariable = nameof(ORiN3NullableDoubleArrayVariable);
    /// <summary>
    /// String has only a plain and an array form here; no Nullable string constants are listed.
    /// </summary>
    public const string ORiN3StringVariable = nameof(ORiN3StringVariable);
    public const string ORiN3StringArrayVariable = nameof(ORiN3StringArrayVariable);
    /// <summary>
    /// DateTime returns to all four forms.
    /// </summary>
    public const string ORiN3DateTimeVariable = nameof(ORiN3DateTimeVariable);
    public const string ORiN3DateTimeArrayVariable = nameof(ORiN3DateTimeArrayVariable);
    public const string ORiN3NullableDateTimeVariable = nameof(ORiN3NullableDateTimeVariable);
    public const string ORiN3NullableDateTimeArrayVariable = nameof(ORiN3NullableDateTimeArrayVariable);
    /// <summary>
    /// Object has a single form, with no array or nullable variant.
    /// </summary>
    public const string ORiN3ObjectVariable = nameof(ORiN3ObjectVariable);
}
