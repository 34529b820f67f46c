/*
 * Wraps a Guid as the identifier for IORiN3Data entries. Equals matches only another ORiN3Id with
 * the same Guid, and ToString returns the Guid's standard hyphenated text.
 */
using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

public readonly struct ORiN3Id : IId<IORiN3Data>
{
	private readonly Guid _guid;

	public static readonly ORiN3Id Empty = new ORiN3Id(Guid.Empty);

	public ORiN3Id(Guid id) { _guid = id; }
	public ORiN3Id() : this(Guid.NewGuid()) { }

	public bool Equals(IId<IORiN3Data>? other)
	{
		if (other is null || GetType() != other.GetType())
		{
			return false;
		}

		var id = (ORiN3Id)other;
		return _guid == id._guid;
	}

	public override string ToString() => _guid.ToString();
}
