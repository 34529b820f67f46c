/*
 * Typed, immutable identifier for stream data, wrapping a single Guid. The parameterless
 * constructor generates a new Guid, while default(ORiN3StreamId) holds Guid.Empty.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

public readonly struct ORiN3StreamId : IId<IORiN3StreamData>
{
    public static readonly ORiN3StreamId Empty = new(Guid.Empty);

    private readonly Guid _guid;

    public ORiN3StreamId(Guid id)
    {
        _guid = id;
    }

    public ORiN3StreamId()
        : this(Guid.NewGuid())
    { }

    /// <summary>
    /// Matches only another boxed ORiN3StreamId with an equal Guid; ids of other object kinds never
    /// match, even when their Guid is equal.
    /// </summary>
    public bool Equals(IId<IORiN3StreamData>? other)
    {
        if ((other == null) || GetType() != other.GetType())
        {
            return false;
        }

        var id = (ORiN3StreamId)other!;
        return _guid == id._guid;
    }

    public override string ToString()
    {
        return _guid.ToString();
    }
}
