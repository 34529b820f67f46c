/*
 * Produces the class-type strings from ORiN3.Provider.Config.ClassType as one lazily built
 * sequence. GetAll is a static iterator, so nothing is created until a caller enumerates it. Each
 * enumeration restarts from the first value and yields the same fixed order: six non-variable
 * kinds, then variable kinds grouped by element type, ending with the object variable. A caller
 * that needs a count, an index lookup or several passes may want to materialize the result once,
 * since every pass re-runs the iterator.
 */
using System.Collections.Generic;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration;

/// <summary>
/// Supported class types.
/// </summary>
internal static class ClassTypeCollection
{
    /// <summary>
    /// ClassType attribute of ORiN3ClassProvider.
    /// </summary>
    public static IEnumerable<string> GetAll()
    {
        // The six non-variable kinds come first. Any list or index built from this sequence
        // depends on the order, so inserting a value here shifts the position of every later
        // entry.
        yield return ORiN3.Provider.Config.ClassType.ORiN3Controller;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Module;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Event;
        yield return ORiN3.Provider.Config.ClassType.ORiN3File;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Job;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Stream;
        // From here each element type gets up to four entries in a steady pattern: scalar, array,
        // nullable scalar, nullable array. Bool, the four signed widths, the four unsigned widths,
        // Float and Double are eleven types that follow it fully, giving 44 entries.
        yield return ORiN3.Provider.Config.ClassType.ORiN3BoolVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3BoolArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableBoolVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableBoolArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Int8Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Int8ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableInt8Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableInt8ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Int16Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Int16ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableInt16Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableInt16ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Int32Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Int32ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableInt32Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableInt32ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Int64Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3Int64ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableInt64Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableInt64ArrayVariable;
        // The unsigned widths repeat the signed 8, 16, 32 and 64 sequence in the same four-form
        // pattern.
        yield return ORiN3.Provider.Config.ClassType.ORiN3UInt8Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3UInt8ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableUInt8Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableUInt8ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3UInt16Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3UInt16ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableUInt16Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableUInt16ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3UInt32Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3UInt32ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableUInt32Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableUInt32ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3UInt64Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3UInt64ArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableUInt64Variable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableUInt64ArrayVariable;
        // Float and Double close the numeric block, still in scalar, array, nullable,
        // nullable-array order.
        yield return ORiN3.Provider.Config.ClassType.ORiN3FloatVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3FloatArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableFloatVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableFloatArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3DoubleVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3DoubleArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableDoubleVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableDoubleArrayVariable;
        // String has only scalar and array entries and no nullable forms, so the four-per-type
        // pattern breaks here.
        yield return ORiN3.Provider.Config.ClassType.ORiN3StringVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3StringArrayVariable;
        // DateTime returns to the full four-form pattern.
        yield return ORiN3.Provider.Config.ClassType.ORiN3DateTimeVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3DateTimeArrayVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableDateTimeVariable;
        yield return ORiN3.Provider.Config.ClassType.ORiN3NullableDateTimeArrayVariable;
        // Object is the last value and has a single scalar entry. After it the iterator ends, so
        // one full pass yields 57 values: 6 + 44 + 2 + 4 + 1.
        yield return ORiN3.Provider.Config.ClassType.ORiN3ObjectVariable;
    }
}
