using System.Diagnostics.CodeAnalysis;

namespace Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    /// <summary>
    /// Turns a runtime value into its value kind and text form; object arrays and string-keyed dictionaries
    /// are written as JSON of tagged entries.
    /// </summary>
    public interface IObjectValueSerializer
    {
        /// <summary>
        /// Never throws: false when the value's type is not supported.
        /// </summary>
        bool TryFromObject(object value, [NotNullWhen(true)] out IObjectSerialized? result);

        /// <summary>
        /// Throws NotSupportedException for a type it does not know.
        /// </summary>
        IObjectSerialized FromObject(object value);

        /// <summary>
        /// Wraps a single value as an object-array entry.
        /// </summary>
        IObjectSerialized FromObjectToObjectArray(object value);
    }
}
