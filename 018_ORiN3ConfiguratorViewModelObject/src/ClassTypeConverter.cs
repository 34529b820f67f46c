/*
 * Maps class-type strings from the configurator's project data to the provider-config enums.
 * ToORiN3ObjectType picks the object kind: controller, module, event, file, job, stream or
 * variable. ToORiN3VariableValueType picks the value type of a variable class. Both are lookups by
 * ordinal, case-sensitive string equality against ClassType constants, tried top to bottom until
 * one matches. The first method rejects strings missing from ClassTypeCollection before matching.
 * The second has no such gate and throws only when nothing matches, so an unknown string ends in
 * ArgumentException in either method.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using ORiN3.Provider.Config;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration;

internal static class ClassTypeConverter
{
    /// <summary>
    /// Returns the object kind for a class type. Only six class types get their own kind, and every
    /// other string that passes the collection check becomes Variable. That way a variable class
    /// type listed in the collection needs no entry of its own in this method.
    /// </summary>
    public static ORiN3ObjectType ToORiN3ObjectType(string classType)
    {
        // This gate keeps the fall-through at the end from reporting an unknown or mistyped string
        // as Variable; such a string fails here instead. The exception message does not include
        // the rejected value.
        if (!ClassTypeCollection.GetAll().Contains(classType))
        {
            throw new ArgumentException($"Argument is not classtype.");
        }

        // String == is ordinal and case-sensitive, so a value has to match the constant exactly,
        // character for character, to be taken as a controller.
        if (classType == ClassType.ORiN3Controller)
        {
            return ORiN3ObjectType.Controller;
        }

        if (classType == ClassType.ORiN3Module)
        {
            return ORiN3ObjectType.Module;
        }

        if (classType == ClassType.ORiN3Event)
        {
            return ORiN3ObjectType.Event;
        }

        if (classType == ClassType.ORiN3File)
        {
            return ORiN3ObjectType.File;
        }

        if (classType == ClassType.ORiN3Job)
        {
            return ORiN3ObjectType.Job;
        }

        if (classType == ClassType.ORiN3Stream)
        {
            return ORiN3ObjectType.Stream;
        }

        // Reached by any collection member that matches none of the six kinds above. Example: if
        // ClassType.ORiN3Int32Variable is in the collection, passing it skips every check and
        // returns Variable, and ToORiN3VariableValueType then gives Int32 for the same string.
        return ORiN3ObjectType.Variable;
    }

    /// <summary>
    /// Returns the value type for a variable class type. It tests, in order, the plain scalars, the
    /// plain arrays, the nullable scalars, the nullable arrays and finally the object variable.
    /// Unlike ToORiN3ObjectType it does not consult ClassTypeCollection. A string that matches none
    /// of these, including a controller or module class type, therefore reaches the throw at the
    /// end.
    /// </summary>
    public static ORiN3VariableValueType ToORiN3VariableValueType(string classType)
    {
        if (classType == ClassType.ORiN3BoolVariable)
        {
            return ORiN3VariableValueType.Bool;
        }

        if (classType == ClassType.ORiN3Int8Variable)
        {
            return ORiN3VariableValueType.Int8;
        }

        if (classType == ClassType.ORiN3UInt8Variable)
        {
            return ORiN3VariableValueType.UInt8;
        }

        if (classType == ClassType.ORiN3Int16Variable)
        {
            return ORiN3VariableValueType.Int16;
        }

        if (classType == ClassType.ORiN3UInt16Variable)
        {
            return ORiN3VariableValueType.UInt16;
        }

        if (classType == ClassType.ORiN3Int32Variable)
        {
            return ORiN3VariableValueType.Int32;
        }

        if (classType == ClassType.ORiN3UInt32Variable)
        {
            return ORiN3VariableValueType.UInt32;
        }

        if (classType == ClassType.ORiN3Int64Variable)
        {
            return ORiN3VariableValueType.Int64;
        }

        if (classType == ClassType.ORiN3UInt64Variable)
        {
            return ORiN3VariableValueType.UInt64;
        }

        if (classType == ClassType.ORiN3FloatVariable)
        {
            return ORiN3VariableValueType.Float;
        }

        if (classType == ClassType.ORiN3DoubleVariable)
        {
            return ORiN3VariableValueType.Double;
        }

        if (classType == ClassType.ORiN3DateTimeVariable)
        {
            return ORiN3VariableValueType.DateTime;
        }

        if (classType == ClassType.ORiN3StringVariable)
        {
            return ORiN3VariableValueType.String;
        }

        // Array group: each class here maps to the Array-suffixed value type with the same base
        // type as its scalar counterpart above.
        if (classType == ClassType.ORiN3BoolArrayVariable)
        {
            return ORiN3VariableValueType.BoolArray;
        }

        if (classType == ClassType.ORiN3Int8ArrayVariable)
        {
            return ORiN3VariableValueType.Int8Array;
        }

        if (classType == ClassType.ORiN3UInt8ArrayVariable)
        {
            return ORiN3VariableValueType.UInt8Array;
        }

        if (classType == ClassType.ORiN3Int16ArrayVariable)
        {
            return ORiN3VariableValueType.Int16Array;
        }

        if (classType == ClassType.ORiN3UInt16ArrayVariable)
        {
            return ORiN3VariableValueType.UInt16Array;
        }

        if (classType == ClassType.ORiN3Int32ArrayVariable)
        {
            return ORiN3VariableValueType.Int32Array;
        }

        if (classType == ClassType.ORiN3UInt32ArrayVariable)
        {
            return ORiN3VariableValueType.UInt32Array;
        }

        if (classType == ClassType.ORiN3Int64ArrayVariable)
        {
            return ORiN3VariableValueType.Int64Array;
        }

        if (classType == ClassType.ORiN3UInt64ArrayVariable)
        {
            return ORiN3VariableValueType.UInt64Array;
        }

        if (classType == ClassType.ORiN3FloatArrayVariable)
        {
            return ORiN3VariableValueType.FloatArray;
        }

        if (classType == ClassType.ORiN3DoubleArrayVariable)
        {
            return ORiN3VariableValueType.DoubleArray;
        }

        if (classType == ClassType.ORiN3DateTimeArrayVariable)
        {
            return ORiN3VariableValueType.DateTimeArray;
        }

        if (classType == ClassType.ORiN3StringArrayVariable)
        {
            return ORiN3VariableValueType.StringArray;
        }

        // Nullable scalar group: each class maps to the Nullable-prefixed value type of the same
        // base type.
        if (classType == ClassType.ORiN3NullableBoolVariable)
        {
            return ORiN3VariableValueType.NullableBool;
        }

        if (classType == ClassType.ORiN3NullableInt8Variable)
        {
            return ORiN3VariableValueType.NullableInt8;
        }

        if (classType == ClassType.ORiN3NullableUInt8Variable)
        {
            return ORiN3VariableValueType.NullableUInt8;
        }

        if (classType == ClassType.ORiN3NullableInt16Variable)
        {
            return ORiN3VariableValueType.NullableInt16;
        }

        if (classType == ClassType.ORiN3NullableUInt16Variable)
        {
            return ORiN3VariableValueType.NullableUInt16;
        }

        if (classType == ClassType.ORiN3NullableInt32Variable)
        {
            return ORiN3VariableValueType.NullableInt32;
        }

        if (classType == ClassType.ORiN3NullableUInt32Variable)
        {
            return ORiN3VariableValueType.NullableUInt32;
        }

        if (classType == ClassType.ORiN3NullableInt64Variable)
        {
            return ORiN3VariableValueType.NullableInt64;
        }

        if (classType == ClassType.ORiN3NullableUInt64Variable)
        {
            return ORiN3VariableValueType.NullableUInt64;
        }

        if (classType == ClassType.ORiN3NullableFloatVariable)
        {
            return ORiN3VariableValueType.NullableFloat;
        }

        if (classType == ClassType.ORiN3NullableDoubleVariable)
        {
            return ORiN3VariableValueType.NullableDouble;
        }

        if (classType == ClassType.ORiN3NullableDateTimeVariable)
        {
            return ORiN3VariableValueType.NullableDateTime;
        }

        // Nullable array group: each class maps to the value type carrying both the Nullable
        // prefix and the Array suffix.
        if (classType == ClassType.ORiN3NullableBoolArrayVariable)
        {
            return ORiN3VariableValueType.NullableBoolArray;
        }

        if (classType == ClassType.ORiN3NullableInt8ArrayVariable)
        {
            return ORiN3VariableValueType.NullableInt8Array;
        }

        if (classType == ClassType.ORiN3NullableUInt8ArrayVariable)
        {
            return ORiN3VariableValueType.NullableUInt8Array;
        }

        if (classType == ClassType.ORiN3NullableInt16ArrayVariable)
        {
            return ORiN3VariableValueType.NullableInt16Array;
        }

        if (classType == ClassType.ORiN3NullableUInt16ArrayVariable)
        {
            return ORiN3VariableValueType.NullableUInt16Array;
        }

        if (classType == ClassType.ORiN3NullableInt32ArrayVariable)
        {
            return ORiN3VariableValueType.NullableInt32Array;
        }

        if (classType == ClassType.ORiN3NullableUInt32ArrayVariable)
        {
            return ORiN3VariableValueType.NullableUInt32Array;
        }

        if (classType == ClassType.ORiN3NullableInt64ArrayVariable)
        {
            return ORiN3VariableValueType.NullableInt64Array;
        }

        if (classType == ClassType.ORiN3NullableUInt64ArrayVariable)
        {
            return ORiN3VariableValueType.NullableUInt64Array;
        }

        if (classType == ClassType.ORiN3NullableFloatArrayVariable)
        {
            return ORiN3VariableValueType.NullableFloatArray;
        }

        if (classType == ClassType.ORiN3NullableDoubleArrayVariable)
        {
            return ORiN3VariableValueType.NullableDoubleArray;
        }

        if (classType == ClassType.ORiN3NullableDateTimeArrayVariable)
        {
            return ORiN3VariableValueType.NullableDateTimeArray;
        }

        // The object variable maps to JsonObject, so its value type name differs from its class
        // name.
        if (classType == ClassType.ORiN3ObjectVariable)
        {
            return ORiN3VariableValueType.JsonObject;
        }

        // Reached for an empty string or any string that matches none of the variable class types
        // above. The caller gets ArgumentException rather than a default value type.
        throw new ArgumentException($"Argument is not variable classtype.");
    }
}
