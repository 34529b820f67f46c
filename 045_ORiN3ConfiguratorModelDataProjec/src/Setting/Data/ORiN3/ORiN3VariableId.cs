/*
 * Typed, immutable identifier for variable data, wrapping a single Guid. The parameterless
 * constructor generates a new Guid, while default(ORiN3VariableId) holds Guid.Empty.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

public readonly struct ORiN3VariableId : IId<IORiN3VariableData>
{
    public static readonly ORiN3VariableId Empty = new(Guid.Empty);

    private readonly Guid _guid;

    public ORiN3VariableId(Guid id)
    {
        _guid = id;
    }

    public ORiN3VariableId()
        : this(Guid.NewGuid())
    { }

    /// <summary>
    /// Returns true only for another boxed ORiN3VariableId with an equal Guid; ids of any other
    /// type compare unequal even with the same Guid.
    /// </summary>
    public bool Equals(IId<IORiN3VariableData>? other)
    {
        if ((other == null) || GetType() != other.GetType())
        {
            return false;
        }

        var id = (ORiN3VariableId)other!;
        return _guid == id._guid;
    }

    public override string ToString()
    {
        return _guid.ToString();
    }
}
