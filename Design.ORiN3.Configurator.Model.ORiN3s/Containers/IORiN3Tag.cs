using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Containers
{
    /// <summary>
    /// A tag of a live object, its value in serialized form.
    /// </summary>
    public interface IORiN3Tag
    {
        string Key { get; }

        ORiN3ValueType ValueType { get; }

        string Value { get; }
    }
}
