/*
 * Typed, immutable identifier for root object data, wrapping a single Guid. Calling the
 * parameterless constructor generates a new Guid, whereas default(ORiN3RootObjectId) skips that
 * constructor and holds Guid.Empty.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

public readonly struct ORiN3RootObjectId : IId<IORiN3RootObjectData>
{
    public static readonly ORiN3RootObjectId Empty = new(Guid.Empty);

    private readonly Guid _guid;

    public ORiN3RootObjectId(Guid id)
    {
        _guid = id;
    }

    public ORiN3RootObjectId()
        : this(Guid.NewGuid())
    { }

    /// <summary>
    /// Only another boxed ORiN3RootObjectId can match. A different id struct holding the same Guid
    /// fails the type check and compares unequal.
    /// </summary>
    public bool Equals(IId<IORiN3RootObjectData>? other)
    {
        if ((other == null) || GetType() != other.GetType())
        {
            return false;
        }

        var id = (ORiN3RootObjectId)other!;
        return _guid == id._guid;
    }

    public override string ToString()
    {
        return _guid.ToString();
    }
}
