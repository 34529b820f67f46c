using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    /// <summary>
    /// A value in serialized form with the kind of value it holds.
    /// </summary>
    public interface IObjectSerialized
    {
        ORiN3ValueType Type { get; }

        string Value { get; }
    }
}
