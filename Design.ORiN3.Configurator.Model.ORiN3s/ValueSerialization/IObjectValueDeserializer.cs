using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    /// <summary>
    /// Reads a value of the given kind from the text written by <see cref="IObjectValueSerializer"/>.
    /// </summary>
    public interface IObjectValueDeserializer
    {
        /// <summary>
        /// Never throws: false when the text does not parse as the kind.
        /// </summary>
        bool TryToObject(ORiN3ValueType valueType, string value, out object? result);

        object? ToObject(ORiN3ValueType valueType, string value);
    }
}
