/*
 * Identifies an ORiN3 objects entry by wrapping a Guid in an immutable struct. Identifiers are
 * compared through the IId interface.
 */
using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public readonly struct ORiN3ObjectsId : IId<IORiN3ObjectsData>
    {
        /// <summary>
        /// The all-zero Guid. default(ORiN3ObjectsId) equals this value because default skips the
        /// parameterless constructor.
        /// </summary>
        public static readonly ORiN3ObjectsId Empty = new(Guid.Empty);
        private readonly Guid _guid;

        public ORiN3ObjectsId(Guid id)
        {
            _guid = id;
        }

        /// <summary>
        /// Each call produces a fresh random Guid.
        /// </summary>
        public ORiN3ObjectsId() : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Equal only to another ORiN3ObjectsId holding the same Guid; null or any other IId
        /// implementation gives false.
        /// </summary>
        public bool Equals(IId<IORiN3ObjectsData>? other)
        {
            if (other is null || GetType() != other.GetType())
                return false;

            var otherId = (ORiN3ObjectsId)other;
            return _guid == otherId._guid;
        }

        public override string ToString()
        {
            return _guid.ToString();
        }
    }
}
